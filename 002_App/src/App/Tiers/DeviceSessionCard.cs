/*
 * Draws one device session as a clickable card with a kind badge, name, port and running state.
 * UpdateFromSession resets colors and texts from the configuration on each call and repaints the
 * card itself only when selection changes, because OnPaint draws the selection border and left
 * stripe. Text labels follow the card's width.
 */
using App.Strings;
using MelsaVo.DeviceCenter;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Tiers
{
    internal sealed class DeviceSessionCard : Panel
    {
        private readonly Label _icon;
        private readonly Label _name;
        private readonly Label _port;
        private readonly Label _stateLabel;
        private bool _isSelected;

        /// <summary>
        /// Height and Width are set before the labels exist, so OnSizeChanged can run
        /// ApplyTextWidth while they are still null.
        /// </summary>
        internal DeviceSessionCard()
        {
            DoubleBuffered = true;
            Height = 76;
            Width = 180;
            Margin = new Padding(0, 0, 0, 6);
            Cursor = Cursors.Hand;

            _icon = new Label
            {
                Location = new Point(9, 12),
                Size = new Size(36, 36),
                Font = ThemeStyler.CreateUiFont(13F, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleCenter,
                Cursor = Cursors.Hand
            };

            // Text labels start at x 54, to the right of the 36-pixel badge at x 9.
            _name = CreateTextLabel(
                "Name",
                7,
                23,
                9.5F,
                FontStyle.Bold);

            _port = CreateTextLabel(
                "Port",
                29,
                19,
                8.4F,
                FontStyle.Regular);

            _stateLabel = CreateTextLabel(
                "State",
                49,
                18,
                8.0F,
                FontStyle.Bold);

            Controls.AddRange(
                new Control[]
                {
                    _icon,
                    _name,
                    _port,
                    _stateLabel
                });

            ApplyTextWidth();
        }

        /// <summary>
        /// Label text changes repaint themselves; only the selection, drawn in OnPaint, needs an
        /// explicit Invalidate.
        /// </summary>
        internal void UpdateFromSession(
            DeviceSessionConfiguration configuration,
            bool isRunning,
            bool isSelected)
        {
            BackColor = ThemeStyler.PanelBack;
            _icon.BackColor = ThemeStyler.BadgeBack;
            _icon.ForeColor = ThemeStyler.HeaderBack;
            _icon.Text = GetKindAbbreviation(
                configuration.Kind);
            _name.ForeColor = ThemeStyler.Text;
            _name.Text = configuration.Name;
            _port.ForeColor = ThemeStyler.Muted;
            // A blank port name shows a placeholder string instead.
            _port.Text = string.IsNullOrWhiteSpace(
                configuration.PortName) ?
                StringDecoder.LoadString275() :
                configuration.PortName;
            _stateLabel.ForeColor = isRunning ?
                ThemeStyler.ButtonBack :
                ThemeStyler.Muted;
            // When running, the state text joins a common part with a kind-specific one; otherwise
            // a single stopped text is shown.
            _stateLabel.Text = isRunning ?
                StringDecoder.LoadString277() +
                (configuration.Kind == DeviceKind.StandardSource ?
                    StringDecoder.LoadString247() :
                    StringDecoder.LoadString279()) :
                StringDecoder.LoadString276();

            if (_isSelected != isSelected)
            {
                _isSelected = isSelected;
                Invalidate();
            }
        }

        /// <summary>
        /// AutoEllipsis cuts long names with an ellipsis instead of wrapping into the next label.
        /// </summary>
        private static Label CreateTextLabel(
            string name,
            int y,
            int height,
            float size,
            FontStyle style)
        {
            return new Label
            {
                Name = name,
                Location = new Point(54, y),
                Size = new Size(118, height),
                Font = ThemeStyler.CreateUiFont(size, style),
                Cursor = Cursors.Hand,
                AutoEllipsis = true
            };
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ApplyTextWidth();
        }

        private void ApplyTextWidth()
        {
            // Width is the card width less 62, at least 80; example: 180 gives 118, the labels'
            // initial width.
            int width = Math.Max(
                80,
                Width - 62);

            if (_name != null)
            {
                _name.Width = width;
            }

            if (_port != null)
            {
                _port.Width = width;
            }

            if (_stateLabel != null)
            {
                _stateLabel.Width = width;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Drawing to Width - 1 and Height - 1 keeps the right and bottom edges inside the
            // control.
            using (var pen = new Pen(
                _isSelected ? ThemeStyler.HeaderBack : ThemeStyler.Grid,
                _isSelected ? 2.0F : 1.0F))
            {
                e.Graphics.DrawRectangle(
                    pen,
                    0,
                    0,
                    Width - 1,
                    Height - 1);
            }

            // A selected card also gets a 4-pixel stripe down its left edge.
            if (_isSelected)
            {
                using (var brush = new SolidBrush(ThemeStyler.HeaderBack))
                {
                    e.Graphics.FillRectangle(
                        brush,
                        0,
                        0,
                        4,
                        Height);
                }
            }
        }

        private static string GetKindAbbreviation(
            DeviceKind kind)
        {
            switch (kind)
            {
                case DeviceKind.StandardSource:
                    return StringDecoder.LoadString278();

                case DeviceKind.MeterSimulator:
                    return StringDecoder.LoadString280();

                case DeviceKind.BreakerSimulator:
                    return StringDecoder.LoadString281();

                case DeviceKind.InverterSimulator:
                    return StringDecoder.LoadString282();

                // Any kind not listed falls back to a generic badge text.
                default:
                    return StringDecoder.LoadString283();
            }
        }
    }
}
