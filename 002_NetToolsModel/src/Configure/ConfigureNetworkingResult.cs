/*
 * Outcome of a network settings change: Success, with a message that is empty on success or says
 * what failed.
 */
namespace NetTools.Model.Configure
{
    public class ConfigureNetworkingResult
    {
        public ConfigureNetworkingResult(bool success, string message)
        {
            Success = success;
            Message = message;
        }

        public bool Success { get; }
        public string Message { get; }
    }
}
