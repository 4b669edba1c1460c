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

    public class NetworkPumpEventArgs : EventArgs
    {
        public NetworkPumpEventArgs(NetworkPump pump, bool success)
        {
            Pump = pump;
            Success = success;
        }

        public NetworkPump Pump { get; }
        public bool Success { get; }
    }

    public class AuthorisedUser
    {
        public string Name { get; }
        public string Password { get; }

        public AuthorisedUser(string name, string password)
        {
            Name = name;
            Password = password;
        }
    }

    public class ReportItem
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        public int Index { get; }
        public string Name { get; }
        public JToken Content { get; set; }

        public bool CfrActive => Content?.SelectToken("$.BatchReport..BatchApproval") != null;

        public string ApprovalUsername => Content?.SelectToken("$.BatchReport..BatchApproval.UserName")?.ToString();
        public string SecondApprovalUsername => Content?.SelectToken("$.BatchReport..BatchSecondApproval.UserName")?.ToString();

        public AuthorisedUser[] AuthorisedUsers => DeserialiseAuthorisedUsers();

        public bool HasSecondApproval => Content?.SelectToken("$.BatchReport..BatchSecondApproval") != null;

        public ReportItem(string name, int index = 0)
        {
            Index = index;
            Name = name;
            Content = new JObject();
        }

        public SecondApprovalResult PerformSecondApproval(string username, string password)
        {
            if (HasSecondApproval)
            {
                return SecondApprovalResult.AlreadyHasSecondApproval;
            }

            if (username == ApprovalUsername)
            {
                return SecondApprovalResult.OriginalApprovalUserCannotApproveAgain;
            }

            string hash = Hash(username + password);
            if (Array.Exists(AuthorisedUsers, user => user.Password == hash))
            {
                SetSecondApproval(username);
                return SecondApprovalResult.Success;
            }

            return SecondApprovalResult.CredentialsFailed;
        }

        private AuthorisedUser[] DeserialiseAuthorisedUsers()
        {
            try
            {
                JToken authorisedUsers = Content?["AuthorisedUsers"];

                if (authorisedUsers == null)
                {
                    return new AuthorisedUser[0];
                }

                if (authorisedUsers.Type == JTokenType.Array)
                {
                    return authorisedUsers.ToObject<AuthorisedUser[]>() ?? new AuthorisedUser[0];
                }

                var item = authorisedUsers.ToObject<AuthorisedUser>();
                return new[]{item};
            }
            catch (System.Exception e)
            {
                Log.Error(e, nameof(DeserialiseAuthorisedUsers));
                return new AuthorisedUser[0];
            }
        }

        private void SetSecondApproval(string username)
        {
            JToken token = Content.SelectToken("$.BatchReport..BatchSecondApproval");
            if (token == null)
            {
                if (!(Content["BatchReport"] is JArray report))
                {
                    return;
                }

                token = new JObject();
                report.Add(new JObject
                    {
                        ["BatchSecondApproval"] = token
                    }
                );

            }
            token["Timestamp"] = DateTime.Now;
            token["UserName"] = username;
        }

        private static string Hash(string input)
        {
            using (var sha1 = new SHA1Managed())
            {
                byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(input));
                byte[] composed = sha1.ComputeHash(hash);
                var sb = new StringBuilder(composed.Length * 2);

                foreach (byte b in composed)
                {
                    sb.Append(b.ToString("X2"));
                }

                return sb.ToString();
            }
        }
        
    }
}
