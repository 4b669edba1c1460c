using System.Drawing;

namespace NetTools.Properties
{
    /// <summary>
    /// The About box's pictures: blank placeholders for missing art.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap ralberen_raldatro_fluid_tech_group => new Bitmap(1, 1);
        internal static Bitmap ralberen_raldatro_brilera => new Bitmap(1, 1);
    }
}
