/*
 * Builds read and write requests for the maintenance parameters and decodes replies into
 * MaintenanceSettings. Both directions use the same eight name keys: the write request passes them
 * to BuildSetMaintenanceRequest, and ParseFrame reads them back. Replies are decoded first through
 * the frame, APDU, data and object parser chain, then by the byte-level ParseMaintenanceResponse
 * from offset 7 when that yields nothing.
 */
using System;
using System.Collections.Generic;
using MelsaVo.Core.Utilities;
using MelsaVo.Protocols.DLT698;
using MelsaVo.Protocols.DLT698.Apdu;
using MelsaVo.Protocols.DLT698.DataTypes;
using MelsaVo.Protocols.DLT698.Framing;
using MelsaVo.Protocols.DLT698.Model;
using MelsaVo.Protocols.DLT698.Objects;

namespace MelsaVo.Business.Application.UseCases.Maintenance
{
    /// <summary>
    /// Any key missing from a decoded reply leaves its property false or 0 rather than failing.
    /// </summary>
    public class MaintenanceSettings
    {
        public bool CollectionEnabled { get; set; }
        public bool AdaptiveEnabled { get; set; }
        public bool LibraryExternal { get; set; }
        public bool LogSaveEnabled { get; set; }
        public int LocalReadPeriod { get; set; }
        public int LogLevel { get; set; }
        public int LogPort { get; set; }
        public int TaskBits { get; set; }
    }

    public class MaintenanceUseCase
    {
        private readonly Dlt698FrameParser frameParser = new Dlt698FrameParser();
        private readonly Dlt698ApduParser apduParser = new Dlt698ApduParser();
        private readonly Dlt698DataParser dataParser = new Dlt698DataParser();
        private readonly Dlt698ObjectParserRegistry objectParserRegistry = new Dlt698ObjectParserRegistry();

        public string BuildReadRequest()
        {
            byte[] apduBytes = DLT698Configuration.GetApduByCommandName("运维参数读取");
            // Returns null when the configuration has no APDU under that command name.
            return apduBytes != null ? HexConverter.ByteArrayToHexString(apduBytes, " ") : null;
        }

        /// <summary>
        /// settings must be non-null; each property is read directly into the name-keyed map sent
        /// to the builder.
        /// </summary>
        public string BuildWriteRequest(MaintenanceSettings settings)
        {
            byte[] apdu = DLT698ApduBuilder.BuildSetMaintenanceRequest(new Dictionary<string, object>
            {
                { "采集使能", settings.CollectionEnabled },
                { "自适应拨码使能", settings.AdaptiveEnabled },
                { "库外环境状态", settings.LibraryExternal },
                { "日志保存状态", settings.LogSaveEnabled },
                { "本地读取表计周期", settings.LocalReadPeriod },
                { "日志等级", settings.LogLevel },
                { "日志端口", settings.LogPort },
                { "拨码开关按位值", settings.TaskBits }
            });

            return HexConverter.ByteArrayToHexString(apdu, " ");
        }

        public MaintenanceSettings ParseFrame(byte[] frame)
        {
            Dlt698FrameEnvelope envelope = frameParser.Parse(frame);
            byte[] apduBytes = envelope != null && envelope.IsValid ? envelope.ApduBytes : DLT698Framing.ExtractApdu(frame);
            // Anything whose APDU bytes 3 and 4 are not 0x4380, including a null or short APDU,
            // returns null before any decoding.
            if (!HasOad(apduBytes, 0x4380))
            {
                return null;
            }

            Dlt698ApduMessage apduMessage = apduParser.Parse(apduBytes);
            if (apduMessage != null)
            {
                Dlt698DataValue dataValue = dataParser.Parse(apduMessage.DataRegion, 0);
                // The registry result is used only when it is a non-empty object dictionary;
                // otherwise the code falls through to the byte-level parser.
                Dictionary<string, object> parsed = objectParserRegistry.Parse(apduMessage, dataValue)?.Value as Dictionary<string, object>;
                if (parsed != null && parsed.Count > 0)
                {
                    return new MaintenanceSettings
                    {
                        CollectionEnabled = GetValue(parsed, "采集使能", false),
                        AdaptiveEnabled = GetValue(parsed, "自适应拨码使能", false),
                        LibraryExternal = GetValue(parsed, "库外环境状态", false),
                        LogSaveEnabled = GetValue(parsed, "日志保存状态", false),
                        LocalReadPeriod = GetValue(parsed, "本地读取表计周期", 0),
                        LogLevel = GetValue(parsed, "日志等级", 0),
                        LogPort = GetValue(parsed, "日志端口", 0),
                        TaskBits = GetValue(parsed, "拨码开关按位值", 0)
                    };
                }
            }

            // Fallback decoder reading from offset 7. An empty result means the reply could not be
            // decoded, and null is returned.
            Dictionary<string, object> values = DLT698ApduBuilder.ParseMaintenanceResponse(apduBytes, 7);
            if (values == null || values.Count == 0)
            {
                return null;
            }

            return new MaintenanceSettings
            {
                CollectionEnabled = GetValue(values, "采集使能", false),
                AdaptiveEnabled = GetValue(values, "自适应拨码使能", false),
                LibraryExternal = GetValue(values, "库外环境状态", false),
                LogSaveEnabled = GetValue(values, "日志保存状态", false),
                LocalReadPeriod = GetValue(values, "本地读取表计周期", 0),
                LogLevel = GetValue(values, "日志等级", 0),
                LogPort = GetValue(values, "日志端口", 0),
                TaskBits = GetValue(values, "拨码开关按位值", 0)
            };
        }

        /// <summary>
        /// Compares only the first two OAD bytes, at positions 3 and 4 read big-endian, and needs
        /// at least 5 bytes.
        /// </summary>
        private static bool HasOad(byte[] apduBytes, int oad)
        {
            return apduBytes != null && apduBytes.Length > 4 && ((apduBytes[3] << 8) | apduBytes[4]) == oad;
        }

        /// <summary>
        /// Converts through Convert.ChangeType, so a stored byte 1 becomes bool true or int 1. A
        /// null dictionary, a missing key, a null value or a failed conversion all return
        /// defaultValue instead of throwing.
        /// </summary>
        private static T GetValue<T>(Dictionary<string, object> values, string key, T defaultValue)
        {
            object value;
            if (values == null || !values.TryGetValue(key, out value))
            {
                return defaultValue;
            }

            try
            {
                return (T)Convert.ChangeType(value, typeof(T));
            }
            catch
            {
                return defaultValue;
            }
        }
    }
}
