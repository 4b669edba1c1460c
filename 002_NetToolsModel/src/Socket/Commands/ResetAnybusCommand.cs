/*
 * Builds the Anybus reset request "$RSA#"; this type has no reply parser.
 */
namespace NetTools.Model.Socket.Commands
{
    public class ResetAnybusCommand : IResetAnybusCommand
    {
        private const string Mnemonic = "RSA";

        public string Request()
        {
            return $"${Mnemonic}#";
        }
    }
}
