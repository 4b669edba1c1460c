/*
 * Wraps one named, indexed report's JSON content and reads its batch approval state through JSON
 * path queries. Content starts as an empty object and can be replaced, and every approval property
 * is re-evaluated from it on each access, so nothing is cached. PerformSecondApproval checks for
 * an existing second approval, then the first approver, then the stored credentials, and only then
 * writes a second approval entry into the BatchReport array. Authorised users are read from the
 * AuthorisedUsers key, which may hold a single object or an array.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace NetTools.Model.Pump
{
  public class ReportItem
  {
    private static readonly Logger Log = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// The double dot is recursive descent, so the approval object is found at any depth under
    /// BatchReport, such as inside an array element.
    /// </summary>
    private const string BatchApprovalPath       = "$.BatchReport..BatchApproval";
    private const string BatchSecondApprovalPath = "$.BatchReport..BatchSecondApproval";
    private const string AuthorisedUsersKey      = "AuthorisedUsers";
    private const string BatchReportKey          = "BatchReport";
    private const string BatchSecondApprovalKey  = "BatchSecondApproval";
    private const string TimestampKey            = "Timestamp";
    private const string UserNameKey             = "UserName";

    public int    Index { get; }
    public string Name  { get; }
    public JToken Content { get; set; }


    /// <summary>
    /// CFR counts as active whenever a first approval object exists; a null Content yields false.
    /// </summary>
    public bool CfrActive => Content?.SelectToken( BatchApprovalPath ) != null;

    public string ApprovalUsername => Content?.SelectToken( BatchApprovalPath + ".UserName" )?.ToString();

    public string SecondApprovalUsername => Content?.SelectToken( BatchSecondApprovalPath + ".UserName" )?.ToString();

    /// <summary>
    /// Parsed anew on every read, so callers always see the current Content.
    /// </summary>
    public AuthorisedUser[] AuthorisedUsers => DeserialiseAuthorisedUsers();

    public bool HasSecondApproval => Content?.SelectToken( BatchSecondApprovalPath ) != null;

    public ReportItem( string name, int index = 0 )
    {
      Index   = index;
      Name    = name;
      Content = new JObject();
    }

    public SecondApprovalResult PerformSecondApproval( string username, string password )
    {
      if( HasSecondApproval )
      {
        return SecondApprovalResult.AlreadyHasSecondApproval;
      }

      // The first approver is refused even with valid credentials; the comparison is ordinal and
      // case-sensitive.
      if( username == ApprovalUsername )
      {
        return SecondApprovalResult.OriginalApprovalUserCannotApproveAgain;
      }

      // Stored passwords are hashes of the name and password concatenated, so an entry matches
      // only under its own name.
      var hash = Hash( username + password );

      // Null entries are skipped, and the hex strings are compared exactly, so stored hashes must
      // be uppercase.
      if( AuthorisedUsers.Any( ( user ) => user != null && user.Name == username && user.Password == hash ) )
      {
        SetSecondApproval( username );

        return SecondApprovalResult.Success;
      }

      return SecondApprovalResult.CredentialsFailed;
    }

    private AuthorisedUser[] DeserialiseAuthorisedUsers()
    {
      // Any parse failure is logged and treated as having no authorised users, which makes every
      // credential check fail.
      try
      {
        var jToken = Content?[AuthorisedUsersKey];
        if( jToken == null )
        {
          return new AuthorisedUser[0];
        }

        if( jToken.Type == JTokenType.Array )
        {
          return jToken.ToObject<AuthorisedUser[]>() ?? new AuthorisedUser[0];
        }

        // A single object is accepted and wrapped in a one-element array.
        var user = jToken.ToObject<AuthorisedUser>();
        return new[] { user };
      }
      catch( Exception e )
      {
        Log.Error( e, nameof( DeserialiseAuthorisedUsers ) );
        return new AuthorisedUser[0];
      }
    }

    private void SetSecondApproval( string username )
    {
      var batchSecondApproval = Content.SelectToken( BatchSecondApprovalPath );

      if( batchSecondApproval == null )
      {
        // With no existing entry, a new one is appended only when BatchReport is an array;
        // otherwise nothing is written.
        if( !( Content[BatchReportKey] is JArray batchReport ) )
        {
          return;
        }

        batchSecondApproval = new JObject();
        batchReport.Add( new JObject { [BatchSecondApprovalKey] = batchSecondApproval } );
      }

      // An entry found by the path is updated in place, overwriting its timestamp (local time) and
      // user name.
      batchSecondApproval[TimestampKey] = DateTime.Now;
      batchSecondApproval[UserNameKey] = username;
    }

    private static string Hash( string input )
    {
      using( var sha1 = new SHA1Managed() )
      {
        var bytes = sha1.ComputeHash( Encoding.UTF8.GetBytes( input ) );
        // The digest is hashed a second time, and the 20-byte result becomes 40 uppercase hex
        // characters.
        var hashedBytes = sha1.ComputeHash( bytes );
        var sb = new StringBuilder( hashedBytes.Length * 2 );

        foreach( var b in hashedBytes )
        {
          sb.Append( b.ToString( "X2" ) );
        }

        return sb.ToString();
      }
    }
  }
}
