/*
 * Gathers what is known about one networked pump: its identity, network settings, version strings,
 * recipe, report and audit lists, and the session and WebDav connections used to fetch them. The
 * constructor creates every part empty so none starts null; only Recipes, Session and WebDav can
 * be replaced later.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using NetTools.Model.Audit;
using NetTools.Model.Recipes;
using NetTools.Model.Socket;
using NetTools.Model.WebDav;
using Newtonsoft.Json.Linq;
using NLog;

namespace NetTools.Model.Pump
{
    public class NetworkPump
    {
        public IpInfo IpInfo { get; }
        public Id Id { get; }
        public Versions Versions { get; }
        public List<RecipeItem> Recipes { get; set; }
        public List<ReportItem> Reports { get; }

        public List<AuditFile> AuditFiles { get; }

        public ISession Session { get; set; }
        public IWebDav WebDav { get; set; }

        /// <summary>
        /// When the hostname is null, empty or only whitespace, a fixed label with the IP address
        /// in brackets is used instead.
        /// </summary>
        public string DisplayName => !string.IsNullOrWhiteSpace(IpInfo.Hostname) ? IpInfo.Hostname : $"PF7+ [{IpInfo.IpAddress}]";

        public NetworkPump()
        {
            Id = new Id();
            IpInfo = new IpInfo();
            Versions = new Versions();
            Recipes = new List<RecipeItem>();
            Reports = new List<ReportItem>();
            AuditFiles = new List<AuditFile>();
        }
    }
}
