/*
 * Wraps one configured serial device for its whole lifetime. The constructor builds the services
 * that match the configured kind and loads a template. Start opens the port and hands it to the
 * meter or Modbus slave service, and Stop or Dispose closes it again. Transactions from those
 * services, and requests sent directly for the standard-source kind, update shared counters and go
 * into a log capped at 500 entries, announced through LogAppended, while other state changes are
 * announced through SessionChanged. Meter and breaker kinds edit their response CSV by saving and
 * then reloading through LoadTemplate, and the inverter kind loads a register template instead.
 */
using App.Strings;
using MelsaVo.Core.Models;
using MelsaVo.Core.Services;
using MelsaVo.DeviceCenter;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace App.Tiers
{
    internal sealed class DeviceSession : IDisposable
    {
        /// <summary>
        /// Guards only _logEntries; both events are raised after this lock is released.
        /// </summary>
        private readonly object _logLock = new object();
        /// <summary>
        /// Held for a whole send-and-wait, so two callers cannot interleave frames or responses on
        /// the port.
        /// </summary>
        private readonly object _serialLock = new object();
        /// <summary>
        /// Oldest first; AppendLog trims it from the front to at most 500 entries.
        /// </summary>
        private readonly List<LogEntry> _logEntries =
            new List<LogEntry>();
        /// <summary>
        /// Fed by OnMeterTransaction and given the database entries again on every successful meter
        /// or breaker template load.
        /// </summary>
        private readonly EntryHitCounter _hitCounter =
            new EntryHitCounter();
        /// <summary>
        /// _device is always created. The meter database and service exist only for meter and
        /// breaker kinds, and the register database and Modbus service only for the inverter kind;
        /// the standard source has neither, which is why most access to them uses null-conditional
        /// operators.
        /// </summary>
        private ExternalDeviceManager _device;
        private MeterSimulatorService _meterService;
        private ModbusSlaveService _inverterService;
        private MeterResponseDatabase _database;
        private InverterRegisterDatabase _registerDatabase;
        private InverterManufacturerTemplate _manufacturerTemplate;
        private bool _disposed;
        private readonly DeviceSessionConfiguration _configuration;

        /// <summary>
        /// InitializeServices must run first because LoadTemplate writes into the databases it
        /// creates. A load failure here is ignored and its message discarded, leaving
        /// LoadedTemplate unset; Start loads again and reports the failure.
        /// </summary>
        internal DeviceSession(DeviceSessionConfiguration configuration)
        {
            _configuration = configuration ??
                throw new ArgumentNullException(nameof(configuration));
            InitializeServices();
            LoadTemplate(out _);
        }

        internal DeviceSessionConfiguration Configuration => _configuration;

        /// <summary>
        /// A closed port always means inactive. The standard source counts as active as soon as its
        /// port is open, but a simulator also needs its meter or Modbus service running, so an open
        /// port whose service failed to start reads as inactive.
        /// </summary>
        internal bool IsActive
        {
            get
            {
                if (_device?.IsOpen != true)
                {
                    return false;
                }

                if (Configuration.Kind == DeviceKind.StandardSource)
                {
                    return true;
                }

                return _meterService?.IsRunning == true ||
                    _inverterService?.IsRunning == true;
            }
        }

        /// <summary>
        /// These counters only grow; ClearTransactions empties the log but leaves them untouched.
        /// </summary>
        internal int RequestCount { get; private set; }
        internal int SuccessCount { get; private set; }
        internal int FailureCount { get; private set; }
        internal string LastError { get; private set; }
        internal string LoadedTemplate { get; private set; }
        internal EntryHitCounter HitCounter => _hitCounter;

        internal event Action<DeviceSession> SessionChanged;

        /// <summary>
        /// Raised after the entry is stored, outside the log lock.
        /// </summary>
        internal event Action<DeviceSession, LogEntry> LogAppended;

        /// <summary>
        /// Returns a copy taken under the lock, so the caller can enumerate it while services keep
        /// appending.
        /// </summary>
        internal IReadOnlyList<LogEntry> GetTransactionSnapshot()
        {
            lock (_logLock)
            {
                return _logEntries.ToList();
            }
        }

        /// <summary>
        /// Raises SessionChanged, not LogAppended, and does not reset the counters or hit counter.
        /// </summary>
        internal void ClearTransactions()
        {
            lock (_logLock)
            {
                _logEntries.Clear();
            }

            RaiseState();
        }

        internal List<string> ListTemplates(out string message)
        {
            return TemplateLoader.LoadTemplateFiles(
                Configuration.Kind,
                out message);
        }

        /// <summary>
        /// The standard source has no template, so it clears LoadedTemplate and succeeds. Other
        /// kinds need at least one listed file, otherwise they fail with the lister's message.
        /// </summary>
        internal bool LoadTemplate(out string message)
        {
            message = string.Empty;

            if (Configuration.Kind == DeviceKind.StandardSource)
            {
                LoadedTemplate = string.Empty;
                return true;
            }

            var files = ListTemplates(out message);

            if (files.Count == 0)
            {
                return false;
            }

            string path;

            // A configured path that exists on disk wins even if it is not in the listed files.
            if (File.Exists(Configuration.TemplatePath))
            {
                path = Configuration.TemplatePath;
            }
            else
            {
                // Otherwise the list entry equal to the configured path, ignoring case, is used,
                // falling back to the first file. Example: configured path missing, list [a.csv,
                // b.csv] with no match, picks a.csv.
                path = files.FirstOrDefault(IsConfiguredTemplate) ??
                    files[0];
            }

            // The chosen path is written back, so later loads and IsConfiguredTemplate use it.
            Configuration.TemplatePath = path;

            if (Configuration.Kind == DeviceKind.InverterSimulator)
            {
                var result = InverterRegisterDatabase.TryLoadTemplateFromCsv(
                    path,
                    out InverterManufacturerTemplate template);

                if (!result.Success)
                {
                    message = result.Message;
                    return false;
                }

                _manufacturerTemplate = template;
                _registerDatabase.LoadTemplate(template);
                // The template's default slave address replaces whatever was configured; Start
                // later maps 0 to 1.
                Configuration.SlaveAddress = template.DefaultSlaveAddress;
                LoadedTemplate = path;
            }
            else
            {
                var result = _database.LoadFromCsv(path);

                if (!result.Success)
                {
                    message = result.Message;
                    return false;
                }

                // Protocol and device address come from the loaded CSV and overwrite the
                // configuration after normalization.
                Configuration.Protocol = NormalizeProtocol(_database.Protocol);
                Configuration.DeviceAddress = NormalizeText(
                    _database.DeviceAddress);
                LoadedTemplate = path;
                // Hit counting is given the freshly loaded entries so counts line up with the
                // current table.
                HitCounter.LoadEntries(_database.Entries);
            }

            // Only a successful load clears LastError.
            LastError = string.Empty;
            RaiseState();
            return true;
        }

        internal bool Start(out string message)
        {
            message = string.Empty;

            // Already active: the standard source simply succeeds, while a simulator re-runs the
            // plugin check and is stopped if that now fails.
            if (IsActive)
            {
                if (Configuration.Kind == DeviceKind.StandardSource ||
                    PluginLoader.TryStart(out message))
                {
                    return true;
                }

                Stop();
                return false;
            }

            // Checks run in order: port name, plugin, template reload, port open, service start;
            // each early failure leaves the port closed.
            if (string.IsNullOrWhiteSpace(Configuration.PortName))
            {
                message = "Choose a COM port before starting this device.";
                return false;
            }

            if (Configuration.Kind != DeviceKind.StandardSource &&
                !PluginLoader.TryStart(out message))
            {
                LastError = message;
                RaiseState();
                return false;
            }

            // Reloading the template on each start makes the service answer from the current file
            // contents.
            if (Configuration.Kind != DeviceKind.StandardSource)
            {
                if (!LoadTemplate(out message))
                {
                    LastError = message;
                    RaiseState();
                    return false;
                }
            }

            var portOptions = new SerialPortConfig
            {
                PortName = Configuration.PortName,
                BaudRate = Configuration.BaudRate,
                DataBits = Configuration.DataBits,
                Parity = Configuration.Parity,
                StopBits = Configuration.StopBits,
                Timeout = 3000
            };

            if (!_device.Open(portOptions))
            {
                message = "The selected COM port could not be opened.";
                LastError = message;
                RaiseState();
                return false;
            }

            try
            {
                if (Configuration.Kind == DeviceKind.MeterSimulator ||
                        Configuration.Kind == DeviceKind.BreakerSimulator)
                {
                    // Full-frame matching follows the protocol of the database just loaded.
                    _meterService.FullFrameMatch = _database.IsFullFrameProtocol;
                    _meterService.Start(_device, _database);
                }
                else if (Configuration.Kind == DeviceKind.InverterSimulator)
                {
                    // A slave address of 0 is replaced by 1, so a template default of 0 still
                    // yields a usable Modbus slave.
                    byte slave = Configuration.SlaveAddress == 0 ? (byte)1 : Configuration.SlaveAddress;
                    _inverterService.Start(_device, _registerDatabase, slave);
                }

                LastError = string.Empty;

                // The standard source logs "Opened", simulators "Listening", with a description
                // such as "COM3 @ 9600".
                AppendLog(new LogEntry
                {
                    Timestamp = DateTime.Now,
                    Title = Configuration.Kind == DeviceKind.StandardSource ?
                    "Opened" : "Listening",
                    Description = Configuration.PortName + " @ " + Configuration.BaudRate,
                    IsSuccess = true
                });

                RaiseState();
                return true;
            }
            catch (Exception exception)
            {
                // The port is closed when a service fails to start, so IsActive reads false
                // afterwards.
                _device.Close();
                message = exception.Message;
                LastError = message;
                RaiseState();
                return false;
            }
        }

        /// <summary>
        /// Safe to call when not running; it still logs a "Stopped" entry and raises a state
        /// change.
        /// </summary>
        internal void Stop()
        {
            // Services are stopped before the port they use is closed.
            if (_meterService?.IsRunning == true)
            {
                _meterService.Stop();
            }

            if (_inverterService?.IsRunning == true)
            {
                _inverterService.Stop();
            }

            _device?.Close();

            AppendLog(new LogEntry
            {
                Timestamp = DateTime.Now,
                Title = "Stopped",
                Description = Configuration.Name,
                IsSuccess = true
            });

            RaiseState();
        }

        /// <summary>
        /// Discards the response; message carries the runtime message from the send.
        /// </summary>
        internal bool SendRequest(
            string hex,
            string description,
            out string message)
        {
            return SendRequestAndAwaitResponse(hex, description, out _, out message);
        }

        internal bool SendRequestAndAwaitResponse(
            string hex,
            string description,
            out string response,
            out string runtimeMessage)
        {
            lock (_serialLock)
            {
                response = string.Empty;
                runtimeMessage = string.Empty;

                // Only an active standard source sends. Rejected calls return before any counter
                // changes, so they are neither counted nor logged.
                if (Configuration.Kind != DeviceKind.StandardSource || !IsActive)
                {
                    runtimeMessage = StringDecoder.LoadString250();
                    return false;
                }

                // Waits for the response with 5000 passed as the wait limit, while the serial lock
                // is held.
                response = _device.SendAndWaitResponse(
                    hex,
                    5000,
                    out runtimeMessage);

                // Success needs both an empty runtime message and a non-blank response; an empty
                // reply with no error counts as a failure.
                bool ok = string.IsNullOrWhiteSpace(runtimeMessage) &&
                    !string.IsNullOrWhiteSpace(response);

                RequestCount++;

                if (ok)
                {
                    SuccessCount++;
                }
                else
                {
                    FailureCount++;
                }

                AppendLog(new LogEntry
                {
                    Timestamp = DateTime.Now,
                    Title = ok ? "Response" : "Failure",
                    Request = hex,
                    Response = response,
                    Description = description,
                    IsSuccess = ok,
                    IsFailure = !ok
                });
                return ok;
            }
        }

        /// <summary>
        /// A null sequence succeeds with nothing sent and null commands are skipped. It stops at
        /// the first failed send, and failedDescription then holds that send's runtime message, not
        /// the command's Description.
        /// </summary>
        internal bool SendRequestSequence(
            IEnumerable<ScriptFrame> commands,
            out string failedDescription)
        {
            failedDescription = string.Empty;

            if (commands == null)
            {
                return true;
            }

            foreach (var command in commands)
            {
                if (command == null)
                {
                    continue;
                }

                if (!SendRequest(
                    command.RequestHex,
                    command.Description,
                    out failedDescription))
                {
                    return false;
                }

                // Pauses 100 ms after every send, including the last.
                System.Threading.Thread.Sleep(100);
            }

            return true;
        }

        /// <summary>
        /// Content carries the underlying entry or register key so edits can locate it again: meter
        /// kinds list one row per response entry, the inverter kind one row per register sorted by
        /// key, and the standard source three fixed status rows.
        /// </summary>
        internal IReadOnlyList<DisplayRow> GetDisplayRows()
        {
            if (Configuration.Kind == DeviceKind.MeterSimulator ||
                Configuration.Kind == DeviceKind.BreakerSimulator)
            {
                return (_database?.Entries ?? Array.Empty<MeterResponseEntry>())
                    .Select(entry => new DisplayRow
                    {
                        Content = entry,
                        Label = entry.RequestApdu,
                        Value = entry.ResponseApdu,
                        Description = entry.Description
                    })
                    .ToList();
            }

            if (Configuration.Kind == DeviceKind.InverterSimulator)
            {
                return (_registerDatabase?.Definitions ??
                        new Dictionary<uint, RegisterDefinition>())
                    .OrderBy(pair => pair.Key)
                    .Select(pair => CreateInverterRow(pair))
                    .ToList();
            }

            return new List<DisplayRow>
            {
                new DisplayRow
                {
                    Label = "Serial source state",
                    Value = _device?.IsOpen == true ? "Open" : "Closed",
                    Description = "Connection state"
                },

                new DisplayRow
                {
                    Label = "COM port",
                    Value = StringDecoder.LoadString254(),
                    Description = "Configured serial port"
                },

                new DisplayRow
                {
                    Label = "Baud rate",
                    Value = StringDecoder.LoadString257(),
                    Description = "Configured serial setting"
                }
            };
        }

        /// <summary>
        /// Works while the simulator is running, so changed values are served immediately.
        /// </summary>
        internal bool SetRegisterValue(uint key, ushort value)
        {
            if (Configuration.Kind != DeviceKind.InverterSimulator ||
                _registerDatabase == null)
            {
                return false;
            }

            _registerDatabase.SetRegisterValue(key, value);
            RaiseState();
            return true;
        }

        internal bool IsMeterKind => Configuration.Kind == DeviceKind.MeterSimulator ||
                Configuration.Kind == DeviceKind.BreakerSimulator;

        /// <summary>
        /// False for any kind without a response database.
        /// </summary>
        internal bool IsFullFrameProtocol => _database?.IsFullFrameProtocol ?? false;

        /// <summary>
        /// The entry is appended to the CSV at LoadedTemplate and then reloaded through
        /// ApplyTemplateResult.
        /// </summary>
        internal bool AddEntry(string request, string response, string description, out string message)
        {
            message = string.Empty;

            if (!CheckSimulatorEditable(out message))
            {
                return false;
            }

            var result = _database.AddEntryAndSave(
                LoadedTemplate,
                request,
                response,
                description);

            return ApplyTemplateResult(result, out message);
        }

        internal bool UpdateEntry(
            MeterResponseEntry entry,
            string request,
            string response,
            string description,
            out string message)
        {
            message = string.Empty;

            if (!CheckSimulatorEditable(out message))
            {
                return false;
            }

            // Matched by reference against the current entries; an entry object from before the
            // last reload is not found, and -1 is passed on.
            int index = _database.Entries.ToList().FindIndex(item => object.ReferenceEquals(item, entry));

            var result = _database.UpdateEntryAndSave(
                LoadedTemplate,
                index,
                request,
                response,
                description);

            return ApplyTemplateResult(result, out message);
        }

        internal bool RemoveEntry(
            MeterResponseEntry entry,
            out string message)
        {
            message = string.Empty;

            if (!CheckSimulatorEditable(out message))
            {
                return false;
            }

            int index = _database.Entries.ToList().FindIndex(item => object.ReferenceEquals(item, entry));

            var result = _database.RemoveEntryAndSave(
                LoadedTemplate,
                index);

            return ApplyTemplateResult(result, out message);
        }

        /// <summary>
        /// Exports the current table to a new file, points the configuration at it and reloads, so
        /// LoadedTemplate becomes the exported file.
        /// </summary>
        internal bool SaveTemplate(string path, out string message)
        {
            message = string.Empty;

            if (!CheckSimulatorEditable(out message))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(path))
            {
                message = "Choose a CSV file to export this template.";
                return false;
            }

            var result = _database.SaveToCsv(path);

            if (!result.Success)
            {
                message = result.Message;
                return false;
            }

            Configuration.TemplatePath = path;

            if (!LoadTemplate(out message))
            {
                return false;
            }

            RaiseState();
            return true;
        }

        /// <summary>
        /// Checks run in order: a meter-type kind with a database, a stopped device, then a loaded
        /// template.
        /// </summary>
        private bool CheckSimulatorEditable(out string message)
        {
            message = string.Empty;

            if (!IsMeterKind || _database == null)
            {
                message = "This device does not support simulator response editing.";
                return false;
            }

            if (IsActive)
            {
                message = "Stop the device before editing simulator responses.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(LoadedTemplate))
            {
                message = "Select a simulator template before editing.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null result is treated as a failure with a generic message.
        /// </summary>
        private bool ApplyTemplateResult(
            TemplateLoadResult result,
            out string message)
        {
            message = string.Empty;

            if (result == null || !result.Success)
            {
                message = result?.Message ?? "The operation failed.";
                return false;
            }

            // Each successful edit reloads from the saved file so memory, hit counts and display stay
            // in step with the CSV.
            if (!LoadTemplate(out message))
            {
                return false;
            }

            RaiseState();
            return true;
        }

        private bool IsConfiguredTemplate(string path)
        {
            return string.Equals(
                path,
                Configuration.TemplatePath,
                StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Handlers subscribed here are detached in Dispose.
        /// </summary>
        private void InitializeServices()
        {
            _device = new ExternalDeviceManager(
                Configuration.KindDisplayName);

            if (Configuration.Kind == DeviceKind.MeterSimulator ||
                Configuration.Kind == DeviceKind.BreakerSimulator)
            {
                _database = new MeterResponseDatabase();

                _meterService = new MeterSimulatorService
                {
                    ExtractApduFunc = MeterFrameCodec.GetApdu,
                    ExtractAddressFieldFunc = MeterFrameCodec.GetAddressField,
                    BuildResponseFrameFunc = MeterFrameCodec.BuildResponse
                };
                _meterService.TransactionCompleted +=
                    OnMeterTransaction;
            }
            else if (Configuration.Kind == DeviceKind.InverterSimulator)
            {
                _registerDatabase = new InverterRegisterDatabase();
                _inverterService = new ModbusSlaveService();
                _inverterService.TransactionCompleted +=
                    OnInverterTransaction;
            }
        }

        /// <summary>
        /// Success and match are counted separately: a matched but rejected transaction raises
        /// neither SuccessCount nor FailureCount, and an unmatched one raises FailureCount.
        /// </summary>
        private void OnMeterTransaction(MeterTransaction transaction)
        {
            HitCounter.Record(transaction);
            RequestCount++;

            if (transaction.Success)
            {
                SuccessCount++;
            }

            if (!transaction.Matched)
            {
                FailureCount++;
            }

            AppendLog(new LogEntry
            {
                Timestamp = transaction.Timestamp,
                Title = transaction.Matched ?
                (transaction.Success ? "Response" : "Rejected") : "Unmatched",
                Request = transaction.RequestHex,
                Response = transaction.ResponseHex,
                Description = transaction.MatchedDescription,
                IsSuccess = transaction.Success,
                IsFailure = !transaction.Matched,
                Tag = transaction.MatchedEntry
            });
        }

        /// <summary>
        /// A successful reply for a register not found counts as both a success and a failure.
        /// </summary>
        private void OnInverterTransaction(ModbusTransaction transaction)
        {
            RequestCount++;

            if (transaction.Success)
            {
                SuccessCount++;
            }

            if (!transaction.Success || !transaction.RegisterFound)
            {
                FailureCount++;
            }

            AppendLog(new LogEntry
            {
                Timestamp = transaction.Timestamp,
                Title = transaction.Success ?
                "Response" : "Failure",
                Request = transaction.RequestHex,
                Response = transaction.ResponseHex,
                Description = transaction.Description,
                IsSuccess = transaction.Success,
                IsFailure = !transaction.Success ||
                !transaction.RegisterFound
            });
        }

        private void AppendLog(LogEntry entry)
        {
            lock (_logLock)
            {
                _logEntries.Add(entry);

                // Drops the oldest entries first; example: the 501st append removes entry 0.
                while (_logEntries.Count > 500)
                {
                    _logEntries.RemoveAt(0);
                }
            }

            // Invoked outside the lock so a slow handler does not block other appenders.
            LogAppended?.Invoke(this, entry);
        }

        private void RaiseState()
        {
            SessionChanged?.Invoke(this);
        }

        /// <summary>
        /// Checks "proprietary" before "dlms", both ignoring case, and any other text gets the
        /// default value.
        /// </summary>
        private static string NormalizeProtocol(string protocol)
        {
            string value = NormalizeText(protocol);

            if (value.IndexOf("proprietary", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return StringDecoder.LoadString266();
            }

            if (value.IndexOf("dlms", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return StringDecoder.LoadString100();
            }

            return StringDecoder.LoadString98();
        }

        /// <summary>
        /// Trims, strips trailing commas, then trims again; example: " DLMS,, " becomes "DLMS".
        /// </summary>
        private static string NormalizeText(string value)
        {
            return (value ?? string.Empty).Trim().TrimEnd(',').Trim();
        }

        private static string FormatInverterValue(
            RegisterDefinition definition,
            ushort rawValue)
        {
            if (definition == null)
            {
                return string.Empty;
            }

            // A scale of 0 or 1 shows no scaled value. Example: raw 2305 with scale 10 and unit
            // "V" gives "Name = 230.500V".
            if (Math.Abs(definition.ScaleFactor) > double.Epsilon &&
                Math.Abs(definition.ScaleFactor - 1.0) > double.Epsilon)
            {
                return definition.Name + " = " +
                    (rawValue / definition.ScaleFactor).ToString("0.000#", CultureInfo.InvariantCulture) +
                    (definition.Unit ?? string.Empty);
            }

            // An unscaled register shows its description after the name when one exists, otherwise
            // just the name.
            if (!string.IsNullOrWhiteSpace(definition.Description))
            {
                return definition.Name + ": " + definition.Description;
            }

            return definition.Name;
        }

        /// <summary>
        /// A second call returns at once.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            // Handlers are detached first, so transactions completing during shutdown are no
            // longer counted or logged; unlike Stop, no "Stopped" entry is written.
            if (_meterService != null)
            {
                _meterService.TransactionCompleted -=
                    OnMeterTransaction;
            }

            if (_inverterService != null)
            {
                _inverterService.TransactionCompleted -=
                    OnInverterTransaction;
            }

            if (_meterService?.IsRunning == true)
            {
                _meterService.Stop();
            }

            if (_inverterService?.IsRunning == true)
            {
                _inverterService.Stop();
            }

            // The port is closed before any service or the device is disposed.
            _device?.Close();
            _meterService?.Dispose();
            _inverterService?.Dispose();
            _device?.Dispose();
        }

        /// <summary>
        /// The key packs the slave address in bits 16–23 and the register in the low 16 bits;
        /// example: key 0x00010064 gives label "01/100".
        /// </summary>
        private DisplayRow CreateInverterRow(
            KeyValuePair<uint, RegisterDefinition> pair)
        {
            var row = new DisplayRow();
            // Content holds the raw key, which SetRegisterValue expects.
            row.Content = pair.Key;
            byte slave = (byte)(pair.Key >> 16);
            row.Label = slave.ToString("00") + "/" +
                ((ushort)pair.Key).ToString(CultureInfo.InvariantCulture);
            row.Value = _registerDatabase
                .GetRawValue(pair.Key)
                .ToString(CultureInfo.InvariantCulture);
            row.Description = FormatInverterValue(
                pair.Value,
                _registerDatabase.GetRawValue(pair.Key));
            return row;
        }
    }
}
