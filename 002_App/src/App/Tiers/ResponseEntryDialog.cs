/*
 * Runs a modal form that collects a description plus a request and a response as hex text, for
 * creating a new meter response entry or editing an existing one. Both hex fields pass through
 * MeterResponseDatabase.TryNormalizeHexInput in TryValidate, which the Normalize and OK buttons
 * share. Normalize writes the normalized text back into the boxes and reports token counts. OK
 * stores the results and closes with DialogResult.OK. Unless short frames are allowed, each side
 * must hold at least three space-separated tokens.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using App.Strings;
using MelsaVo.Core.Models;

namespace App.Tiers
{
    internal sealed class ResponseEntryDialog : Form
    {
        /// <summary>
        /// When true, TryValidate skips the three-token minimum for both request and response, and
        /// the captions and initial status text switch to their alternate strings.
        /// </summary>
        private readonly bool allowShortFrames;
        private readonly TextBox descriptionBox;
        private readonly TextBox requestBox;
        private readonly TextBox responseBox;
        private readonly Label statusLabel;
        /// <summary>
        /// Written only by TryValidate after every check passes, so a failed validation keeps the
        /// previous values.
        /// </summary>
        private string normalizedRequest;
        private string normalizedResponse;
        /// <summary>
        /// Assigned only in OnOkClick, so it is null until the user confirms with OK.
        /// </summary>
        private string description;

        /// <summary>
        /// Also updated by a successful Normalize click, so callers should read it only after
        /// ShowDialog returns DialogResult.OK.
        /// </summary>
        internal string NormalizedRequest
        {
            get { return normalizedRequest; }
            private set { normalizedRequest = value; }
        }

        internal string NormalizedResponse
        {
            get { return normalizedResponse; }
            private set { normalizedResponse = value; }
        }

        internal string Description
        {
            get { return description; }
            private set { description = value; }
        }

        /// <summary>
        /// A null entry opens the dialog for a new entry with empty fields; a non-null entry uses a
        /// different title and prefills the fields from that entry.
        /// </summary>
        internal ResponseEntryDialog(bool allowShort, MeterResponseEntry entry = null)
        {
            allowShortFrames = allowShort;
            Text = entry == null ? StringDecoder.LoadString329() : StringDecoder.LoadString328();
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            FormBorderStyle = FormBorderStyle.Sizable;
            ClientSize = new Size(700, 445);
            MinimumSize = new Size(620, 420);
            BackColor = ThemeStyler.Surface;
            ForeColor = ThemeStyler.Text;
            Font = ThemeStyler.CreateUiFont(9F, FontStyle.Regular);

            TableLayoutPanel layout = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 1,
                RowCount = 8,
                Padding = new Padding(18, 14, 18, 14),
                BackColor = ThemeStyler.Surface
            };
            // The six fixed rows hold captions, the description box, the status line and the
            // buttons; the request and response boxes share the remaining height 42 to 58.
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 42F));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 58F));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 42F));
            descriptionBox = CreateSingleLineBox();
            requestBox = CreateHexBox();
            responseBox = CreateHexBox();
            statusLabel = new Label
            {
                Dock = DockStyle.Fill,
                ForeColor = ThemeStyler.Muted,
                TextAlign = ContentAlignment.MiddleLeft,
                Text = allowShort ? StringDecoder.LoadString331() : StringDecoder.LoadString330()
            };
            layout.Controls.Add(CreateCaption(StringDecoder.LoadString58()), 0, 0);
            layout.Controls.Add(descriptionBox, 0, 1);
            layout.Controls.Add(CreateCaption(allowShort ? StringDecoder.LoadString120() : StringDecoder.LoadString332()), 0, 2);
            layout.Controls.Add(requestBox, 0, 3);
            layout.Controls.Add(CreateCaption(allowShort ? StringDecoder.LoadString122() : StringDecoder.LoadString333()), 0, 4);
            layout.Controls.Add(responseBox, 0, 5);
            layout.Controls.Add(statusLabel, 0, 6);
            // Because of RightToLeft flow, the first button added (OK) sits at the right edge,
            // with Cancel and then Normalize to its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.RightToLeft,
                WrapContents = false,
                Padding = new Padding(0, 5, 0, 0),
                BackColor = Color.Transparent
            };
            Button okButton = CreateButton(StringDecoder.LoadString334(), 82, true);
            Button cancelButton = CreateButton(StringDecoder.LoadString335(), 82, false);
            Button normalizeButton = CreateButton(StringDecoder.LoadString336(), 122, false);
            okButton.Click += OnOkClick;
            normalizeButton.Click += OnNormalizeClick;
            // Giving the button a DialogResult closes the modal form on click without a handler,
            // and CancelButton also binds Escape to it.
            cancelButton.DialogResult = DialogResult.Cancel;
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(normalizeButton);
            layout.Controls.Add(buttons, 0, 7);
            Controls.Add(layout);
            // Enter triggers OK from the description box, but the multiline hex boxes accept
            // Return, so Enter there inserts a new line.
            AcceptButton = okButton;
            CancelButton = cancelButton;
            if (entry != null)
            {
                // Null fields become empty strings so the boxes never receive null text.
                descriptionBox.Text = entry.Description ?? string.Empty;
                requestBox.Text = entry.RequestApdu ?? string.Empty;
                responseBox.Text = entry.ResponseApdu ?? string.Empty;
            }
            // Focus is set on Shown, after the form is visible: a new entry starts at the
            // description, an edit starts at the request.
            Shown += delegate(object sender, EventArgs e)
            {
                if (entry == null)
                {
                    descriptionBox.Focus();
                }
                else
                {
                    requestBox.Focus();
                }
            };
        }

        private static Label CreateCaption(string text)
        {
            return new Label
            {
                Dock = DockStyle.Fill,
                Text = text,
                ForeColor = ThemeStyler.Text,
                Font = ThemeStyler.CreateUiFont(9F, FontStyle.Bold),
                TextAlign = ContentAlignment.BottomLeft
            };
        }

        private static TextBox CreateSingleLineBox()
        {
            return new TextBox
            {
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyle.FixedSingle,
                BackColor = ThemeStyler.Backdrop,
                ForeColor = ThemeStyler.Text,
                Font = ThemeStyler.CreateUiFont(9F, FontStyle.Regular)
            };
        }

        /// <summary>
        /// Multiline with no wrapping and both scroll bars, so long hex runs scroll sideways.
        /// AcceptsTab is false, so Tab moves focus instead of inserting a tab.
        /// </summary>
        private static TextBox CreateHexBox()
        {
            return new TextBox
            {
                Dock = DockStyle.Fill,
                Multiline = true,
                AcceptsReturn = true,
                AcceptsTab = false,
                WordWrap = false,
                ScrollBars = ScrollBars.Both,
                BorderStyle = BorderStyle.FixedSingle,
                BackColor = ThemeStyler.Backdrop,
                ForeColor = ThemeStyler.Text,
                Font = ThemeStyler.CreateCodeFont(10F, FontStyle.Regular)
            };
        }

        private static Button CreateButton(string text, int width, bool primary)
        {
            Button button = new Button
            {
                Text = text,
                Width = width,
                Height = 30,
                Margin = new Padding(6, 0, 0, 0)
            };
            ThemeStyler.StyleButton(button, primary, false);
            return button;
        }

        /// <summary>
        /// Runs the same validation as OK but keeps the dialog open. On success it replaces the
        /// user's text with the normalized form and shows both token counts in the status line.
        /// </summary>
        private void OnNormalizeClick(object sender, EventArgs e)
        {
            string error;
            if (!TryValidate(out error))
            {
                ShowError(error);
                return;
            }
            requestBox.Text = NormalizedRequest;
            responseBox.Text = NormalizedResponse;
            statusLabel.ForeColor = ThemeStyler.ButtonBack;
            statusLabel.Text = StringDecoder.LoadString337() + CountBytes(NormalizedRequest).ToString() + StringDecoder.LoadString338() + CountBytes(NormalizedResponse).ToString() + StringDecoder.LoadString339();
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            string error;
            if (!TryValidate(out error))
            {
                ShowError(error);
                return;
            }
            // The description is not validated; it is only trimmed, and a null Text becomes empty.
            Description = (descriptionBox.Text ?? string.Empty).Trim();
            // Setting DialogResult on a modal form already ends it; Close makes sure the form
            // closes.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Checks the request first and returns on its first failure, so a bad response is reported
        /// only once the request is valid. Parse errors get a side-specific prefix, and a short
        /// request or response gets its own message.
        /// </summary>
        private bool TryValidate(out string error)
        {
            string request;
            if (!MeterResponseDatabase.TryNormalizeHexInput(requestBox.Text, out request, out error))
            {
                error = StringDecoder.LoadString340() + error;
                return false;
            }
            string response;
            if (!MeterResponseDatabase.TryNormalizeHexInput(responseBox.Text, out response, out error))
            {
                error = StringDecoder.LoadString341() + error;
                return false;
            }
            // The length rule is applied to the normalized strings, not the raw input, so
            // separators the user typed do not affect the count.
            if (!allowShortFrames && CountBytes(request) < 3)
            {
                error = StringDecoder.LoadString342();
                return false;
            }
            if (!allowShortFrames && CountBytes(response) < 3)
            {
                error = StringDecoder.LoadString343();
                return false;
            }
            // The properties are assigned together only after all four checks pass.
            NormalizedRequest = request;
            NormalizedResponse = response;
            return true;
        }

        /// <summary>
        /// Reports the error twice: in the status line, in the danger color with a prefix, and in a
        /// modal warning box owned by this form.
        /// </summary>
        private void ShowError(string message)
        {
            statusLabel.ForeColor = ThemeStyler.Danger;
            statusLabel.Text = StringDecoder.LoadString344() + message;
            MessageBox.Show(this, message, StringDecoder.LoadString345(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Counts tokens separated by spaces and drops empty entries, so "0A 1B 2C" gives 3 and "0A
        /// 1B" gives 2; null or whitespace gives 0.
        /// </summary>
        private static int CountBytes(string hex)
        {
            return string.IsNullOrWhiteSpace(hex) ? 0 : hex.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Count();
        }
    }
}
