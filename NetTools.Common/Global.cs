/*
 * Wires NLog into the process and writes the application's start and stop entries.
 * InitialiseLogging enables NLog's automatic shutdown and sends any unhandled AppDomain exception
 * to a fatal log entry. LogStartup records the OS, machine, domain, user and command line.
 * ShutdownLogging shuts NLog down explicitly. The class also holds a shared Languages array, built
 * once when the class is first used.
 */
using System;
using NLog;
using NetTools.Common;
using NetTools.Common.Languages;

namespace NetTools.Common {
	public static class Global {
		public static void InitialiseLogging () {
			LogManager.AutoShutdown = true;
			AppDomain.CurrentDomain.UnhandledException += ApplicationUnhandledException;
		}

		public static void LogStartup () {
			Log.Info("NetTools starting...");
			Log.Info("OS: {os}, Machine: {machine}, Domain:{domain}, User:{user}, Path:{path}", new object[] {
				Environment.OSVersion,
				Environment.MachineName,
				Environment.UserDomainName,
				Environment.UserName,
				Environment.CommandLine
			});
		}

		public static void LogShutdown () {
			Log.Info("NetTools stopped");
		}

		public static void ShutdownLogging () {
			LogManager.Shutdown();
		}

		private static void ApplicationUnhandledException (object sender, UnhandledExceptionEventArgs e) {
			// The "as" cast gives null when the thrown object is not an Exception, so such a
			// failure is logged with no exception details.
			Log.Fatal(e.ExceptionObject as Exception, "Unhandled application error");
		}

		public static readonly Language[] Languages = Language.BuildLanguages();
		private static readonly Logger Log = LogManager.GetCurrentClassLogger();
	}
}
