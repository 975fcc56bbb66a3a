/*
 * Keeps an in-memory Modbus register image keyed by a composite of function code and address,
 * alongside per-key definitions taken from a manufacturer template. Templates are CSV files in a
 * per-user application-data folder. Scanning first writes the two built-in templates if they are
 * absent, then parses every CSV in the folder. A caller passes the chosen template to
 * LoadTemplate, which replaces all definitions and seeds each register with its default. Reads and
 * writes then go through the store, with writes honouring read-only flags and copying values to a
 * configured mirror register. Runtime values can be saved to and restored from a separate CSV, and
 * file operations report their outcome through TemplateLoadResult.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Resources;

namespace MelsaVo.Core.Models
{
    public sealed class InverterRegisterDatabase
    {
        /// <summary>
        /// Holds the current raw 16-bit value for each composite key. Every definition gets an
        /// entry when a template loads. Keys without a definition also land here: writes to
        /// undefined addresses, mirror targets and rows from a runtime-values file.
        /// </summary>
        private readonly Dictionary<uint, ushort> _store = new Dictionary<uint, ushort>();
        /// <summary>
        /// Holds the loaded template's definitions, keyed the same way as the store. LoadTemplate
        /// replaces them wholesale, and they drive read-only checks, scaling and mirror lookup.
        /// </summary>
        private readonly Dictionary<uint, RegisterDefinition> _definitions = new Dictionary<uint, RegisterDefinition>();
        /// <summary>
        /// Starts as the same name CreateRecommendTemplate uses and is overwritten by LoadTemplate
        /// with the loaded template's Name.
        /// </summary>
        private string _manufacturer = "推荐 82798";

        public string Manufacturer => _manufacturer;
        public IReadOnlyDictionary<uint, RegisterDefinition> Definitions => _definitions;

        /// <summary>
        /// Looks up the exact key with no fallback to another function code. A value written under
        /// an undefined key is therefore visible only to reads with that same function code, and
        /// missing keys read as 0 rather than failing.
        /// </summary>
        public ushort ReadRegister(byte funcCode, ushort address)
        {
            uint key = RegisterDefinition.MakeKey(funcCode, address);
            if (!_store.ContainsKey(key)) return 0;
            return _store[key];
        }

        /// <summary>
        /// Builds count values starting at startAddress. Each address is cast back to ushort, so a
        /// range running past 65535 wraps: start 65535 with count 2 reads 65535, then 0. A count of
        /// 0 returns an empty array.
        /// </summary>
        public ushort[] ReadRegisters(byte funcCode, ushort startAddress, ushort count)
        {
            var result = new ushort[count];
            for (int i = 0; i < count; i++)
                result[i] = ReadRegister(funcCode, (ushort)(startAddress + i));
            return result;
        }

        /// <summary>
        /// Resolves the key a write should use. It takes the exact function code if a definition
        /// exists for it, otherwise the holding-register definition at that address, then the
        /// input-register one, and finally the unmodified key. A write that arrives with a
        /// different function code thus lands on the register the template actually defines at that
        /// address.
        /// </summary>
        private uint LocateKey(byte funcCode, ushort address)
        {
            uint key = RegisterDefinition.MakeKey(funcCode, address);
            if (_definitions.ContainsKey(key)) return key;
            uint asHolding = RegisterDefinition.MakeKey((byte)ModbusFunctionCode.ReadHoldingRegisters, address);
            if (_definitions.ContainsKey(asHolding)) return asHolding;
            uint asInput = RegisterDefinition.MakeKey((byte)ModbusFunctionCode.ReadInputRegisters, address);
            if (_definitions.ContainsKey(asInput)) return asInput;
            return key;
        }

        /// <summary>
        /// Writes to a read-only definition are dropped silently and leave LastWrittenKey
        /// unchanged. Otherwise the value is stored under the key LocateKey chose, copied to any
        /// mirror, and recorded as the last written key.
        /// </summary>
        public void WriteRegister(byte funcCode, ushort address, ushort value)
        {
            uint key = LocateKey(funcCode, address);
            if (_definitions.ContainsKey(key) && _definitions[key].ReadOnly)
                return;
            _store[key] = value;
            ApplyMirror(key, value);
            LastWrittenKey = key;
        }

        /// <summary>
        /// Stays null until the first accepted WriteRegister; SetRegisterValue and file loads never
        /// change it.
        /// </summary>
        public uint? LastWrittenKey { get; private set; }

        /// <summary>
        /// Sends each value through WriteRegister in turn, so read-only entries in the block are
        /// skipped one by one while the rest are written. Addresses wrap past 65535 as in
        /// ReadRegisters, and a null array writes nothing.
        /// </summary>
        public void WriteRegisters(byte funcCode, ushort startAddress, ushort[] values)
        {
            if (values == null) return;
            for (int i = 0; i < values.Length; i++)
                WriteRegister(funcCode, (ushort)(startAddress + i), values[i]);
        }

        /// <summary>
        /// Copies a value to the register named in the definition's Mirror text. The target is
        /// written straight into the store, so its own read-only flag is not checked and its own
        /// mirror is not followed; mirroring is one level deep. An unparsable Mirror is ignored.
        /// </summary>
        void ApplyMirror(uint key, ushort value)
        {
            RegisterDefinition definition;
            if (!_definitions.TryGetValue(key, out definition)) return;
            if (string.IsNullOrWhiteSpace(definition.Mirror)) return;

            byte mirrorFunc;
            ushort mirrorAddress;
            if (TryParseMirror(definition.Mirror, out mirrorFunc, out mirrorAddress))
            {
                uint mirrorKey = RegisterDefinition.MakeKey(mirrorFunc, mirrorAddress);
                _store[mirrorKey] = value;
            }
        }

        /// <summary>
        /// Accepts text of the form function:address, with the function code in hex and the address
        /// in decimal. For example, "03:3051" gives function 0x03, address 3051, and "10:5" gives
        /// function 0x10 (16). Text with no colon is a bare decimal address taken as an input
        /// register.
        /// </summary>
        static bool TryParseMirror(string mirror, out byte funcCode, out ushort address)
        {
            funcCode = 0;
            address = 0;
            if (string.IsNullOrWhiteSpace(mirror)) return false;

            var text = mirror.Trim();
            int colon = text.IndexOf(':');
            // When colon is 0 the text starts with ':', so there is no function part. The whole
            // string then goes to the bare-address parse below and fails.
            if (colon > 0)
            {
                if (!byte.TryParse(text.Substring(0, colon).Trim(),
                    NumberStyles.HexNumber, CultureInfo.InvariantCulture, out funcCode))
                    return false;
                return ushort.TryParse(text.Substring(colon + 1).Trim(), out address);
            }
            funcCode = (byte)ModbusFunctionCode.ReadInputRegisters;
            return ushort.TryParse(text, out address);
        }

        /// <summary>
        /// Stores directly under the given composite key, with no LocateKey resolution and no
        /// read-only check, then applies the mirror. LastWrittenKey is not touched.
        /// </summary>
        public void SetRegisterValue(uint compositeKey, ushort rawValue)
        {
            _store[compositeKey] = rawValue;
            ApplyMirror(compositeKey, rawValue);
        }

        /// <summary>
        /// Divides the raw value by the definition's ScaleFactor: raw 125 with scale 10 gives 12.5,
        /// and raw 5000 with scale 100 gives 50. A zero scale, or a key without a definition,
        /// returns the raw number, and a missing store entry counts as 0.
        /// </summary>
        public double GetScaledValue(uint compositeKey)
        {
            ushort raw = _store.ContainsKey(compositeKey) ? _store[compositeKey] : (ushort)0;
            if (_definitions.ContainsKey(compositeKey))
            {
                double scale = _definitions[compositeKey].ScaleFactor;
                if (scale == 0) return raw;
                return raw / scale;
            }
            return raw;
        }

        /// <summary>
        /// Uses the same lookup as ReadRegister but takes a composite key directly; returns 0 when
        /// the key is absent.
        /// </summary>
        public ushort GetRawValue(uint compositeKey)
        {
            if (!_store.ContainsKey(compositeKey)) return 0;
            return _store[compositeKey];
        }

        /// <summary>
        /// A null template leaves the current state untouched. Otherwise both dictionaries are
        /// cleared first, so values from an earlier template or runtime load do not survive. If two
        /// definitions share a composite key, the later one wins.
        /// </summary>
        public void LoadTemplate(InverterManufacturerTemplate template)
        {
            if (template == null) return;
            _manufacturer = template.Name;
            _definitions.Clear();
            _store.Clear();
            foreach (var reg in template.Registers)
            {
                uint key = reg.CompositeKey;
                _definitions[key] = reg;
                _store[key] = reg.DefaultValue;
            }
        }

        /// <summary>
        /// Restores every defined register to its template default. Store entries with no
        /// definition keep their current values, and mirrors are not re-applied.
        /// </summary>
        public void ResetToDefaults()
        {
            foreach (var kvp in _definitions)
                _store[kvp.Key] = kvp.Value.DefaultValue;
        }

        /// <summary>
        /// Writes one row per store entry, sorted by composite key so rows come grouped by function
        /// code, then address. The function code goes out as two hex digits and the address and
        /// value in decimal, e.g. 03,3051,10000, which is the form LoadRuntimeValues parses. Errors
        /// while building the text become an IoError result.
        /// </summary>
        public TemplateLoadResult SaveRuntimeValues(string path)
        {
            try
            {
                var sb = new StringBuilder();
                sb.AppendLine("Func,Address,Value");
                foreach (var kvp in _store.OrderBy(kvp => kvp.Key))
                {
                    // Splits the composite key with the function code in the bits above 16 and the
                    // address in the low 16 bits.
                    byte funcCode = (byte)(kvp.Key >> 16);
                    ushort address = (ushort)(kvp.Key & 0xFFFF);
                    sb.AppendLine(funcCode.ToString("X2") + "," + address + "," + kvp.Value);
                }
                return TemplateFileAccess.WriteAllTextAtomic(path, sb.ToString(), new UTF8Encoding(true));
            }
            catch (Exception ex)
            {
                return TemplateLoadResult.Fail(TemplateFileStatus.IoError, path, "Failed to save runtime values.", ex);
            }
        }

        /// <summary>
        /// A failed read is returned unchanged. The first line is treated as the header and skipped
        /// whatever it contains. Rows with fewer than three fields, or with any unparsable field,
        /// are skipped without error, and a duplicate key keeps the last row.
        /// </summary>
        public TemplateLoadResult LoadRuntimeValues(string path)
        {
            var readResult = TemplateFileAccess.TryReadAllLines(path, out string[] lines);
            if (!readResult.Success) return readResult;

            var temp = new Dictionary<uint, ushort>();
            bool first = true;
            foreach (var line in lines)
            {
                if (first) { first = false; continue; }
                if (string.IsNullOrWhiteSpace(line)) continue;
                var parts = line.Split(',');
                if (parts.Length >= 3
                    && byte.TryParse(parts[0].Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out byte funcCode)
                    && ushort.TryParse(parts[1].Trim(), out ushort address)
                    && ushort.TryParse(parts[2].Trim(), out ushort value))
                {
                    temp[RegisterDefinition.MakeKey(funcCode, address)] = value;
                }
            }
            // Merges rows into the store only after the whole file is parsed. Keys absent from the
            // file keep their values. The merge bypasses LocateKey, read-only flags and mirrors,
            // so it restores exactly what was saved.
            foreach (var kvp in temp)
                _store[kvp.Key] = kvp.Value;
            return TemplateLoadResult.Ok(path);
        }

        /// <summary>
        /// Returns null whenever TryLoadTemplateFromCsv fails; the failure detail is dropped.
        /// </summary>
        public static InverterManufacturerTemplate LoadTemplateFromCsv(string csvPath)
        {
            TryLoadTemplateFromCsv(csvPath, out InverterManufacturerTemplate template);
            return template;
        }

        /// <summary>
        /// The template name defaults to the file name without extension, and the slave address
        /// defaults to 1. A non-empty name line overrides the name. Any file yielding no registers
        /// fails as InvalidFormat, as does any exception while parsing, and template stays null in
        /// both cases.
        /// </summary>
        public static TemplateLoadResult TryLoadTemplateFromCsv(string csvPath, out InverterManufacturerTemplate template)
        {
            template = null;
            var readResult = TemplateFileAccess.TryReadAllLines(csvPath, out string[] lines);
            if (!readResult.Success) return readResult;

            try
            {
                var parsed = new InverterManufacturerTemplate();
                parsed.Name = Path.GetFileNameWithoutExtension(csvPath);
                parsed.FilePath = csvPath;
                parsed.DefaultSlaveAddress = 1;
                foreach (var line in lines)
                {
                    var trimmed = line.Trim();
                    if (string.IsNullOrWhiteSpace(trimmed)) continue;
                    if (trimmed.StartsWith("莫迪康功能码：", StringComparison.OrdinalIgnoreCase))
                    {
                        // Only a decimal value from 1 to 255 replaces the address: 0 fails the
                        // positive check and 300 fails the byte parse, leaving the previous value
                        // in place.
                        if (byte.TryParse(trimmed.Substring("莫迪康功能码：".Length).Trim(), out byte slaveAddress) && slaveAddress > 0)
                            parsed.DefaultSlaveAddress = slaveAddress;
                        continue;
                    }
                    if (trimmed.StartsWith("温控器：", StringComparison.OrdinalIgnoreCase))
                    {
                        var name = trimmed.Substring("温控器：".Length).Trim();
                        if (!string.IsNullOrWhiteSpace(name))
                            parsed.Name = name;
                        continue;
                    }
                    // Column-title rows are skipped by their prefix; any other row that is not a
                    // register is dropped by ParseLine.
                    if (trimmed.StartsWith("功能码")) continue;

                    var register = ParseLine(trimmed);
                    if (register != null) parsed.Registers.Add(register);
                }
                // Also covers files where ParseLine rejected every data row.
                if (parsed.Registers.Count == 0)
                    return TemplateLoadResult.Fail(TemplateFileStatus.InvalidFormat, csvPath, "The CSV file does not contain any register definitions.");

                template = parsed;
                return TemplateLoadResult.Ok(csvPath);
            }
            catch (Exception ex)
            {
                return TemplateLoadResult.Fail(TemplateFileStatus.InvalidFormat, csvPath, "The CSV file could not be parsed.", ex);
            }
        }

        /// <summary>
        /// A null template fails before any file is touched. The text from BuildCsvContent is
        /// written as UTF-8 with a byte-order mark.
        /// </summary>
        public static TemplateLoadResult SaveTemplateToCsv(string csvPath, InverterManufacturerTemplate template)
        {
            if (template == null)
                return TemplateLoadResult.Fail(TemplateFileStatus.InvalidFormat, csvPath, "No manufacturer template was supplied.");
            return TemplateFileAccess.WriteAllTextAtomic(csvPath, BuildCsvContent(template), new UTF8Encoding(true));
        }

        /// <summary>
        /// Columns are address (decimal), function code (hex), name, unit, scale and default value,
        /// then an optional read-only flag, description and mirror. Fewer than six fields, or a
        /// non-numeric address, rejects the row; this is how stray non-register rows are dropped.
        /// </summary>
        private static RegisterDefinition ParseLine(string line)
        {
            var parts = SplitCsvLine(line);
            if (parts.Count < 6) return null;

            if (!ushort.TryParse(parts[0].Trim(), out ushort regAddr)) return null;

            // An unparsable function code and "00" both come out as 0, which is then replaced by
            // the input-register code.
            byte.TryParse(parts[1].Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out byte regFunc);
            if (regFunc == 0) regFunc = (byte)ModbusFunctionCode.ReadInputRegisters;

            string name = parts.Count > 2 ? UnescapeCsv(parts[2]) : "";
            string unit = parts.Count > 3 ? UnescapeCsv(parts[3]) : "";
            // An unparsable or zero scale becomes 1. The invariant culture lets a scale written by
            // BuildCsvContent, such as 0.1, read back the same on any machine.
            double.TryParse(parts.Count > 4 ? parts[4].Trim() : "1", NumberStyles.Any, CultureInfo.InvariantCulture, out double scale);
            if (scale == 0) scale = 1;

            // An unparsable default value becomes 0.
            ushort.TryParse(parts.Count > 5 ? parts[5].Trim() : "0", out ushort defaultValue);
            // A register is read-only only for "1" or "true" in any case; a missing column or any
            // other text means writable.
            bool readOnly = parts.Count > 6 && (parts[6].Trim() == "1" || parts[6].Trim().Equals("true", StringComparison.OrdinalIgnoreCase));
            string desc = parts.Count > 7 ? UnescapeCsv(parts[7]) : "";
            string mirror = parts.Count > 8 ? UnescapeCsv(parts[8]).Trim() : "";

            var reg = new RegisterDefinition();
            reg.FuncCode = regFunc; reg.Address = regAddr; reg.Name = name; reg.Unit = unit;
            reg.ScaleFactor = scale; reg.DefaultValue = defaultValue; reg.ReadOnly = readOnly;
            reg.Description = desc; reg.Mirror = mirror;
            return reg;
        }

        /// <summary>
        /// Splits on commas outside double quotes. Inside quotes, a doubled quote yields one quote
        /// character, and the enclosing quotes are dropped. For example, a,"b,""c""",d gives a,
        /// then b,"c", then d. Fields are not trimmed here.
        /// </summary>
        internal static List<string> SplitCsvLine(string line)
        {
            var result = new List<string>();
            bool inQuote = false;
            var current = new StringBuilder();
            for (int i = 0; i < line.Length; i++)
            {
                char ch = line[i];
                if (inQuote)
                {
                    if (ch == '\"')
                    {
                        // Looking at the next character tells an escaped quote apart from the
                        // closing quote.
                        if (i + 1 < line.Length && line[i + 1] == '\"') { current.Append('\"'); i++; }
                        else inQuote = false;
                    }
                    else current.Append(ch);
                }
                else
                {
                    if (ch == '\"') inQuote = true;
                    else if (ch == ',') { result.Add(current.ToString()); current.Clear(); }
                    else current.Append(ch);
                }
            }
            // The last field is always added, so an empty line gives one empty field and a
            // trailing comma gives a final empty field.
            result.Add(current.ToString());
            return result;
        }

        /// <summary>
        /// Quotes a value containing a comma, double quote or newline and doubles its inner quotes,
        /// so 1=9600, 2=19200 goes out wrapped in quotes. Other values pass through unchanged, and
        /// null becomes empty.
        /// </summary>
        internal static string EscapeCsv(string value)
        {
            if (string.IsNullOrEmpty(value)) return "";
            if (value.Contains(",") || value.Contains("\"") || value.Contains("\n"))
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            return value;
        }

        /// <summary>
        /// Trims the field and, if it is still wrapped in double quotes, strips them and collapses
        /// doubled quotes. A field written as """x""" leaves SplitCsvLine as "x" and loses those
        /// quotes here, ending as x.
        /// </summary>
        private static string UnescapeCsv(string value)
        {
            if (string.IsNullOrEmpty(value)) return "";
            string trimmed = value.Trim();
            // Requiring a length of at least 2 stops a lone quote character from counting as both
            // the opening and the closing quote.
            if (trimmed.StartsWith("\"") && trimmed.EndsWith("\"") && trimmed.Length >= 2)
                trimmed = trimmed.Substring(1, trimmed.Length - 2).Replace("\"\"", "\"");
            return trimmed;
        }

        /// <summary>
        /// Points to a fixed two-level subfolder of the per-user roaming application-data folder.
        /// The path is only built here; TryScanTemplates creates the folder.
        /// </summary>
        public static string GetTemplatesDirectory()
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            return Path.Combine(appData, "MelsaVo", "Templates");
        }

        public static List<InverterManufacturerTemplate> ScanTemplates()
        {
            TryScanTemplates(out List<InverterManufacturerTemplate> templates);
            return templates;
        }

        /// <summary>
        /// Runs in a fixed order: create the folder, write any missing built-in templates, list the
        /// *.csv files sorted by path, then load each one. The returned list is never null and
        /// holds every template that parsed, even when the result reports a failure.
        /// </summary>
        public static TemplateLoadResult TryScanTemplates(out List<InverterManufacturerTemplate> templates)
        {
            templates = new List<InverterManufacturerTemplate>();
            string dir = GetTemplatesDirectory();

            try
            {
                Directory.CreateDirectory(dir);
            }
            catch (UnauthorizedAccessException ex)
            {
                return TemplateLoadResult.Fail(TemplateFileStatus.AccessDenied, dir, "Access was denied while opening the manufacturer template directory.", ex);
            }
            catch (Exception ex)
            {
                return TemplateLoadResult.Fail(TemplateFileStatus.IoError, dir, "The manufacturer template directory could not be opened.", ex);
            }

            // A failure to create a built-in template stops the scan before any file is read.
            var ensureDefaults = EnsureDefaultTemplateFiles(dir);
            if (!ensureDefaults.Success) return ensureDefaults;

            TemplateLoadResult scanFailure = null;
            string[] csvFiles;
            try
            {
                // Sorting keeps the order of the returned templates the same from one scan to the
                // next.
                csvFiles = Directory.GetFiles(dir, "*.csv").OrderBy(f => f).ToArray();
            }
            catch (UnauthorizedAccessException ex)
            {
                return TemplateLoadResult.Fail(TemplateFileStatus.AccessDenied, dir, "Access was denied while scanning manufacturer template files.", ex);
            }
            catch (Exception ex)
            {
                return TemplateLoadResult.Fail(TemplateFileStatus.IoError, dir, "Manufacturer template files could not be enumerated.", ex);
            }

            foreach (var csvFile in csvFiles)
            {
                var loadResult = TryLoadTemplateFromCsv(csvFile, out InverterManufacturerTemplate template);
                if (loadResult.Success)
                {
                    templates.Add(template);
                }
                else if (loadResult.Status == TemplateFileStatus.Busy || loadResult.Status == TemplateFileStatus.AccessDenied || loadResult.Status == TemplateFileStatus.IoError)
                {
                    // Files with invalid content are skipped quietly. The first busy,
                    // access-denied or I/O failure is kept and returned after the loop, ahead of
                    // the no-templates check.
                    scanFailure = scanFailure ?? loadResult;
                }
            }

            if (scanFailure != null)
                return scanFailure;

            if (templates.Count == 0)
                return TemplateLoadResult.Fail(TemplateFileStatus.InvalidFormat, dir, "No valid manufacturer templates were found.");

            return TemplateLoadResult.Ok(dir);
        }

        /// <summary>
        /// A null name becomes "default", and every invalid file-name character becomes '_', so
        /// "A/B" becomes "A_B". The file sits beside the Templates folder rather than inside it, so
        /// the *.csv scan never treats saved runtime values as a template.
        /// </summary>
        public static string GetRuntimeValuesPath(string manufacturerName)
        {
            string safeName = manufacturerName ?? "default";
            foreach (char c in Path.GetInvalidFileNameChars())
                safeName = safeName.Replace(c, '_');
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "MelsaVo", "_runtime_" + safeName + ".csv");
        }

        /// <summary>
        /// Creates each built-in file only when it is absent, so edits made to those files survive
        /// later scans. The first write failure is returned, and the second file is then not
        /// attempted.
        /// </summary>
        private static TemplateLoadResult EnsureDefaultTemplateFiles(string dir)
        {
            Directory.CreateDirectory(dir);
            string stdPath = Path.Combine(dir, "SELROLIX_AXIOM.csv");
            if (!File.Exists(stdPath))
            {
                string content = BuildCsvContent(CreateDefaultTemplate());
                var writeResult = TemplateFileAccess.TryCreateTextFile(stdPath, content, new UTF8Encoding(true));
                if (!writeResult.Success)
                    return writeResult;
            }

            string recommendPath = Path.Combine(dir, "_82798sportRecommend.csv");
            if (!File.Exists(recommendPath))
            {
                string content = BuildCsvContent(CreateRecommendTemplate());
                var writeResult = TemplateFileAccess.TryCreateTextFile(recommendPath, content, new UTF8Encoding(true));
                if (!writeResult.Success)
                    return writeResult;
            }

            return TemplateLoadResult.Ok(dir);
        }

        /// <summary>
        /// Emits the name line and slave-address line that TryLoadTemplateFromCsv recognises, then
        /// a column-title row it skips, then one row per register sorted by function code and
        /// address. Columns run address, two-digit hex function code, escaped text fields,
        /// invariant-culture scale, default, and 1 or 0 for read-only, so each row parses back
        /// through ParseLine. A FuncCode of 0 is written as 00 and reads back as an input register.
        /// </summary>
        private static string BuildCsvContent(InverterManufacturerTemplate template)
        {
            var sb = new StringBuilder();
            sb.AppendLine("温控器：" + template.Name);
            sb.AppendLine("莫迪康功能码：" + template.DefaultSlaveAddress);
            sb.AppendLine("功能码,地址,名称,单位,缩放,默认值,是否只读,说明,镜像");
            foreach (var reg in template.Registers.OrderBy(r => r.FuncCode).ThenBy(r => r.Address))
            {
                sb.AppendLine(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8}",
                    reg.Address, reg.FuncCode.ToString("X2"),
                    EscapeCsv(reg.Name), EscapeCsv(reg.Unit ?? ""),
                    reg.ScaleFactor.ToString(CultureInfo.InvariantCulture),
                    reg.DefaultValue, reg.ReadOnly ? "1" : "0",
                    EscapeCsv(reg.Description ?? ""), EscapeCsv(reg.Mirror ?? "")));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Supplies the built-in template written to disk when its file is missing. Entries that do
        /// not set FuncCode keep RegisterDefinition's default for it, while four set 0x03
        /// explicitly. These values reach the store only after the file is scanned and the template
        /// is passed to LoadTemplate.
        /// </summary>
        private static InverterManufacturerTemplate CreateDefaultTemplate()
        {
            return new InverterManufacturerTemplate
            {
                Name = "SELROLIX_AXIOM", DefaultSlaveAddress = 1,
                Registers = new List<RegisterDefinition>
                {
                    new RegisterDefinition { Address = 2999, Name = "设备类型", Unit = "", ScaleFactor = 1, DefaultValue = 0x0043, ReadOnly = true, Description = "固定值0x0043" },
                    new RegisterDefinition { Address = 3000, Name = "软件版本号", Unit = "", ScaleFactor = 1, DefaultValue = 0x0207, ReadOnly = true, Description = "当前运行版本" },
                    new RegisterDefinition { Address = 3002, Name = "设备地址", Unit = "", ScaleFactor = 1, DefaultValue = 0x0001, ReadOnly = true, Description = "Modbus从站地址" },
                    new RegisterDefinition { Address = 3003, Name = "通信波特率", Unit = "", ScaleFactor = 1, DefaultValue = 0x0001, ReadOnly = true, Description = "1=9600, 2=19200" },
                    new RegisterDefinition { Address = 3004, Name = "开机温度(整数)", Unit = "°C", ScaleFactor = 1, DefaultValue = 0, Description = "低于此温度允许关机" },
                    new RegisterDefinition { Address = 3005, Name = "关机温度(整数)", Unit = "°C", ScaleFactor = 1, DefaultValue = 5000, Description = "高于此温度强制关机" },
                    new RegisterDefinition { Address = 3006, Name = "开机温度(小数)", Unit = "°C", ScaleFactor = 1, DefaultValue = 0, Description = "精度0.01°C" },
                    new RegisterDefinition { Address = 3007, Name = "关机温度(小数)", Unit = "°C", ScaleFactor = 1, DefaultValue = 5200, Description = "精度0.01°C" },
                    new RegisterDefinition { Address = 3008, Name = "辅助加热1温度(整数)", Unit = "°C", ScaleFactor = 1, DefaultValue = 0, Description = "触发辅热1的环境温度" },
                    new RegisterDefinition { Address = 3009, Name = "辅助加热1温度(小数)", Unit = "°C", ScaleFactor = 1, DefaultValue = 12560, Description = StringTable.EncodedString189() },
                    new RegisterDefinition { Address = 3014, Name = "湿度补偿系数", Unit = "°C", ScaleFactor = 10, DefaultValue = 125, Description = StringTable.EncodedString191() },
                    new RegisterDefinition { Address = 3015, Name = "室外温差补偿系数", Unit = "°C", ScaleFactor = 10, DefaultValue = 230, Description = StringTable.EncodedString193() },
                    new RegisterDefinition { Address = 3021, Name = "恢复停机温差", Unit = "°C", ScaleFactor = 10, DefaultValue = 3800, Description = StringTable.EncodedString196() },
                    new RegisterDefinition { Address = 3022, Name = "开启辅热温差", Unit = "°C", ScaleFactor = 10, DefaultValue = 68, Description = StringTable.EncodedString199() },
                    new RegisterDefinition { Address = 3023, Name = "恢复停热温差", Unit = "°C", ScaleFactor = 10, DefaultValue = 3750, Description = StringTable.EncodedString201() },
                    new RegisterDefinition { Address = 3024, Name = "开启辅热2温差", Unit = "°C", ScaleFactor = 10, DefaultValue = 72, Description = StringTable.EncodedString203() },
                    new RegisterDefinition { Address = 3031, Name = "高温报警值", Unit = "°C", ScaleFactor = 10, DefaultValue = 6800, Description = StringTable.EncodedString205() },
                    new RegisterDefinition { Address = 3033, Name = "报警温差1", Unit = "°C", ScaleFactor = 10, DefaultValue = 2200, Description = StringTable.EncodedString207() },
                    new RegisterDefinition { Address = 3034, Name = "报警温差2", Unit = "°C", ScaleFactor = 10, DefaultValue = 2200, Description = StringTable.EncodedString209() },
                    new RegisterDefinition { Address = 3035, Name = "报警温差3", Unit = "°C", ScaleFactor = 10, DefaultValue = 2200, Description = StringTable.EncodedString211() },
                    new RegisterDefinition { Address = 3036, Name = "开启切换辅热温差1", Unit = "°C", ScaleFactor = 10, DefaultValue = 76, Description = StringTable.EncodedString213() },
                    new RegisterDefinition { Address = 3037, Name = "开启切换辅热温差2", Unit = "°C", ScaleFactor = 10, DefaultValue = 76, Description = StringTable.EncodedString215() },
                    new RegisterDefinition { Address = 3038, Name = "开启辅热温差3", Unit = "°C", ScaleFactor = 10, DefaultValue = 76, Description = StringTable.EncodedString217() },
                    new RegisterDefinition { Address = 3041, Name = "最大频率", Unit = "V", ScaleFactor = 10, DefaultValue = 350, Description = StringTable.EncodedString220() },
                    new RegisterDefinition { Address = 3042, Name = "降频温度(整数)", Unit = "°C", ScaleFactor = 100, DefaultValue = 5000, Description = StringTable.EncodedString223() },
                    new RegisterDefinition { Address = 3043, Name = "降频速度", Unit = "", ScaleFactor = 1, DefaultValue = 3, ReadOnly = true, Description = StringTable.EncodedString225() },
                    new RegisterDefinition { Address = 3049, Name = "室外迁移温度(小数)", Unit = "°C", ScaleFactor = 100, DefaultValue = 10000, Description = StringTable.EncodedString228() },
                    new RegisterDefinition { Address = 3050, Name = "迁移递减系数", Unit = "", ScaleFactor = 1000, DefaultValue = 1000, Description = StringTable.EncodedString230() },
                    new RegisterDefinition { Address = 3053, Name = "风机速度", Unit = "", ScaleFactor = 1, DefaultValue = 6, ReadOnly = true, Description = StringTable.EncodedString232() },
                    new RegisterDefinition { Address = 3091, Name = "时间调整", Unit = "S", ScaleFactor = 1, DefaultValue = 2000, Description = StringTable.EncodedString235() },
                    new RegisterDefinition { FuncCode = 0x03, Address = 3051, Name = "高温预报值", Unit = "°C", ScaleFactor = 100, DefaultValue = 10000, Description = StringTable.EncodedString237() },
                    new RegisterDefinition { FuncCode = 0x03, Address = 3052, Name = "高温预报温差", Unit = "", ScaleFactor = 1000, DefaultValue = 1000, Description = StringTable.EncodedString239() },
                    new RegisterDefinition { FuncCode = 0x03, Address = 3069, Name = "最小风速", Unit = "", ScaleFactor = 1, DefaultValue = 170, Description = StringTable.EncodedString241() },
                    new RegisterDefinition { FuncCode = 0x03, Address = 3070, Name = "最大风速", Unit = "", ScaleFactor = 1, DefaultValue = 85, Description = StringTable.EncodedString243() }
                }
            };
        }

        /// <summary>
        /// Supplies the second built-in template: six writable registers with no description or
        /// mirror, saved by EnsureDefaultTemplateFiles under its own file name.
        /// </summary>
        private static InverterManufacturerTemplate CreateRecommendTemplate()
        {
            return new InverterManufacturerTemplate
            {
                Name = "推荐 82798", DefaultSlaveAddress = 1,
                Registers = new List<RegisterDefinition>
                {
                    new RegisterDefinition { Address = 0x0000, Name = "运行频率上限", Unit = "°C", ScaleFactor = 10, DefaultValue = 2200 },
                    new RegisterDefinition { Address = 0x0001, Name = "频率变化周期", Unit = "°C", ScaleFactor = 10, DefaultValue = 15 },
                    new RegisterDefinition { Address = 0x0002, Name = "光伏优先", Unit = "°C", ScaleFactor = 1, DefaultValue = 5000 },
                    new RegisterDefinition { Address = 0x0003, Name = "本机优先", Unit = "°C", ScaleFactor = 100, DefaultValue = 5000 },
                    new RegisterDefinition { Address = 0x0004, Name = "迁移递减系数", Unit = "", ScaleFactor = 1000, DefaultValue = 1000 },
                    new RegisterDefinition { Address = 0x000A, Name = "室内最高温度", Unit = "°C", ScaleFactor = 1, DefaultValue = 10000 }
                }
            };
        }

        /// <summary>
        /// Same as ScanTemplates: any failure status is discarded and only the templates that
        /// parsed are returned.
        /// </summary>
        public static List<InverterManufacturerTemplate> GetAvailableTemplates()
        {
            return ScanTemplates();
        }

        /// <summary>
        /// Both wrappers discard the TemplateLoadResult, so their callers get no signal when a save
        /// or load fails.
        /// </summary>
        public void SaveToFile(string path) { SaveRuntimeValues(path); }
        public void LoadFromFile(string path) { LoadRuntimeValues(path); }
    }

    /// <summary>
    /// Immutable outcome of a template or runtime-values file operation, created only through Ok
    /// and Fail.
    /// </summary>
    public sealed class TemplateLoadResult
    {
        /// <summary>
        /// Null path and message become empty strings, so callers can show them without null
        /// checks; the exception may stay null.
        /// </summary>
        private TemplateLoadResult(TemplateFileStatus status, string path, string message, Exception exception)
        {
            Status = status;
            Path = path ?? string.Empty;
            Message = message ?? string.Empty;
            Exception = exception;
        }

        public TemplateFileStatus Status { get; }
        public string Path { get; }
        public string Message { get; }
        public Exception Exception { get; }
        /// <summary>
        /// Derived from Status alone; Message and Exception play no part.
        /// </summary>
        public bool Success => Status == TemplateFileStatus.Success;

        public static TemplateLoadResult Ok(string path, string message = "")
        {
            return new TemplateLoadResult(TemplateFileStatus.Success, path, message, null);
        }

        public static TemplateLoadResult Fail(TemplateFileStatus status, string path, string message, Exception exception = null)
        {
            return new TemplateLoadResult(status, path, message, exception);
        }
    }
}
