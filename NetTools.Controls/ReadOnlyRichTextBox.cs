/*
 * Subclasses RichTextBox, fixing its display settings in the constructor and dropping some window
 * messages in WndProc before the base handler sees them.
 */
namespace NetTools.Controls
{
    using System.Windows.Forms;

    public sealed class ReadOnlyRichTextBox : RichTextBox
    {
        public ReadOnlyRichTextBox()
        {
            base.TabStop = false;
            base.ReadOnly = true;
            base.ShortcutsEnabled = false;
            base.BorderStyle = BorderStyle.None;
            // Clearing Selectable keeps clicks from focusing the control; TabStop covers only
            // keyboard navigation.
            base.SetStyle(ControlStyles.Selectable, false);
            base.SetStyle(ControlStyles.UserMouse, true);
            base.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        protected override void WndProc(ref Message message)
        {
            switch (message.Msg)
            {
                // Right-button down and up messages skip base.WndProc, so they are discarded; all
                // others pass through.
                case 0x204:
                case 0x205:
                    break;
                default:
                    base.WndProc(ref message);
                    break;
            }
        }
    }
}
