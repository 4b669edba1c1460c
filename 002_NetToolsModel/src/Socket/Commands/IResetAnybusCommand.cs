/*
 * Declares a reset command with a single member returning its request string.
 */
namespace NetTools.Model.Socket.Commands
{
    public interface IResetAnybusCommand
    {
        string Request();
    }
}
