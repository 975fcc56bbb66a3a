/*
 * Decodes one received frame into a DeviceInfoSnapshot by running several decoders in turn over
 * the same APDU. First the typed chain runs: the frame parser, then the APDU parser, then the data
 * parser and the object parser registry. Group-read list items come next, then a name-keyed OAD
 * response map, and last the per-OAD byte parsers on DLT698ApduBuilder selected by the leading
 * OAD. Later stages may overwrite earlier ones for address and time, while the final switch only
 * fills address, time and manufacturer info when they are still empty. Inverter readings from
 * every stage are merged into one dictionary, later keys winning.
 */
using System;
using System.Collections.Generic;
using MelsaVo.Protocols.DLT698;
using MelsaVo.Protocols.DLT698.Apdu;
using MelsaVo.Protocols.DLT698.DataTypes;
using MelsaVo.Protocols.DLT698.Framing;
using MelsaVo.Protocols.DLT698.Model;
using MelsaVo.Protocols.DLT698.Objects;

namespace MelsaVo.Business.Application.UseCases.DeviceInfo
{
    /// <summary>
    /// Accumulator filled by ParseFrame; any property may stay null when the frame did not carry
    /// it.
    /// </summary>
    public class DeviceInfoSnapshot
    {
        public DateTime? DeviceTime { get; set; }

        public string Address { get; set; }

        public string F001Status { get; set; }

        public Dictionary<string, string> ManufacturerInfo { get; set; }

        public Dictionary<string, string> InverterInfo { get; set; }

        /// <summary>
        /// True once any field holds something: a time, a non-blank address or status, or a
        /// non-empty dictionary. ParseFrame uses it to return null instead of an empty snapshot.
        /// </summary>
        public bool HasData
        {
            get
            {
                return DeviceTime.HasValue
                    || !string.IsNullOrWhiteSpace(Address)
                    || !string.IsNullOrWhiteSpace(F001Status)
                    || (ManufacturerInfo != null && ManufacturerInfo.Count > 0)
                    || (InverterInfo != null && InverterInfo.Count > 0);
            }
        }
    }

    /// <summary>
    /// Holds one instance of each parser for its whole lifetime and reuses them on every ParseFrame
    /// call.
    /// </summary>
    public class DeviceInfoUseCase
    {
        private readonly Dlt698FrameParser frameParser = new Dlt698FrameParser();
        private readonly Dlt698ApduParser apduParser = new Dlt698ApduParser();
        private readonly Dlt698DataParser dataParser = new Dlt698DataParser();
        private readonly Dlt698ObjectParserRegistry objectParserRegistry = new Dlt698ObjectParserRegistry();

        /// <summary>
        /// Returns null when the APDU is missing or shorter than 5 bytes, or when no stage found
        /// any data; otherwise returns the filled snapshot.
        /// </summary>
        public DeviceInfoSnapshot ParseFrame(byte[] frame)
        {
            DeviceInfoSnapshot snapshot = new DeviceInfoSnapshot();
            Dlt698FrameEnvelope envelope = frameParser.Parse(frame);
            // Takes the APDU from the envelope when the frame parser accepts the frame, and falls
            // back to DLT698Framing.ExtractApdu on the raw bytes otherwise.
            byte[] apduBytes = envelope != null && envelope.IsValid ? envelope.ApduBytes : DLT698Framing.ExtractApdu(frame);
            // Five bytes is the least the OAD fallback below needs, since it reads bytes 3 and 4
            // when the APDU parser returns null.
            if (apduBytes == null || apduBytes.Length < 5)
            {
                return null;
            }

            Dlt698ApduMessage apduMessage = apduParser.Parse(apduBytes);
            if (apduMessage != null)
            {
                // Decodes the data region from offset 0; the registry then maps the decoded value
                // to a typed object according to the message's OAD.
                Dlt698DataValue dataValue = dataParser.Parse(apduMessage.DataRegion, 0);
                Dlt698ParsedObject parsedObject = objectParserRegistry.Parse(apduMessage, dataValue);
                if (parsedObject != null)
                {
                    // Same rules as MergeParsedObject: 0x4001 string to Address, 0x4000 DateTime
                    // to DeviceTime, 0x4300 dictionary to ManufacturerInfo. A string dictionary
                    // under any other OAD is merged into InverterInfo.
                    if (apduMessage.Oad == 0x4001 && parsedObject.Value is string)
                    {
                        snapshot.Address = (string)parsedObject.Value;
                    }
                    else if (apduMessage.Oad == 0x4000 && parsedObject.Value is DateTime)
                    {
                        snapshot.DeviceTime = (DateTime)parsedObject.Value;
                    }
                    else if (apduMessage.Oad == 0x4300 && parsedObject.Value is Dictionary<string, string>)
                    {
                        snapshot.ManufacturerInfo = (Dictionary<string, string>)parsedObject.Value;
                    }
                    else if (parsedObject.Value is Dictionary<string, string>)
                    {
                        snapshot.InverterInfo = MergeDictionaries(snapshot.InverterInfo, (Dictionary<string, string>)parsedObject.Value);
                    }
                }
            }

            // Both run on every frame: ParseGroupReadValues returns at once unless the APDU starts
            // with 85 02, and ParseOadValues only copies the names that ParseOadResponse
            // recognises.
            ParseGroupReadValues(snapshot, apduBytes);
            ParseOadValues(snapshot, apduBytes);

            // Prefers the parsed OAD; otherwise forms the big-endian 16 bits from bytes 3 and 4.
            // For example, bytes 40 00 give 0x4000.
            int oad = apduMessage?.Oad ?? ((apduBytes[3] << 8) | apduBytes[4]);
            switch (oad)
            {
                // Byte-level fallbacks, used only for OADs whose field is still empty after the
                // earlier stages.
                case 0x4300:
                    if (snapshot.ManufacturerInfo == null || snapshot.ManufacturerInfo.Count == 0)
                    {
                        snapshot.ManufacturerInfo = DLT698ApduBuilder.ParseManufacturerResponse(apduBytes, 7);
                    }
                    break;
                case 0x4000:
                    if (!snapshot.DeviceTime.HasValue)
                    {
                        snapshot.DeviceTime = DLT698ApduBuilder.ParseTimeResponse(apduBytes, 7);
                    }
                    break;
                case 0x4001:
                    if (string.IsNullOrWhiteSpace(snapshot.Address))
                    {
                        snapshot.Address = DLT698ApduBuilder.ParseAddressResponse(apduBytes, 7);
                    }
                    break;
                case 0xF001:
                    // F001Status is always assigned here, as no earlier stage sets it.
                    snapshot.F001Status = DLT698ApduBuilder.ParseF001TransferStatus(apduBytes, 7);
                    break;
                case 0x2000:
                    // Voltage and current are decoded from offset 3, the other cases from offset 7.
                    snapshot.InverterInfo = MergeDictionaries(snapshot.InverterInfo, FormatDictionary(DLT698ApduBuilder.ParseVoltageResponse(apduBytes, 3), "E{0} 终端主要相电压"));
                    break;
                case 0x2001:
                    snapshot.InverterInfo = MergeDictionaries(snapshot.InverterInfo, FormatDictionary(DLT698ApduBuilder.ParseCurrentResponse(apduBytes, 3), "E{0} 终端主要相电流"));
                    break;
                case 0x4820:
                    // The inverter response is read from offset 7 and converted to strings by the
                    // object-valued FormatDictionary before merging.
                    snapshot.InverterInfo = MergeDictionaries(snapshot.InverterInfo, FormatDictionary(DLT698ApduBuilder.ParseInverterInfoResponse(apduBytes, 7)));
                    break;
            }

            // A snapshot with nothing in it is reported as null so callers can tell an unrelated
            // frame apart.
            return snapshot.HasData ? snapshot : null;
        }

        /// <summary>
        /// Walks a list response whose first two bytes are 85 02. Byte 2 is taken as Piid, byte 3
        /// as the item count, and items start at offset 4. Each item is a 4-byte OAD and a one-byte
        /// access result, followed by an encoded data value when the result is 0x01.
        /// </summary>
        private void ParseGroupReadValues(DeviceInfoSnapshot snapshot, byte[] apduBytes)
        {
            if (snapshot == null || apduBytes == null || apduBytes.Length < 5 || apduBytes[0] != 0x85 || apduBytes[1] != 0x02)
            {
                return;
            }

            int count = apduBytes[3];
            int offset = 4;
            for (int i = 0; i < count; i++)
            {
                // Each item needs at least its 4 OAD bytes and the result byte. A truncated list
                // stops the walk, keeping whatever was merged so far.
                if (offset + 5 > apduBytes.Length)
                {
                    break;
                }

                byte[] oadBytes = new byte[4];
                Array.Copy(apduBytes, offset, oadBytes, 0, 4);
                // Only the first two OAD bytes form the key, e.g. 40 00 02 00 gives 0x4000; all
                // four bytes are kept in OadBytes.
                ushort oad = (ushort)((oadBytes[0] << 8) | oadBytes[1]);
                offset += 4;
                byte accessResult = apduBytes[offset++];

                // For any result other than 0x01, one more byte is skipped as the code following
                // it, and the walk moves on to the next item.
                if (accessResult != 0x01)
                {
                    if (offset < apduBytes.Length)
                    {
                        offset++;
                    }
                    continue;
                }

                Dlt698DataValue dataValue = dataParser.Parse(apduBytes, offset);
                // Without a consumed length the start of the next item is unknown, so the walk
                // stops here.
                if (dataValue == null || dataValue.ConsumedLength <= 0)
                {
                    break;
                }

                // Wraps each item in its own message, with its OAD and the item's raw data bytes
                // as the data region. The registry can then decode it exactly like a single
                // response.
                Dlt698ApduMessage nestedMessage = new Dlt698ApduMessage
                {
                    RawApdu = apduBytes,
                    ServiceType = apduBytes[1] == 0x02 ? Dlt698ServiceType.GetResponseList : Dlt698ServiceType.GetResponseNormal,
                    ServiceCode = apduBytes[0],
                    Piid = apduBytes[2],
                    OadBytes = oadBytes,
                    Oad = oad,
                    AccessResult = accessResult,
                    DataRegion = dataValue.RawBytes
                };

                Dlt698ParsedObject parsedObject = objectParserRegistry.Parse(nestedMessage, dataValue);
                MergeParsedObject(snapshot, nestedMessage, parsedObject);
                // Moves past the item by the number of bytes the data parser consumed.
                offset += dataValue.ConsumedLength;
            }
        }

        /// <summary>
        /// Assigns a typed object to its snapshot field by OAD, replacing any earlier value. A
        /// string dictionary under any other OAD is merged into InverterInfo with new keys winning.
        /// A null argument leaves the snapshot untouched.
        /// </summary>
        private static void MergeParsedObject(DeviceInfoSnapshot snapshot, Dlt698ApduMessage message, Dlt698ParsedObject parsedObject)
        {
            if (snapshot == null || message == null || parsedObject == null)
            {
                return;
            }

            if (message.Oad == 0x4001 && parsedObject.Value is string)
            {
                snapshot.Address = (string)parsedObject.Value;
                return;
            }

            if (message.Oad == 0x4000 && parsedObject.Value is DateTime)
            {
                snapshot.DeviceTime = (DateTime)parsedObject.Value;
                return;
            }

            if (message.Oad == 0x4300 && parsedObject.Value is Dictionary<string, string>)
            {
                snapshot.ManufacturerInfo = (Dictionary<string, string>)parsedObject.Value;
                return;
            }

            if (parsedObject.Value is Dictionary<string, string>)
            {
                snapshot.InverterInfo = MergeDictionaries(snapshot.InverterInfo, (Dictionary<string, string>)parsedObject.Value);
            }
        }

        /// <summary>
        /// Copies known entries from the name-keyed map returned by
        /// DLT698ApduBuilder.ParseOadResponse, which reads from offset 0. Each entry must have the
        /// expected runtime type and is ignored otherwise.
        /// </summary>
        private static void ParseOadValues(DeviceInfoSnapshot snapshot, byte[] apduBytes)
        {
            Dictionary<string, object> resultMap = DLT698ApduBuilder.ParseOadResponse(apduBytes, 0);
            if (resultMap == null || resultMap.Count == 0)
            {
                return;
            }

            object addressValue;
            if (resultMap.TryGetValue("终端地址", out addressValue) && addressValue is string)
            {
                string address = (string)addressValue;
                // A blank address here does not replace one already set by an earlier stage.
                if (!string.IsNullOrWhiteSpace(address))
                {
                    snapshot.Address = address;
                }
            }

            object timeValue;
            if (resultMap.TryGetValue("系统时间", out timeValue) && timeValue is DateTime)
            {
                snapshot.DeviceTime = (DateTime)timeValue;
            }

            object manufacturerValue;
            if (resultMap.TryGetValue("逆变器厂家信息", out manufacturerValue))
            {
                Dictionary<string, string> manufacturerInfo = manufacturerValue as Dictionary<string, string>;
                if (manufacturerInfo != null && manufacturerInfo.Count > 0)
                {
                    // Manufacturer info from this map only fills an empty field and does not
                    // replace what the parser chain found.
                    if (snapshot.ManufacturerInfo == null || snapshot.ManufacturerInfo.Count == 0)
                    {
                        snapshot.ManufacturerInfo = manufacturerInfo;
                    }
                }
            }

            object inverterInfoValue;
            if (resultMap.TryGetValue("组合运行信息", out inverterInfoValue))
            {
                // Combined run info arrives with object values; FormatDictionary turns them into
                // strings before merging.
                Dictionary<string, object> inverterInfo = inverterInfoValue as Dictionary<string, object>;
                if (inverterInfo != null)
                {
                    snapshot.InverterInfo = MergeDictionaries(snapshot.InverterInfo, FormatDictionary(inverterInfo));
                }
            }

            object voltageValue;
            if (resultMap.TryGetValue("当前电压向量", out voltageValue))
            {
                // Voltages arrive as an ordered list whose position gives the phase name in
                // FormatDictionary, so the list order matters.
                List<KeyValuePair<string, float>> voltageValues = voltageValue as List<KeyValuePair<string, float>>;
                if (voltageValues != null)
                {
                    snapshot.InverterInfo = MergeDictionaries(snapshot.InverterInfo, FormatDictionary(voltageValues, "E{0} 终端主要相电压"));
                }
            }

            object currentValue;
            if (resultMap.TryGetValue("当前电流向量", out currentValue))
            {
                List<KeyValuePair<string, float>> currentValues = currentValue as List<KeyValuePair<string, float>>;
                if (currentValues != null)
                {
                    snapshot.InverterInfo = MergeDictionaries(snapshot.InverterInfo, FormatDictionary(currentValues, "E{0} 终端主要相电流"));
                }
            }

            // Source and target names are identical, so each scalar keeps its map key as its
            // InverterInfo key.
            AddScalarField(snapshot, resultMap, "当前有功功率", "当前有功功率");
            AddScalarField(snapshot, resultMap, "当日发电量", "当日发电量");
            AddScalarField(snapshot, resultMap, "当月发电量", "当月发电量");
            AddScalarField(snapshot, resultMap, "当年发电量", "当年发电量");
            AddScalarField(snapshot, resultMap, "累计发电量", "累计发电量");

            object powerFactorValue;
            if (resultMap.TryGetValue("当前功率因数", out powerFactorValue))
            {
                List<KeyValuePair<string, float>> powerFactorValues = powerFactorValue as List<KeyValuePair<string, float>>;
                if (powerFactorValues != null)
                {
                    // This template does not start with E{0}, so power factors keep up to two
                    // decimals, e.g. 0.9512 becomes 0.95.
                    snapshot.InverterInfo = MergeDictionaries(snapshot.InverterInfo, FormatDictionary(powerFactorValues, "终端总功率因数{0}"));
                }
            }
        }

        /// <summary>
        /// Missing or null entries add nothing. Otherwise the value is formatted by FormatScalar
        /// and merged in as a single key.
        /// </summary>
        private static void AddScalarField(
            DeviceInfoSnapshot snapshot,
            Dictionary<string, object> resultMap,
            string sourceName,
            string targetName)
        {
            object value;
            if (!resultMap.TryGetValue(sourceName, out value) || value == null)
            {
                return;
            }

            snapshot.InverterInfo = MergeDictionaries(snapshot.InverterInfo, new Dictionary<string, string>
            {
                { targetName, FormatScalar(targetName, value) }
            });
        }

        /// <summary>
        /// Null values become empty strings and all others use ToString. Returns null for null or
        /// empty input, so MergeDictionaries leaves the target unchanged.
        /// </summary>
        private static Dictionary<string, string> FormatDictionary(Dictionary<string, object> values)
        {
            if (values == null || values.Count == 0)
            {
                return null;
            }

            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (KeyValuePair<string, object> item in values)
            {
                result[item.Key] = item.Value == null ? string.Empty : item.Value.ToString();
            }
            return result;
        }

        /// <summary>
        /// Names the first three entries A, B and C, and later ones by 1-based position, e.g. the
        /// fourth becomes 4. With a template starting E{0}, keys read EA, EB, EC and values are
        /// rounded to whole numbers, e.g. 229.87 gives 230. Any other template keeps up to two
        /// decimals. Formatting uses the current culture.
        /// </summary>
        private static Dictionary<string, string> FormatDictionary(
            List<KeyValuePair<string, float>> values,
            string keyTemplate)
        {
            if (values == null || values.Count == 0)
            {
                return null;
            }

            Dictionary<string, string> result = new Dictionary<string, string>();
            string[] phaseNames = new[] { "A", "B", "C" };
            bool integerStyle = keyTemplate != null && keyTemplate.StartsWith("E{0}");

            for (int i = 0; i < values.Count; i++)
            {
                string phaseName = i < phaseNames.Length ? phaseNames[i] : (i + 1).ToString();
                string key = string.Format(keyTemplate, phaseName);
                result[key] = values[i].Value.ToString(integerStyle ? "0" : "0.##");
            }

            return result.Count > 0 ? result : null;
        }

        /// <summary>
        /// Never changes either argument. It copies left into a new dictionary and writes right
        /// over it, so right wins on duplicate keys. When right is null or empty, left itself is
        /// returned, which may be null.
        /// </summary>
        private static Dictionary<string, string> MergeDictionaries(Dictionary<string, string> left, Dictionary<string, string> right)
        {
            if (right == null || right.Count == 0)
            {
                return left;
            }

            Dictionary<string, string> merged = left != null ? new Dictionary<string, string>(left) : new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> item in right)
            {
                merged[item.Key] = item.Value;
            }

            return merged;
        }

        /// <summary>
        /// Active power and daily yield go through double with up to two decimals, e.g. 3.14159
        /// gives 3.14. Names starting with E{0} are rounded to whole numbers, and anything else
        /// uses Convert.ToString in the current culture.
        /// </summary>
        private static string FormatScalar(string name, object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            if ((name == "当前有功功率" || name == "当日发电量") && value is IConvertible)
            {
                return Convert.ToDouble(value).ToString("0.##");
            }

            if (name != null && name.StartsWith("E{0}") && value is IConvertible)
            {
                return Convert.ToDouble(value).ToString("0");
            }

            return Convert.ToString(value);
        }
    }
}
