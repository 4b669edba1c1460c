/*
 * Stand-in for FlexFieldControlLib, which no registry serves: address entry boxes with the
 * properties the networking dialog sets, as plain text boxes.
 */
using System.Net;
using System.Windows.Forms;

namespace FlexFieldControlLib
{
    public class IpAddressControl : TextBox
    {
        public bool AllowInternalTab { get; set; }
        public bool AutoHeight { get; set; }

        /// <summary>Null while the text is not an IP address.</summary>
        public IPAddress IpAddress
        {
            get => IPAddress.TryParse(Text, out var address) ? address : null;
            set => Text = value?.ToString() ?? "";
        }
    }

    public class MacAddressControl : TextBox
    {
        public bool AllowInternalTab { get; set; }
        public bool AutoHeight { get; set; }
    }
}
