using MelsaVo.Core.Models;
using MelsaVo.DeviceCenter;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace App.Tiers
{
    /// <summary>
    /// The device center: a column of session cards on the left and, for the selected session, its
    /// serial settings, template, rows and log on the right. The device list is kept in a file
    /// between runs, one device per line.
    /// </summary>
    internal sealed class DeviceCenterWindow : Form
    {
        private readonly string _listPath;
        private readonly List<DeviceSession> _sessions = new List<DeviceSession>();
        private readonly FlowLayoutPanel _cards;
        private readonly ComboBox _newKind;
        private readonly TextBox _newName;
        private readonly ComboBox _port;
        private readonly ComboBox _baud;
        private readonly ComboBox _dataBits;
        private readonly ComboBox _parity;
        private readonly ComboBox _stopBits;
        private readonly ComboBox _templates;
        private readonly Label _status;
        private readonly Label _message;
        private readonly DataGridView _rows;
        private readonly DataGridView _log;
        private readonly FlowLayoutPanel _entryButtons;
        private readonly TableLayoutPanel _sourcePanel;
        private readonly TextBox _request;
        private readonly TextBox _reply;
        private readonly TextBox _script;
        private DeviceSession _selected;

        internal DeviceCenterWindow(string listPath)
        {
            _listPath = listPath;
            Text = "MelsaVo Device Center";
            ClientSize = new Size(1180, 760);
            MinimumSize = new Size(900, 600);
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = ThemeStyler.Surface;
            ForeColor = ThemeStyler.Text;
            Font = ThemeStyler.CreateUiFont(9F, FontStyle.Regular);

            _cards = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                AutoScroll = true,
                Padding = new Padding(8)
            };
            // Items follow Enum.GetValues order; the item index is taken as the DeviceKind value
            // here and when adding a device, which holds only while the kinds are numbered 0, 1, 2
            // and so on.
            _newKind = CreateCombo(180, false, Enum.GetValues(typeof(DeviceKind)).Cast<DeviceKind>()
                .Select(kind => (object)new DeviceSessionConfiguration { Kind = kind }.KindDisplayName).ToArray());
            _newKind.SelectedIndex = (int)DeviceKind.MeterSimulator;
            _newName = new TextBox { Width = 180, BorderStyle = BorderStyle.FixedSingle, BackColor = ThemeStyler.Backdrop };
            var left = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 2, BackColor = ThemeStyler.PanelBack };
            left.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            left.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            left.Controls.Add(_cards, 0, 0);
            left.Controls.Add(CreateFlow(CreateCaption("Kind"), _newKind, CreateCaption("Name"), _newName,
                CreateButton("Add", true, OnAddDevice), CreateButton("Remove", false, OnRemoveDevice)), 0, 1);

            // Port names are read once, when the window is built; the box is editable, so a port
            // added later can be typed.
            _port = CreateCombo(150, true, SerialPort.GetPortNames());
            // CreateCombo turns these numbers into invariant strings, so they match the text
            // SelectSession writes.
            _baud = CreateCombo(80, true, 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200);
            _dataBits = CreateCombo(50, false, 7, 8);
            _parity = CreateCombo(70, false, "None", "Odd", "Even");
            _stopBits = CreateCombo(50, false, "1", "1.5", "2");
            _templates = CreateCombo(420, true);
            _status = new Label { AutoSize = true, ForeColor = ThemeStyler.Text, Margin = new Padding(3, 6, 3, 3) };
            _message = new Label { AutoSize = true, ForeColor = ThemeStyler.Muted, Margin = new Padding(3, 3, 3, 6) };
            _rows = CreateGrid("Item", "Value", "Description", "Hits");
            _rows.CellEndEdit += OnRowEdited;
            _log = CreateGrid("Time", "Event", "Request", "Response", "Description");
            _entryButtons = CreateFlow(CreateButton("Add", true, OnAddEntry), CreateButton("Edit", false, OnEditEntry),
                CreateButton("Remove", false, OnRemoveEntry), CreateButton("Export", false, OnExportTemplate));
            _request = CreateCodeBox(false);
            _reply = CreateCodeBox(false);
            _reply.ReadOnly = true;
            _script = CreateCodeBox(true);
            _sourcePanel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3, AutoSize = true };
            _sourcePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _sourcePanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _sourcePanel.Controls.Add(_request, 0, 0);
            _sourcePanel.Controls.Add(CreateButton("Send", true, OnSend), 1, 0);
            _sourcePanel.Controls.Add(_reply, 0, 1);
            _sourcePanel.Controls.Add(_script, 0, 2);
            _sourcePanel.Controls.Add(CreateButton("Run script", false, OnRunScript), 1, 2);

            // Nine rows; the two percent rows, the rows grid and the log, share the leftover
            // height equally.
            var right = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 9, Padding = new Padding(10) };
            foreach (var style in new[] { SizeType.AutoSize, SizeType.AutoSize, SizeType.AutoSize, SizeType.AutoSize,
                SizeType.Percent, SizeType.AutoSize, SizeType.AutoSize, SizeType.Percent, SizeType.AutoSize })
            {
                right.RowStyles.Add(style == SizeType.Percent ? new RowStyle(style, 50F) : new RowStyle(style));
            }
            right.Controls.Add(CreateFlow(CreateCaption("Port"), _port, CreateCaption("Baud"), _baud, CreateCaption("Data bits"), _dataBits,
                CreateCaption("Parity"), _parity, CreateCaption("Stop bits"), _stopBits,
                CreateButton("Start", true, OnStart), CreateButton("Stop", false, OnStop)), 0, 0);
            right.Controls.Add(CreateFlow(CreateCaption("Template"), _templates, CreateButton("Load", false, OnLoadTemplate)), 0, 1);
            right.Controls.Add(_status, 0, 2);
            right.Controls.Add(_message, 0, 3);
            right.Controls.Add(_rows, 0, 4);
            right.Controls.Add(_entryButtons, 0, 5);
            right.Controls.Add(_sourcePanel, 0, 6);
            right.Controls.Add(_log, 0, 7);
            right.Controls.Add(CreateFlow(CreateButton("Clear log", false, OnClearLog)), 0, 8);

            var root = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 1 };
            // The card column keeps a fixed 210 pixels; the detail column takes the rest.
            root.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 210F));
            root.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            root.Controls.Add(left, 0, 0);
            root.Controls.Add(right, 1, 0);
            Controls.Add(root);

            // Sessions are added in file order, and the first one, or none for a missing or empty
            // file, is selected.
            foreach (var configuration in LoadDeviceList(_listPath))
            {
                AddSession(configuration);
            }
            SelectSession(_sessions.FirstOrDefault());
        }

        /// <summary>
        /// The device list file in %AppData%/MelsaVo.
        /// </summary>
        internal static string GetDeviceListPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MelsaVo", "Devices.txt");
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The list is saved while each session's configuration is still at hand; handlers come
            // off before Dispose so events raised while disposing reach no handler here.
            base.OnFormClosing(e);
            SaveDeviceList();
            foreach (var session in _sessions)
            {
                session.SessionChanged -= OnSessionChanged;
                session.LogAppended -= OnLogAppended;
                session.Dispose();
            }
        }

        private void AddSession(DeviceSessionConfiguration configuration)
        {
            var session = new DeviceSession(configuration);
            // The card's Tag holds its session, and cards stay in the same order as _sessions;
            // RefreshCards and OnRemoveDevice depend on both.
            var card = new DeviceSessionCard { Tag = session };
            EventHandler select = (sender, e) => SelectSession(session);
            card.Click += select;
            // Only the card's direct children get the handler; a click on a deeper control does
            // not select.
            foreach (Control child in card.Controls)
            {
                child.Click += select;
            }
            session.SessionChanged += OnSessionChanged;
            session.LogAppended += OnLogAppended;
            _sessions.Add(session);
            _cards.Controls.Add(card);
        }

        /// <summary>
        /// A null session clears the selection; the serial and template fields then keep their last
        /// text.
        /// </summary>
        private void SelectSession(DeviceSession session)
        {
            _selected = session;
            var configuration = session?.Configuration;
            if (configuration != null)
            {
                _port.Text = configuration.PortName ?? string.Empty;
                _baud.Text = configuration.BaudRate.ToString(CultureInfo.InvariantCulture);
                _dataBits.Text = configuration.DataBits.ToString(CultureInfo.InvariantCulture);
                _parity.Text = configuration.Parity;
                _stopBits.Text = configuration.StopBits;
                _templates.Items.Clear();
                _templates.Items.AddRange(session.ListTemplates(out string message).Cast<object>().ToArray());
                // Set after the items, so a path that is not in the list still shows.
                _templates.Text = configuration.TemplatePath ?? string.Empty;
                ShowMessage(true, message);
            }
            bool isSource = configuration?.Kind == DeviceKind.StandardSource;
            _entryButtons.Visible = session?.IsMeterKind == true;
            _sourcePanel.Visible = isSource;
            // Meter kinds show request and response with hit counts; only the inverter simulator
            // lets the value column be edited, since CreateGrid makes every column read-only.
            _rows.Columns[0].HeaderText = session?.IsMeterKind == true ? "Request" : "Item";
            _rows.Columns[1].HeaderText = session?.IsMeterKind == true ? "Response" : "Value";
            _rows.Columns[1].ReadOnly = configuration?.Kind != DeviceKind.InverterSimulator;
            _rows.Columns[3].Visible = session?.IsMeterKind == true;
            RefreshSession();
        }

        /// <summary>
        /// Redraws the cards, the status line, the rows and the log of the selected session.
        /// </summary>
        private void RefreshSession()
        {
            RefreshCards();
            if (_selected == null)
            {
                _status.Text = "Add a device to begin.";
                _rows.Rows.Clear();
                _log.Rows.Clear();
                return;
            }
            _status.Text = string.Format(CultureInfo.InvariantCulture,
                "{0} · {1} · requests {2}, successes {3}, failures {4} · template: {5}{6}",
                _selected.Configuration.KindDisplayName, _selected.IsActive ? "running" : "stopped",
                _selected.RequestCount, _selected.SuccessCount, _selected.FailureCount,
                string.IsNullOrEmpty(_selected.LoadedTemplate) ? "none" : _selected.LoadedTemplate,
                string.IsNullOrEmpty(_selected.LastError) ? string.Empty : " · last error: " + _selected.LastError);

            // Rows are not rebuilt while a cell is being edited, so a refresh from a serial event
            // does not throw away the user's typing; the log is still redrawn.
            if (!_rows.IsCurrentCellInEditMode)
            {
                _rows.Rows.Clear();
                foreach (var row in _selected.GetDisplayRows())
                {
                    var entry = row.Content as MeterResponseEntry;
                    int index = _rows.Rows.Add(row.Label, row.Value, row.Description,
                        entry == null ? string.Empty : _selected.HitCounter.GetHitCount(entry).ToString(CultureInfo.InvariantCulture));
                    // The row's Tag carries the DisplayRow that SelectedEntry and OnRowEdited read
                    // back.
                    _rows.Rows[index].Tag = row;
                }
            }
            RefreshLog();
        }

        private void RefreshLog()
        {
            _log.Rows.Clear();
            foreach (var record in _selected?.GetTransactionSnapshot() ?? Array.Empty<LogEntry>())
            {
                int index = _log.Rows.Add(record.Timestamp.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture),
                    record.Title, record.Request, record.Response, record.Description);
                // Failed and unmatched exchanges are shown marked red.
                if (record.IsFailure)
                {
                    _log.Rows[index].DefaultCellStyle.ForeColor = ThemeStyler.Danger;
                }
            }
            // Scrolls to the newest record; with no rows there is no index to scroll to.
            if (_log.Rows.Count > 0)
            {
                _log.FirstDisplayedScrollingRowIndex = _log.Rows.Count - 1;
            }
        }

        /// <summary>
        /// Session events come from the serial threads; the window is updated on its own thread.
        /// </summary>
        private void OnSessionChanged(DeviceSession session)
        {
            RunOnUiThread(RefreshSession);
        }

        private void OnLogAppended(DeviceSession session, LogEntry record)
        {
            // A record for another session only changes its card, so the grids are left alone.
            RunOnUiThread(session == _selected ? (Action)RefreshSession : RefreshCards);
        }

        private void RefreshCards()
        {
            foreach (DeviceSessionCard card in _cards.Controls)
            {
                var session = (DeviceSession)card.Tag;
                card.UpdateFromSession(session.Configuration, session.IsActive, session == _selected);
            }
        }

        /// <summary>
        /// Always deferred, so a grid is never refilled inside one of its own edit or key events.
        /// </summary>
        private void RunOnUiThread(Action action)
        {
            // BeginInvoke needs a window handle; events that come before the handle exists or
            // after the window is disposed are dropped.
            if (!IsDisposed && IsHandleCreated)
            {
                BeginInvoke(action);
            }
        }

        private void OnAddDevice(object sender, EventArgs e)
        {
            var configuration = new DeviceSessionConfiguration { Kind = (DeviceKind)_newKind.SelectedIndex };
            // The default name counts sessions including the new one: with two present it is the
            // kind's name plus " 3". After a removal a number can repeat.
            configuration.Name = string.IsNullOrWhiteSpace(_newName.Text) ?
                configuration.KindDisplayName + " " + (_sessions.Count + 1) :
                _newName.Text.Trim();
            AddSession(configuration);
            _newName.Clear();
            SelectSession(_sessions.Last());
            SaveDeviceList();
        }

        private void OnRemoveDevice(object sender, EventArgs e)
        {
            if (_selected == null)
            {
                return;
            }
            // _sessions and _cards share indexes, so the same index removes from both.
            int index = _sessions.IndexOf(_selected);
            _selected.SessionChanged -= OnSessionChanged;
            _selected.LogAppended -= OnLogAppended;
            _selected.Dispose();
            _sessions.RemoveAt(index);
            var card = _cards.Controls[index];
            _cards.Controls.Remove(card);
            // Removing a control does not dispose it.
            card.Dispose();
            // Selects the session that moved into the gap, else the new last one: removing index 2
            // of 3 selects index 1. With none left the index is -1 and nothing is selected.
            SelectSession(_sessions.ElementAtOrDefault(Math.Min(index, _sessions.Count - 1)));
            SaveDeviceList();
        }

        private void OnStart(object sender, EventArgs e)
        {
            // Serial fields are applied only to a stopped session; for a running one Start is
            // called with the settings it already has.
            if (_selected == null || (!_selected.IsActive && !ApplySerialSettings()))
            {
                return;
            }
            bool ok = _selected.Start(out string message);
            ShowMessage(ok, ok ? "Started on " + _selected.Configuration.PortName + "." : message);
            // Saved even when Start fails, so the applied settings are kept.
            SaveDeviceList();
            RefreshSession();
        }

        private void OnStop(object sender, EventArgs e)
        {
            _selected?.Stop();
            ShowMessage(true, "Stopped.");
        }

        private bool ApplySerialSettings()
        {
            // NumberStyles.None accepts digits only: "9600" passes, " 9600", "+9600" and "9,600"
            // do not; a baud of 0 is refused.
            if (!int.TryParse(_baud.Text, NumberStyles.None, CultureInfo.InvariantCulture, out int baud) || baud <= 0 ||
                !int.TryParse(_dataBits.Text, NumberStyles.None, CultureInfo.InvariantCulture, out int dataBits))
            {
                ShowMessage(false, "Enter a whole baud rate and data bit count.");
                return false;
            }
            var configuration = _selected.Configuration;
            configuration.PortName = _port.Text.Trim();
            configuration.BaudRate = baud;
            configuration.DataBits = dataBits;
            configuration.Parity = _parity.Text;
            configuration.StopBits = _stopBits.Text;
            return true;
        }

        private void OnLoadTemplate(object sender, EventArgs e)
        {
            if (_selected == null)
            {
                return;
            }
            // The path is stored before loading and saved even if the load fails.
            _selected.Configuration.TemplatePath = _templates.Text.Trim();
            bool ok = _selected.LoadTemplate(out string message);
            ShowMessage(ok, ok ? "Loaded " + _selected.LoadedTemplate + "." : message);
            SaveDeviceList();
            RefreshSession();
        }

        private void OnAddEntry(object sender, EventArgs e)
        {
            EditEntry(null);
        }

        private void OnEditEntry(object sender, EventArgs e)
        {
            var entry = SelectedEntry();
            if (entry != null)
            {
                EditEntry(entry);
            }
        }

        private void EditEntry(MeterResponseEntry entry)
        {
            // The entry buttons show only while a meter-kind session is selected, so _selected is
            // set here.
            using (var dialog = new ResponseEntryDialog(_selected.IsFullFrameProtocol, entry))
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                string message;
                // A null entry means a new one is added.
                bool ok = entry == null ?
                    _selected.AddEntry(dialog.NormalizedRequest, dialog.NormalizedResponse, dialog.Description, out message) :
                    _selected.UpdateEntry(entry, dialog.NormalizedRequest, dialog.NormalizedResponse, dialog.Description, out message);
                ShowMessage(ok, ok ? "Saved to " + _selected.LoadedTemplate + "." : message);
            }
        }

        private void OnRemoveEntry(object sender, EventArgs e)
        {
            var entry = SelectedEntry();
            if (entry != null)
            {
                bool ok = _selected.RemoveEntry(entry, out string message);
                ShowMessage(ok, ok ? "Removed from " + _selected.LoadedTemplate + "." : message);
            }
        }

        private void OnExportTemplate(object sender, EventArgs e)
        {
            // Suggests the loaded template's file name, or none when no template is loaded.
            using (var dialog = new SaveFileDialog { Filter = "CSV files (*.csv)|*.csv", FileName = Path.GetFileName(_selected.LoadedTemplate ?? string.Empty) })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    bool ok = _selected.SaveTemplate(dialog.FileName, out string message);
                    ShowMessage(ok, ok ? "Exported to " + dialog.FileName + "." : message);
                    SaveDeviceList();
                }
            }
        }

        private MeterResponseEntry SelectedEntry()
        {
            // Null when no row is current or the row holds no response entry.
            var entry = (_rows.CurrentRow?.Tag as DisplayRow)?.Content as MeterResponseEntry;
            if (entry == null)
            {
                ShowMessage(false, "Select a row first.");
            }
            return entry;
        }

        /// <summary>
        /// An inverter row's value cell is editable; the new raw value goes to the register store.
        /// </summary>
        private void OnRowEdited(object sender, DataGridViewCellEventArgs e)
        {
            var row = _rows.Rows[e.RowIndex].Tag as DisplayRow;
            string text = Convert.ToString(_rows.Rows[e.RowIndex].Cells[e.ColumnIndex].Value, CultureInfo.InvariantCulture);
            // Only rows whose content is a uint key are registers. NumberStyles.None with ushort
            // takes 0 to 65535; "-1" and "70000" fail.
            if (row?.Content is uint key)
            {
                bool ok = ushort.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out ushort value) &&
                    _selected.SetRegisterValue(key, value);
                ShowMessage(ok, ok ? "Register " + row.Label + " set to " + value + "." : "Enter a value from 0 to 65535.");
                if (!ok)
                {
                    // Puts the stored value back in the cell.
                    RunOnUiThread(RefreshSession);
                }
            }
        }

        private void OnSend(object sender, EventArgs e)
        {
            // Runs on the UI thread, unlike the script; the Send button is shown only for a
            // standard source session.
            bool ok = _selected.SendRequestAndAwaitResponse(_request.Text, "Manual request", out string response, out string message);
            _reply.Text = response;
            ShowMessage(ok, ok ? "Reply received." : message);
        }

        /// <summary>
        /// One "hex,description" per line, sent in turn off the UI thread.
        /// </summary>
        private void OnRunScript(object sender, EventArgs e)
        {
            // Captured so the script keeps its session if another is selected while it runs.
            var session = _selected;
            var frames = _script.Lines
                .Where(line => !string.IsNullOrWhiteSpace(line))
                .Select(line => line.Split(new[] { ',' }, 2))
                .Select(parts => new ScriptFrame { RequestHex = parts[0].Trim(), Description = parts.Length > 1 ? parts[1].Trim() : string.Empty })
                .ToList();
            ShowMessage(true, "Running " + frames.Count + " frames...");
            Task.Run(() =>
            {
                bool ok = session.SendRequestSequence(frames, out string failed);
                // ShowMessage touches controls, so the result goes back to the UI thread.
                RunOnUiThread(() => ShowMessage(ok, ok ? "Script finished." : "Script stopped: " + failed));
            });
        }

        private void OnClearLog(object sender, EventArgs e)
        {
            _selected?.ClearTransactions();
        }

        private void ShowMessage(bool ok, string message)
        {
            _message.ForeColor = ok ? ThemeStyler.Muted : ThemeStyler.Danger;
            _message.Text = message ?? string.Empty;
        }

        /// <summary>
        /// One device per line, tab-separated; the kind is stored by its number.
        /// </summary>
        private static IEnumerable<DeviceSessionConfiguration> LoadDeviceList(string path)
        {
            if (!File.Exists(path))
            {
                yield break;
            }
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                // Lines with fewer than nine fields, or a kind that is not a defined number, are
                // skipped; fields past the ninth are ignored.
                if (parts.Length < 9 || !int.TryParse(parts[0], out int kind) || !Enum.IsDefined(typeof(DeviceKind), kind))
                {
                    continue;
                }
                // A field that fails to parse leaves 0: baud then falls back to 9600, data bits to
                // 8, and the slave address stays 0.
                int.TryParse(parts[3], out int baud);
                int.TryParse(parts[4], out int dataBits);
                byte.TryParse(parts[8], out byte slave);
                yield return new DeviceSessionConfiguration
                {
                    Kind = (DeviceKind)kind,
                    Name = parts[1],
                    PortName = parts[2],
                    BaudRate = baud > 0 ? baud : 9600,
                    DataBits = dataBits > 0 ? dataBits : 8,
                    Parity = parts[5],
                    StopBits = parts[6],
                    TemplatePath = parts[7],
                    SlaveAddress = slave
                };
            }
        }

        private void SaveDeviceList()
        {
            try
            {
                // Creates the folder on the first save; it is a no-op once it exists.
                Directory.CreateDirectory(Path.GetDirectoryName(_listPath));
                // Field order must match LoadDeviceList: kind, name, port, baud, data bits,
                // parity, stop bits, template path, slave address. The kind is written as its
                // number, so renumbering DeviceKind changes what saved lines mean.
                File.WriteAllLines(_listPath, _sessions.Select(session => session.Configuration).Select(c => string.Join("\t",
                    ((int)c.Kind).ToString(CultureInfo.InvariantCulture), Clean(c.Name), Clean(c.PortName),
                    c.BaudRate.ToString(CultureInfo.InvariantCulture), c.DataBits.ToString(CultureInfo.InvariantCulture),
                    Clean(c.Parity), Clean(c.StopBits), Clean(c.TemplatePath), c.SlaveAddress.ToString(CultureInfo.InvariantCulture))));
            }
            catch (Exception exception)
            {
                // Errors are shown, not thrown, since this also runs while the window closes.
                ShowMessage(false, "The device list could not be saved: " + exception.Message);
            }
        }

        private static string Clean(string value)
        {
            // Tabs and line breaks would split a field or a line, so they become spaces: "A<tab>B"
            // is saved as "A B". Null is saved as empty.
            return (value ?? string.Empty).Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }

        private static Label CreateCaption(string text)
        {
            return new Label { Text = text, AutoSize = true, ForeColor = ThemeStyler.Muted, Margin = new Padding(6, 8, 2, 0) };
        }

        private static ComboBox CreateCombo(int width, bool editable, params object[] items)
        {
            var combo = new ComboBox
            {
                Width = width,
                DropDownStyle = editable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList,
                BackColor = ThemeStyler.Backdrop,
                ForeColor = ThemeStyler.Text
            };
            combo.Items.AddRange(items.Select(item => (object)Convert.ToString(item, CultureInfo.InvariantCulture)).ToArray());
            return combo;
        }

        private static Button CreateButton(string text, bool primary, EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true, Height = 28, Margin = new Padding(6, 2, 0, 2) };
            ThemeStyler.StyleButton(button, primary, false);
            button.Click += click;
            return button;
        }

        private static FlowLayoutPanel CreateFlow(params Control[] controls)
        {
            var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, WrapContents = true };
            flow.Controls.AddRange(controls);
            return flow;
        }

        private static TextBox CreateCodeBox(bool multiline)
        {
            return new TextBox
            {
                Dock = DockStyle.Fill,
                Multiline = multiline,
                AcceptsReturn = multiline,
                Height = multiline ? 80 : 24,
                ScrollBars = multiline ? ScrollBars.Vertical : ScrollBars.None,
                BorderStyle = BorderStyle.FixedSingle,
                BackColor = ThemeStyler.Backdrop,
                ForeColor = ThemeStyler.Text,
                Font = ThemeStyler.CreateCodeFont(9.5F, FontStyle.Regular)
            };
        }

        private static DataGridView CreateGrid(params string[] columns)
        {
            var grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = ThemeStyler.Backdrop,
                GridColor = ThemeStyler.Grid,
                BorderStyle = BorderStyle.FixedSingle
            };
            grid.ColumnHeadersDefaultCellStyle.BackColor = ThemeStyler.HeaderBack;
            grid.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
            grid.EnableHeadersVisualStyles = false;
            foreach (var column in columns)
            {
                grid.Columns.Add(column, column);
                grid.Columns[grid.Columns.Count - 1].ReadOnly = true;
            }
            return grid;
        }
    }
}
