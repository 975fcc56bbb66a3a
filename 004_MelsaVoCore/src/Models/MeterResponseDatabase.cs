using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MelsaVo.Core.Utilities;
using Resources;

namespace MelsaVo.Core.Models
{
    /// <summary>
    /// The stored request/response pairs of a simulated meter, kept in a template CSV: a
    /// "Protocol,name" line, an "Address,device address" line, the title line
    /// "Request,Response,Description", then one row per entry.
    /// </summary>
    public sealed class MeterResponseDatabase
    {
        private const string ProtocolPrefix = "Protocol,";
        private const string AddressPrefix = "Address,";
        private const string TitleLine = "Request,Response,Description";
        /// <summary>
        /// The list is replaced as a whole and never changed in place. Edits work on a copy and
        /// swap it in only after a successful save, so a failed write leaves memory matching the
        /// file.
        /// </summary>
        private List<MeterResponseEntry> _entries = new List<MeterResponseEntry>();

        public string Protocol { get; private set; } = string.Empty;
        public string DeviceAddress { get; private set; } = string.Empty;
        public IReadOnlyList<MeterResponseEntry> Entries => _entries;

        /// <summary>
        /// Only DL/T 698 templates hold APDUs; proprietary and DLMS templates hold whole frames,
        /// since no framing for them exists here.
        /// </summary>
        public bool IsFullFrameProtocol =>
            (Protocol ?? string.Empty).IndexOf("proprietary", StringComparison.OrdinalIgnoreCase) >= 0 ||
            (Protocol ?? string.Empty).IndexOf("dlms", StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>
        /// Lines that are neither metadata, the title nor an entry row are skipped, so a file with
        /// no entries still loads.
        /// </summary>
        public TemplateLoadResult LoadFromCsv(string path)
        {
            // On a read failure, Protocol, DeviceAddress and the entries keep their old values.
            var readResult = TemplateFileAccess.TryReadAllLines(path, out string[] lines);
            if (!readResult.Success) return readResult;

            string protocol = string.Empty;
            string address = string.Empty;
            var entries = new List<MeterResponseEntry>();
            foreach (var line in lines)
            {
                var trimmed = line.Trim();
                // Prefixes match in any case after trimming. A later Protocol or Address line
                // overrides an earlier one.
                if (trimmed.StartsWith(ProtocolPrefix, StringComparison.OrdinalIgnoreCase))
                    protocol = trimmed.Substring(ProtocolPrefix.Length).Trim();
                else if (trimmed.StartsWith(AddressPrefix, StringComparison.OrdinalIgnoreCase))
                    address = trimmed.Substring(AddressPrefix.Length).Trim();
                else if (!trimmed.Equals(TitleLine, StringComparison.OrdinalIgnoreCase))
                {
                    var parts = InverterRegisterDatabase.SplitCsvLine(trimmed);
                    // Rows with fewer than two fields, or a blank request, are dropped.
                    if (parts.Count >= 2 && !string.IsNullOrWhiteSpace(parts[0]))
                    {
                        entries.Add(new MeterResponseEntry
                        {
                            RequestApdu = parts[0].Trim(),
                            ResponseApdu = parts[1].Trim(),
                            Description = parts.Count > 2 ? parts[2].Trim() : string.Empty
                        });
                    }
                }
            }

            // Assigned only after the whole file is read, so a load never leaves half-updated
            // state.
            Protocol = protocol;
            DeviceAddress = address;
            _entries = entries;
            return TemplateLoadResult.Ok(path);
        }

        public TemplateLoadResult SaveToCsv(string path)
        {
            return Save(path, _entries);
        }

        /// <summary>
        /// The first entry whose request equals the APDU in every byte but index 2, the PIID,
        /// which changes with each request.
        /// </summary>
        public MeterResponseEntry FindResponse(byte[] apdu)
        {
            if (apdu == null) return null;
            return _entries.FirstOrDefault(entry =>
            {
                byte[] request = HexConverter.HexStringToByteArray(entry.RequestApdu);
                // An APDU of a different length never matches. Below three bytes, every byte is
                // compared.
                if (request.Length != apdu.Length) return false;
                for (int i = 0; i < request.Length; i++)
                    if (i != 2 && request[i] != apdu[i]) return false;
                return true;
            });
        }

        public MeterResponseEntry FindResponseByFullFrame(byte[] frame)
        {
            if (frame == null) return null;
            // Full frames must match exactly, PIID and checksum included.
            return _entries.FirstOrDefault(entry =>
                HexConverter.HexStringToByteArray(entry.RequestApdu).SequenceEqual(frame));
        }

        public TemplateLoadResult AddEntryAndSave(string path, string request, string response, string description)
        {
            // A request that is already present is added again. Lookups return the first match, so
            // the newer row is never found.
            return Edit(path, request, response, description, (list, entry) => list.Add(entry));
        }

        public TemplateLoadResult UpdateEntryAndSave(string path, int index, string request, string response, string description)
        {
            // A stale index fails as InvalidFormat, and the file is not touched.
            if (index < 0 || index >= _entries.Count) return EntryMissing(path);
            return Edit(path, request, response, description, (list, entry) => list[index] = entry);
        }

        public TemplateLoadResult RemoveEntryAndSave(string path, int index)
        {
            if (index < 0 || index >= _entries.Count) return EntryMissing(path);
            // Copy first so the held entries change only if the save succeeds.
            var entries = _entries.ToList();
            entries.RemoveAt(index);
            return SaveAndKeep(path, entries);
        }

        /// <summary>
        /// The *.csv files of %AppData%/MelsaVo/MeterTemplates, sorted by path; the folder is
        /// created when absent, and an empty folder fails with a message naming it.
        /// </summary>
        public static TemplateLoadResult TryScanTemplateFiles(out List<string> files)
        {
            files = new List<string>();
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "MelsaVo", "MeterTemplates");
            try
            {
                // This does nothing when the folder already exists.
                Directory.CreateDirectory(dir);
                files = Directory.GetFiles(dir, "*.csv").OrderBy(f => f).ToList();
            }
            catch (UnauthorizedAccessException ex)
            {
                return TemplateLoadResult.Fail(TemplateFileStatus.AccessDenied, dir, "Access was denied while scanning meter template files.", ex);
            }
            catch (Exception ex)
            {
                return TemplateLoadResult.Fail(TemplateFileStatus.IoError, dir, "Meter template files could not be enumerated.", ex);
            }

            // An empty folder is reported as a failure, with files left as an empty list.
            if (files.Count == 0)
                return TemplateLoadResult.Fail(TemplateFileStatus.InvalidFormat, dir, "No meter template (*.csv) was found in " + dir + ".");
            return TemplateLoadResult.Ok(dir);
        }

        /// <summary>
        /// Accepts hex digits in either case with any white space; gives upper-case pairs joined
        /// by single spaces, e.g. "68 11 04".
        /// </summary>
        public static bool TryNormalizeHexInput(string text, out string normalized, out string error)
        {
            normalized = string.Empty;
            error = string.Empty;
            // Null is treated as empty text.
            string digits = new string((text ?? string.Empty).Where(ch => !char.IsWhiteSpace(ch)).ToArray());
            if (digits.Length == 0)
            {
                error = "Enter a frame in hex.";
                return false;
            }
            // Checks run in this order: empty, then non-hex, then odd length. So "ABC" reports the
            // odd count, and "XYZ" reports the bad digits.
            if (!digits.All(Uri.IsHexDigit))
            {
                error = "Only hex digits 0-9 and A-F are allowed.";
                return false;
            }
            if (digits.Length % 2 != 0)
            {
                error = "The hex digit count is odd; each byte needs two digits.";
                return false;
            }
            normalized = HexConverter.ByteArrayToHexString(HexConverter.HexStringToByteArray(digits), StringTable.EncodedString049());
            return true;
        }

        private static TemplateLoadResult EntryMissing(string path)
        {
            return TemplateLoadResult.Fail(TemplateFileStatus.InvalidFormat, path, "The selected entry is no longer in the template.");
        }

        private TemplateLoadResult Edit(string path, string request, string response, string description,
            Action<List<MeterResponseEntry>, MeterResponseEntry> change)
        {
            // The request is checked first. If both are bad, only the request's error is returned.
            if (!TryNormalizeHexInput(request, out string normalizedRequest, out string error) ||
                !TryNormalizeHexInput(response, out string normalizedResponse, out error))
                return TemplateLoadResult.Fail(TemplateFileStatus.InvalidFormat, path, error);

            var entries = _entries.ToList();
            // The description is trimmed, and null becomes empty.
            change(entries, new MeterResponseEntry
            {
                RequestApdu = normalizedRequest,
                ResponseApdu = normalizedResponse,
                Description = (description ?? string.Empty).Trim()
            });
            return SaveAndKeep(path, entries);
        }

        private TemplateLoadResult SaveAndKeep(string path, List<MeterResponseEntry> entries)
        {
            var result = Save(path, entries);
            if (result.Success) _entries = entries;
            return result;
        }

        private TemplateLoadResult Save(string path, List<MeterResponseEntry> entries)
        {
            var sb = new StringBuilder();
            // The header keeps the Protocol and address from the last load. Edits never change
            // them.
            sb.AppendLine(ProtocolPrefix + Protocol);
            sb.AppendLine(AddressPrefix + DeviceAddress);
            sb.AppendLine(TitleLine);
            foreach (var entry in entries)
            {
                // Columns follow the title line's order: request, response, description.
                sb.AppendLine(InverterRegisterDatabase.EscapeCsv(entry.RequestApdu) + "," +
                    InverterRegisterDatabase.EscapeCsv(entry.ResponseApdu) + "," +
                    InverterRegisterDatabase.EscapeCsv(entry.Description));
            }
            // Written as UTF-8 with a byte-order mark.
            return TemplateFileAccess.WriteAllTextAtomic(path, sb.ToString(), new UTF8Encoding(true));
        }
    }
}
