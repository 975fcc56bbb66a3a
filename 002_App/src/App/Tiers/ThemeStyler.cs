using System.Drawing;
using System.Windows.Forms;

namespace App.Tiers
{
    /// <summary>
    /// The colours and fonts every window and control of the App is drawn with.
    /// </summary>
    internal static class ThemeStyler
    {
        internal static readonly Color PanelBack = Color.FromArgb(241, 245, 250);
        internal static readonly Color BadgeBack = Color.FromArgb(220, 230, 244);
        internal static readonly Color HeaderBack = Color.FromArgb(30, 80, 150);
        internal static readonly Color Text = Color.FromArgb(33, 37, 41);
        internal static readonly Color Muted = Color.FromArgb(110, 118, 128);
        internal static readonly Color ButtonBack = Color.FromArgb(20, 125, 95);
        internal static readonly Color Grid = Color.FromArgb(205, 212, 220);
        internal static readonly Color Surface = Color.FromArgb(250, 251, 252);
        internal static readonly Color Backdrop = Color.White;
        internal static readonly Color Danger = Color.FromArgb(190, 50, 40);

        internal static Font CreateUiFont(float size, FontStyle style)
        {
            return new Font(FontFamily.GenericSansSerif, size, style);
        }

        internal static Font CreateCodeFont(float size, FontStyle style)
        {
            return new Font(FontFamily.GenericMonospace, size, style);
        }

        /// <summary>
        /// Flat buttons: a primary one is filled with ButtonBack, a danger one with Danger, any
        /// other drawn on Surface with a Grid border.
        /// </summary>
        internal static void StyleButton(Button button, bool primary, bool danger)
        {
            bool filled = primary || danger;
            button.FlatStyle = FlatStyle.Flat;
            button.UseVisualStyleBackColor = false;
            button.Cursor = Cursors.Hand;
            button.BackColor = primary ? ButtonBack : danger ? Danger : Surface;
            button.ForeColor = filled ? Color.White : Text;
            button.FlatAppearance.BorderSize = filled ? 0 : 1;
            button.FlatAppearance.BorderColor = Grid;
        }
    }
}
