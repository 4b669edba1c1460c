/*
 * Marker interface with no members.
 */
namespace NetTools.Model.Socket
{
    public interface ISessionListener
    {
    }
}
