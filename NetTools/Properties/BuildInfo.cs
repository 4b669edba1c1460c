using System;
using System.IO;

namespace NetTools.Properties
{
    public static class BuildInfo
    {
        /// <summary>The pump firmware this build works with.</summary>
        public const string Firmware = "2.1.0";

        public static DateTime BuildTime => File.GetLastWriteTime(typeof(BuildInfo).Assembly.Location);
    }
}
