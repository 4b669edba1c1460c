/*
 * Immutable pair of a user name and a stored password hash, which ReportItem compares against
 * during second approval.
 */
namespace NetTools.Model.Pump
{
  public class AuthorisedUser
  {
    public string Name { get; }

    public string Password { get; }

    public AuthorisedUser( string name, string password )
    {
      Name = name;
      Password = password;
    }
  }
}
