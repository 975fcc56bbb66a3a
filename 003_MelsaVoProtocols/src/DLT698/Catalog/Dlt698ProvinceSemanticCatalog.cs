/*
 * Answers DL/T 698 semantic queries (object names, attribute and method names, parameter and
 * record-column types) with province-specific data first and the generic and standard catalogs as
 * fallbacks. A caller's province string is normalized to a key in the DER catalog's province list,
 * or to "标准" when no match is found. Four static tables are built once: entries by OI per
 * province, then hand-written attribute types, method parameter types and record-column types
 * keyed by strings such as "4039/2". Names are also pulled from each DER entry's Detail text with
 * two regexes. The Resolve and GetEffective methods merge all of these into one member list, each
 * member tagged with where it came from.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace MelsaVo.Protocols.DLT698.Catalog;

/// <summary>省份 DER 语义目录：按省份名称匹配真实目录表和语义类型。</summary>
public static class Dlt698ProvinceSemanticCatalog {
    /// <summary>
    /// Maps free-form province input to a dictionary key. The result is either "标准" or a name
    /// ending in "省" that exists in ProvinceEntries, so every lookup below can use it directly.
    /// </summary>
    public static string NormalizeProvince(string province) {
        string value = (province ?? string.Empty).Trim();
        // Null, whitespace, "标准", "国际化" and "i" all mean the standard set. This means the separate
        // "国际化" attribute map built later is never selected through this method.
        if (value.Length == 0 || value == "标准" || value == "国际化" || value == "i") {
            return "标准";
        }
        // A name that already carries the suffix is accepted only if the DER catalog knows it. An
        // unknown one such as "某某省" falls back to "标准" rather than producing an empty lookup.
        if (value.EndsWith("省", StringComparison.Ordinal)) {
            return ProvinceEntries.ContainsKey(value) ? value : "标准";
        }
        // Short forms get the suffix added before the check, so "江苏" becomes "江苏省" when that
        // province is listed, and "标准" otherwise.
        string withSheng = value + "省";
        return ProvinceEntries.ContainsKey(withSheng) ? withSheng : "标准";
    }
    /// <summary>
    /// Uses the province DER entry's name for the OI when there is one. Otherwise it uses the
    /// generic catalog's name, which also covers an entry whose Name is null.
    /// </summary>
    public static string GetOiName(string province, ushort oi) {
        Dlt698DerEntry entry = FindProvince(province, oi);
        return entry?.Name ?? Dlt698Catalog.GetOiName(oi);
    }
    /// <summary>
    /// Attribute lookup in priority order: a hand-written province entry, then the generic catalog
    /// entry merged with standard and province data, then the standard entry alone, and finally a
    /// bare name taken from the province Detail text. It returns null when every source misses.
    /// </summary>
    public static Dlt698AttributeEntry GetAttribute(string province, ushort oi, byte attributeId) {
        string normalized = NormalizeProvince(province);
        string key = BuildAttributeKey(oi, attributeId);
        // A province override is returned as is. Nothing from the other catalogs is merged into
        // it, so its ReadOnly stays at the default set by AddAttribute.
        if (ProvinceAttributes.TryGetValue(normalized, out Dictionary<string, Dlt698AttributeEntry> map) &&
            map.TryGetValue(key, out Dlt698AttributeEntry entry)) {
            return entry;
        }
        // All three catalog lookups run before any branch, because the merge below may take the
        // name from one source and the type from another.
        Dlt698AttributeEntry generic = Dlt698Catalog.GetAttribute(oi, attributeId);
        Dlt698AttributeEntry standard = Dlt698StandardSemanticCatalog.GetAttribute(oi, attributeId);
        Dlt698AttributeEntry interfaceMember = Dlt698StandardSemanticCatalog.FindInterfaceMember(oi, attributeId);
        // Receives the raw province and normalizes it through FindProvince. The name is null when
        // the DER entry has no Detail or no matching "属性NN/名称" marker.
        string name = GetInterfaceAttributeName(province, oi, attributeId);
        if (generic != null) {
            // A standard-catalog type takes precedence over the generic catalog's type whenever it
            // is non-null.
            Dlt698TypeSpec genericType = standard?.Type ?? generic.Type;
            // The generic entry is returned unchanged only when nothing would alter it: no name
            // from the Detail text, no interface member, and the chosen type is the very same
            // object as generic.Type. ReferenceEquals is true when the standard entry or its Type
            // is null, or when both catalogs share one instance.
            if (string.IsNullOrWhiteSpace(name) && interfaceMember == null && ReferenceEquals(genericType, generic.Type)) {
                return generic;
            }
            // Builds a new entry so the catalog's own object is never mutated. The name comes from
            // the Detail text, else from the interface member, else from the generic name.
            return new Dlt698AttributeEntry {
                Id = generic.Id,
                Name = string.IsNullOrWhiteSpace(name) ? interfaceMember?.Name ?? generic.Name : name,
                ReadOnly = generic.ReadOnly,
                Type = genericType
            };
        }
        // With no generic entry, the standard entry supplies everything except a name override
        // from the province Detail text.
        if (standard != null) {
            return new Dlt698AttributeEntry {
                Id = standard.Id,
                Name = string.IsNullOrWhiteSpace(name) ? standard.Name : name,
                ReadOnly = standard.ReadOnly,
                Type = standard.Type
            };
        }
        // Last resort: an entry carrying only the id and the extracted name, with no type. It is
        // null if even the name is missing.
        return string.IsNullOrWhiteSpace(name) ? null : new Dlt698AttributeEntry { Id = attributeId, Name = name };
    }
    /// <summary>
    /// Scans the province Detail text for "方法NN/名称" markers and returns the first one whose id
    /// matches. It falls back to the generic catalog when there is no entry, no Detail or no match.
    /// Unlike attribute names, no "(读写)" suffix is removed here.
    /// </summary>
    public static string GetMethodName(string province, ushort oi, byte methodId) {
        Dlt698DerEntry entry = FindProvince(province, oi);
        if (entry != null && !string.IsNullOrWhiteSpace(entry.Detail)) {
            foreach (Match item in MethodPattern.Matches(entry.Detail)) {
                // The two captured characters are parsed as decimal, so "80" gives 80, while a
                // capture containing A–F fails TryParse and is skipped.
                if (byte.TryParse(item.Groups["id"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out byte id) && id == methodId) {
                    return item.Groups["name"].Value.Trim();
                }
            }
        }
        return Dlt698Catalog.GetMethodName(oi, methodId);
    }
    /// <summary>
    /// A province table entry under a key such as "4820/128" wins. Otherwise the standard catalog
    /// answers, and it may return null.
    /// </summary>
    public static Dlt698TypeSpec GetMethodParameterType(string province, ushort oi, byte methodId) {
        string normalized = NormalizeProvince(province);
        string key = BuildMethodKey(oi, methodId);
        return ProvinceMethodParameters.TryGetValue(normalized, out Dictionary<string, Dlt698TypeSpec> map) &&
               map.TryGetValue(key, out Dlt698TypeSpec type)
            ? type
            : Dlt698StandardSemanticCatalog.GetMethodParameterType(oi, methodId);
    }
    /// <summary>
    /// Finds the type of one column in a record: a province entry for the exact (record OI, column
    /// OI, attribute) triple, then the standard catalog, then the column attribute's own type.
    /// </summary>
    public static Dlt698TypeSpec GetRecordColumnType(string province, ushort recordOi, ushort columnOi, byte columnAttributeId, byte columnIndex = 0) {
        string normalized = NormalizeProvince(province);
        string key = BuildRecordColumnKey(recordOi, columnOi, columnAttributeId);
        if (ProvinceRecordColumns.TryGetValue(normalized, out Dictionary<string, Dlt698TypeSpec> map) &&
            map.TryGetValue(key, out Dlt698TypeSpec exact)) {
            return exact;
        }
        Dlt698TypeSpec standard = Dlt698StandardSemanticCatalog.GetRecordColumnType(recordOi, columnOi, columnAttributeId);
        if (standard != null) {
            return standard;
        }
        // Falls back to the full attribute lookup, so province Detail names and standard types
        // still apply here.
        Dlt698TypeSpec recordType = GetAttribute(province, columnOi, columnAttributeId)?.Type;
        // columnIndex is 1-based, and 0 means the whole type. For example, with a 3-member
        // structure, index 2 returns Members[1].Type, while index 0 or 4 returns the structure
        // itself.
        if (columnIndex > 0 && recordType?.Members != null && columnIndex <= recordType.Members.Count) {
            return recordType.Members[columnIndex - 1].Type;
        }
        return recordType;
    }

    /// <summary>
    /// Extracts an attribute name for one id from the province DER Detail text. It returns null
    /// when there is no entry, no Detail or no matching marker, and returns on the first match.
    /// </summary>
    private static string GetInterfaceAttributeName(string province, ushort oi, byte attributeId) {
        Dlt698DerEntry entry = FindProvince(province, oi);
        if (entry == null || string.IsNullOrWhiteSpace(entry.Detail)) {
            return null;
        }
        foreach (Match item in AttributePattern.Matches(entry.Detail)) {
            // Same decimal parse as for methods: "02" gives 2, "10" gives 10, and a capture with
            // hex letters never matches.
            if (!byte.TryParse(item.Groups["id"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out byte id) || id != attributeId) {
                continue;
            }
            string name = item.Groups["name"].Value.Trim();
            // Drops a trailing "(读写)" so that "费率表(读写)" is stored as "费率表". ResolveAttribute
            // relies on this when it shows names from the Detail text.
            if (name.EndsWith("(读写)", StringComparison.Ordinal)) {
                name = name.Substring(0, name.Length - "(读写)".Length);
            }
            // A marker with an empty name still counts as a declared attribute. For example, id 5
            // becomes "属性5", so callers never get an empty string from a matched marker.
            return name.Length == 0 ? string.Format(CultureInfo.InvariantCulture, "属性{0}", attributeId) : name;
        }
        return null;
    }

    /// <summary>
    /// Returns null when the province is unknown or has no entry for the OI. Both cases look the
    /// same to every caller.
    /// </summary>
    private static Dlt698DerEntry FindProvince(string province, ushort oi) {
        string normalized = NormalizeProvince(province);
        return ProvinceEntries.TryGetValue(normalized, out Dictionary<ushort, Dlt698DerEntry> map) &&
               map.TryGetValue(oi, out Dlt698DerEntry entry)
            ? entry
            : null;
    }
    /// <summary>
    /// Indexes each DER province's entries by numeric OI. Province names are compared
    /// case-insensitively.
    /// </summary>
    private static Dictionary<string, Dictionary<ushort, Dlt698DerEntry>> LoadProvinceEntries() {
        Dictionary<string, Dictionary<ushort, Dlt698DerEntry>> result = new Dictionary<string, Dictionary<ushort, Dlt698DerEntry>>(StringComparer.OrdinalIgnoreCase);
        foreach (Dlt698DerProvince province in Dlt698DerCatalog.Provinces) {
            Dictionary<ushort, Dlt698DerEntry> byOi = new Dictionary<ushort, Dlt698DerEntry>();
            // A null Entries list is treated as empty, so the province still gets an (empty) map
            // and remains a valid NormalizeProvince target.
            foreach (Dlt698DerEntry entry in province.Entries ?? Array.Empty<Dlt698DerEntry>()) {
                // The OI text is parsed as hex, so "4039" becomes 0x4039. Entries whose OI does
                // not parse are left out.
                if (ushort.TryParse(entry.Oi, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ushort oi)) {
                    // When two entries share an OI, the later one in the list replaces the earlier
                    // one.
                    byOi[oi] = entry;
                }
            }
            // A repeated province Name replaces the earlier province's whole map.
            result[province.Name] = byOi;
        }
        return result;
    }
    /// <summary>
    /// Builds the hand-written attribute overrides. Every key uses BuildAttributeKey, and each
    /// later AddAttribute for the same province and key replaces the earlier one.
    /// </summary>
    private static Dictionary<string, Dictionary<string, Dlt698AttributeEntry>> LoadProvinceAttributes() {
        Dictionary<string, Dictionary<string, Dlt698AttributeEntry>> result = new Dictionary<string, Dictionary<string, Dlt698AttributeEntry>>(StringComparer.OrdinalIgnoreCase);
        // One tariff-type instance is shared by the four provinces below, so those entries hold
        // the same object reference.
        Dlt698TypeSpec tariffType = CreateTariffRateType();
        AddAttribute(result, "标准", 0x4039, 0x02, "电能费率方案设置", tariffType);
        AddAttribute(result, "国际化", 0x4039, 0x02, "电能费率方案设置", tariffType);
        AddAttribute(result, "江苏省", 0x4039, 0x02, "电能费率方案设置", tariffType);
        AddAttribute(result, "山西省", 0x4039, 0x02, "电能费率方案设置", tariffType);
        // Zhejiang and Heilongjiang use their own tariff layouts and a different display name for
        // attribute 0x4039/2.
        AddAttribute(result, "浙江省", 0x4039, 0x02, "电能费率方案配置", CreateCompactTariffRateType());
        AddAttribute(result, "黑龙江省", 0x4039, 0x02, "电能费率方案配置", CreateTariffSchemeType());
        // Reads ProvinceEntries, which works only because that field's initializer runs earlier.
        // Static initializers run in textual order, so moving ProvinceEntries below
        // ProvinceAttributes would make Keys throw inside the type initializer.
        foreach (string province in ProvinceEntries.Keys) {
            // Passes the province so that Zhejiang gets its six-member variant and every other
            // province gets the four-member one.
            AddAttribute(result, province, 0x4820, 0x02, "当前住宅小区配置表", CreateResidentialConfigType(province));
            AddAttribute(result, province, 0x4820, 0x03, "终端费率模式", Dlt698TypeSpec.Enum(
                0, "时段费率方式", 1, "备用套日时段表方式(电表)", 2, "节假日方式2", 3, "周休日方式2", 4, "第一方式",
                5, "第二方式", 6, "第三方式", 7, "第四方式"));
        }
        // Runs after the province-specific entries above. Its keys (0x4600, 0x4823 to 0x4827,
        // 0x30xx, 0x33xx, 0x340A) do not overlap them, so nothing is overwritten.
        AddStandardExtraAttributes(result);
        return result;
    }
    /// <summary>
    /// Method parameter types are added only per DER province, with no separate "标准" or "国际化"
    /// entries.
    /// </summary>
    private static Dictionary<string, Dictionary<string, Dlt698TypeSpec>> LoadProvinceMethodParameters() {
        Dictionary<string, Dictionary<string, Dlt698TypeSpec>> result = new Dictionary<string, Dictionary<string, Dlt698TypeSpec>>(StringComparer.OrdinalIgnoreCase);
        AddStandardMethodParameters(result);
        return result;
    }
    /// <summary>
    /// Holds a single Heilongjiang entry, so every other province goes straight to the standard
    /// catalog in GetRecordColumnType.
    /// </summary>
    private static Dictionary<string, Dictionary<string, Dlt698TypeSpec>> LoadProvinceRecordColumns() {
        Dictionary<string, Dictionary<string, Dlt698TypeSpec>> result = new Dictionary<string, Dictionary<string, Dlt698TypeSpec>>(StringComparer.OrdinalIgnoreCase);
        AddStandardRecordColumns(result);
        return result;
    }

    /// <summary>
    /// Creates the province map on first use, then sets or replaces the entry. ReadOnly is never
    /// set, so it keeps its default.
    /// </summary>
    private static void AddAttribute(Dictionary<string, Dictionary<string, Dlt698AttributeEntry>> result, string province, ushort oi,
        byte attributeId, string name, Dlt698TypeSpec type) {
        if (!result.TryGetValue(province, out Dictionary<string, Dlt698AttributeEntry> attributes)) {
            attributes = new Dictionary<string, Dlt698AttributeEntry>(StringComparer.Ordinal);
            result[province] = attributes;
        }
        attributes[BuildAttributeKey(oi, attributeId)] = new Dlt698AttributeEntry {
            Id = attributeId,
            Name = name,
            Type = type
        };
    }

    /// <summary>
    /// The OI is written as four uppercase hex digits and the attribute id in decimal. For example,
    /// (0x4826, 0x0A) gives "4826/10". GetExtractedProvinceAttributeIds parses the part after the
    /// slash as decimal to match.
    /// </summary>
    private static string BuildAttributeKey(ushort oi, byte attributeId) {
        return oi.ToString("X4", CultureInfo.InvariantCulture) + "/" + attributeId.ToString(CultureInfo.InvariantCulture);
    }

    private static void AddMethod(Dictionary<string, Dictionary<string, Dlt698TypeSpec>> result, string province, ushort oi,
        byte methodId, Dlt698TypeSpec type) {
        if (!result.TryGetValue(province, out Dictionary<string, Dlt698TypeSpec> methods)) {
            methods = new Dictionary<string, Dlt698TypeSpec>(StringComparer.Ordinal);
            result[province] = methods;
        }
        methods[BuildMethodKey(oi, methodId)] = type;
    }

    /// <summary>
    /// Uses the same format as attribute keys. They cannot collide because methods and attributes
    /// live in different dictionaries.
    /// </summary>
    private static string BuildMethodKey(ushort oi, byte methodId) {
        return oi.ToString("X4", CultureInfo.InvariantCulture) + "/" + methodId.ToString(CultureInfo.InvariantCulture);
    }

    private static void AddRecordColumn(Dictionary<string, Dictionary<string, Dlt698TypeSpec>> result, string province,
        ushort recordOi, ushort columnOi, byte columnAttributeId, Dlt698TypeSpec type) {
        if (!result.TryGetValue(province, out Dictionary<string, Dlt698TypeSpec> columns)) {
            columns = new Dictionary<string, Dlt698TypeSpec>(StringComparer.Ordinal);
            result[province] = columns;
        }
        columns[BuildRecordColumnKey(recordOi, columnOi, columnAttributeId)] = type;
    }

    /// <summary>
    /// Three-part key, for example (0x3504, 0x2024, 2) gives "3504/2024/2".
    /// </summary>
    private static string BuildRecordColumnKey(ushort recordOi, ushort columnOi, byte columnAttributeId) {
        return recordOi.ToString("X4", CultureInfo.InvariantCulture) + "/" +
               columnOi.ToString("X4", CultureInfo.InvariantCulture) + "/" +
               columnAttributeId.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Six-member tariff structure used for the standard, 国际化, Jiangsu and Shanxi entries.
    /// </summary>
    private static Dlt698TypeSpec CreateTariffRateType() {
        return Dlt698TypeSpec.Structure(
            Member("套ID", CreateSetIdType()),
            Member("套名称", OctetString()),
            Member("套时区数", Unsigned()),
            Member("套时区表数", Dlt698TypeSpec.Enum(0, "", 1, "", 2, "")),
            Member("套当前费率数", LongUnsigned()),
            Member("状态", CreateStatusType()));
    }

    /// <summary>
    /// Five-member variant for Zhejiang, without the zone-table-count enum.
    /// </summary>
    private static Dlt698TypeSpec CreateCompactTariffRateType() {
        return Dlt698TypeSpec.Structure(
            Member("套ID", CreateSetIdType()),
            Member("名称", OctetString()),
            Member("套时区数", Unsigned()),
            Member("套当前费率数", LongUnsigned()),
            Member("状态", CreateStatusType()));
    }

    /// <summary>
    /// Heilongjiang variant: four members, with a 14-value type enum in place of zone count and
    /// status.
    /// </summary>
    private static Dlt698TypeSpec CreateTariffSchemeType() {
        return Dlt698TypeSpec.Structure(
            Member("套ID", CreateSetIdType()),
            Member("名称", OctetString()),
            Member("套类型", Dlt698TypeSpec.Enum(0, "公共费率计时套", 1, "私有可测量增值服务套", 2, "私有不可测量增值服务套", 3, "相关非电能计费套",
                4, "", 5, "", 6, "", 7, "", 8, "", 9, "", 10, "", 11, "", 12, "", 13, "")),
            Member("套当前费率数", LongUnsigned()));
    }

    /// <summary>
    /// The province is compared case-insensitively, matching the dictionaries' comparer.
    /// </summary>
    private static Dlt698TypeSpec CreateResidentialConfigType(string province) {
        if (string.Equals(province, "浙江省", StringComparison.OrdinalIgnoreCase)) {
            // Zhejiang layout: three unsigned fields, two double-long-unsigned fields with scaler
            // -1 and a three-value mode enum. Under the DL/T 698 scaler convention a raw 2305 with
            // scaler -1 reads as 230.5.
            return Dlt698TypeSpec.Structure(
                Member("", Unsigned()),
                Member("", Unsigned()),
                Member("", Unsigned()),
                Member("", DoubleLongUnsigned("", -1)),
                Member("", DoubleLongUnsigned("", -1)),
                Member("设置方式", Dlt698TypeSpec.Enum(0, "自动", 1, "手动", 2, "公共费率计时套")));
        }
        // Every other province has one unsigned field, two scaled double-long-unsigned fields and
        // a two-value mode enum.
        return Dlt698TypeSpec.Structure(
            Member("", Unsigned()),
            Member("", DoubleLongUnsigned("", -1)),
            Member("", DoubleLongUnsigned("", -1)),
            Member("设置方式", Dlt698TypeSpec.Enum(0, "自动", 1, "手动")));
    }

    private static Dlt698TypeSpec CreateSetIdType() {
        return Dlt698TypeSpec.Enum(0, "", 1, "");
    }

    private static Dlt698TypeSpec CreateStatusType() {
        return Dlt698TypeSpec.Enum(0, "Valid", 2, "Applying", 3, "Executing", 4, "Used");
    }

    /// <summary>
    /// Adds the same set of extra attribute types to every DER province, so they apply regardless
    /// of region. Each call builds fresh type objects for each province.
    /// </summary>
    private static void AddStandardExtraAttributes(Dictionary<string, Dictionary<string, Dlt698AttributeEntry>> result) {
        foreach (string p in ProvinceEntries.Keys) {
            AddAttribute(result, p, 0x4600, 0x03, "日期时间状态源选择", Dlt698TypeSpec.Enum(1, "时钟芯片", 2, "NTP授时"));
            AddAttribute(result, p, 0x4600, 0x09, "公网通信流量配置表", CreateTrafficConfigType());
            AddAttribute(result, p, 0x4823, 0x02, "二类费率的计费模型", CreateFeeModelType());
            AddAttribute(result, p, 0x4825, 0x02, "", CreateFeeRuleType());
            AddAttribute(result, p, 0x4826, 0x02, "告警事件清单", CreateAlarmEventListType());
            AddAttribute(result, p, 0x4826, 0x04, "电容器过压投入保护", Dlt698TypeSpec.Enum(0, "", 1, ""));
            AddAttribute(result, p, 0x4826, 0x05, "过压投入门限", CreateOvervoltageThresholdType());
            AddAttribute(result, p, 0x4826, 0x06, "电容器保护投入状态", Dlt698TypeSpec.Enum(0, "失效", 1, "生效"));
            AddAttribute(result, p, 0x4826, 0x07, "保护恢复条件", CreateRecoverConditionType());
            AddAttribute(result, p, 0x4826, 0x08, "保护功能参数表", CreateProtectionParameterType());
            AddAttribute(result, p, 0x4826, 0x09, "动作状态表", CreateActionStateType());
            AddAttribute(result, p, 0x4826, 0x0A, "", CreateCapacitorParameterType());
            // Several entries are arrays of a structure. The element type comes from the same
            // factory used for the matching method parameters, for example 0x4827 attribute 2 and
            // method 128.
            AddAttribute(result, p, 0x4827, 0x02, "", Dlt698TypeSpec.Array(CreateCompensationEntryType(), null));
            AddAttribute(result, p, 0x4827, 0x03, "", Dlt698TypeSpec.Enum(0, "", 1, "", 2, "", 3, ""));
            AddAttribute(result, p, 0x4827, 0x04, "", Dlt698TypeSpec.Enum(0, "", 1, "", 2, "", 3, ""));
            AddAttribute(result, p, 0x3092, 0x02, "事件阈值参数", Dlt698TypeSpec.Array(CreateEventThresholdRecordType(), null));
            AddAttribute(result, p, 0x3093, 0x02, "事件阈值参数", Dlt698TypeSpec.Array(CreateEventStatusRecordType(), null));
            AddAttribute(result, p, 0x3094, 0x06, "", CreateThresholdTableType());
            AddAttribute(result, p, 0x3097, 0x02, "", CreateEventRecordType());
            AddAttribute(result, p, 0x3361, 0x02, "", CreateEventSwitchRecordType());
            AddAttribute(result, p, 0x3362, 0x02, "", CreateEventThresholdRecordType());
            AddAttribute(result, p, 0x3363, 0x02, "", CreateEventStatusRecordType());
            AddAttribute(result, p, 0x331E, 0x02, "", CreateEventBitRecordType());
            AddAttribute(result, p, 0x340A, 0x02, "事件阈值参数", Dlt698TypeSpec.Array(CreateEventSourceRecordType(), null));
            AddAttribute(result, p, 0x3353, 0x02, "", CreateEventSourceRecordType());
        }
    }

    /// <summary>
    /// Registers parameter types for methods 127 to 132 of several OIs for every DER province.
    /// </summary>
    private static void AddStandardMethodParameters(Dictionary<string, Dictionary<string, Dlt698TypeSpec>> result) {
        foreach (string p in ProvinceEntries.Keys) {
            AddMethod(result, p, 0x4600, 127, Dlt698TypeSpec.Structure(
                Member("", OctetString()),
                Member("", Dlt698TypeSpec.Enum(1, "", 2, ""))));
            AddMethod(result, p, 0x4600, 128, Dlt698TypeSpec.Structure(
                Member("", OctetString()),
                Member("", Dlt698TypeSpec.Enum(1, "", 2, "", 3, ""))));
            AddMethod(result, p, 0x4820, 127, Dlt698TypeSpec.Enum(0, "", 1, "备用套日时段表方式(电表)"));
            AddMethod(result, p, 0x4820, 128, CreateShortNameProvinceAttributeType(false));
            // Zhejiang gets no parameter type for 0x4820 method 132, so GetMethodParameterType
            // falls through to the standard catalog there.
            if (!string.Equals(p, "浙江省", StringComparison.OrdinalIgnoreCase)) {
                AddMethod(result, p, 0x4820, 132, CreateTariffSwitchParameterType());
            }
            AddMethod(result, p, 0x4822, 127, Dlt698TypeSpec.Array(CreateFeeModelType(), null));
            AddMethod(result, p, 0x4822, 128, Dlt698TypeSpec.Array(LongUnsigned(), null));
            AddMethod(result, p, 0x4822, 129, ResultType());
            AddMethod(result, p, 0x4824, 127, Dlt698TypeSpec.Array(CreateFeeRuleType(), null));
            AddMethod(result, p, 0x4824, 128, Dlt698TypeSpec.Array(LongUnsigned(), null));
            AddMethod(result, p, 0x4824, 129, ResultType());
            AddMethod(result, p, 0x4827, 128, CreateCompensationEntryType());
        }
        // Must run after the loop. It replaces Zhejiang's 0x4820/128 entry with the preset-flags
        // variant, and if it ran first the loop would overwrite it. If Zhejiang were missing from
        // ProvinceEntries, AddMethod would still create its map.
        AddMethod(result, "浙江省", 0x4820, 128, CreateShortNameProvinceAttributeType(true));
    }

    private static void AddStandardRecordColumns(Dictionary<string, Dictionary<string, Dlt698TypeSpec>> result) {
        // Only the Heilongjiang override of column 0x2024 attribute 2 inside record 0x3504 is
        // defined.
        AddRecordColumn(result, "黑龙江省", 0x3504, 0x2024, 2, Dlt698TypeSpec.Enum(0, "未配置", 1, "已配置"));
    }

    /// <summary>
    /// Array of configuration records. The last member of each record is itself an array of
    /// three-member items.
    /// </summary>
    private static Dlt698TypeSpec CreateTrafficConfigType() {
        Dlt698TypeSpec item = Dlt698TypeSpec.Structure(
            Member("", CodeType("")),
            Member("有功功率单位换算及小数位数", Dlt698TypeSpec.Enum(1, "", 2, "", 3, "")),
            Member("有功功率倍率值(功率组合", FlagsType("")));
        return Dlt698TypeSpec.Array(Dlt698TypeSpec.Structure(
            Member("", LongUnsigned()),
            Member("", Typed("")),
            Member("", CreateValidityType()),
            Member("", Typed("", "")),
            Member("", Dlt698TypeSpec.Array(item, null))), null);
    }

    /// <summary>
    /// Nested structure: a header with status and validity, then an array of rules. Each rule holds
    /// four octet strings and an array of selector/flag pairs.
    /// </summary>
    private static Dlt698TypeSpec CreateFeeModelType() {
        Dlt698TypeSpec codes = Dlt698TypeSpec.Structure(
            Member("", OctetString()),
            Member("", OctetString()),
            Member("", OctetString()),
            Member("", OctetString()));
        Dlt698TypeSpec selection = Dlt698TypeSpec.Structure(
            Member("有功功率单位换算及小数位数", CreateOadSelector(false)),
            Member("有功功率倍率值(功率组合", FlagsType("")));
        Dlt698TypeSpec rule = Dlt698TypeSpec.Structure(
            Member("", Dlt698TypeSpec.Enum(0, "", 1, "", 2, "", 3, "")),
            Member("", codes),
            Member("", Dlt698TypeSpec.Array(selection, null)));
        return Dlt698TypeSpec.Structure(
            Member("", LongUnsigned()),
            Member("状态", CreateStatusType()),
            Member("", CreateValidityType()),
            Member("", Typed("")),
            Member("", Dlt698TypeSpec.Array(rule, null)));
    }

    /// <summary>
    /// Like the fee model but without status; its selector uses the extended seven-value enum.
    /// </summary>
    private static Dlt698TypeSpec CreateFeeRuleType() {
        Dlt698TypeSpec selection = Dlt698TypeSpec.Structure(
            Member("有功功率单位换算及小数位数", CreateOadSelector(true)),
            Member("有功功率倍率值(功率组合", FlagsType("")));
        Dlt698TypeSpec rule = Dlt698TypeSpec.Structure(
            Member("", CodeType("")),
            Member("", Dlt698TypeSpec.Array(selection, null)));
        return Dlt698TypeSpec.Structure(
            Member("", LongUnsigned()),
            Member("", CreateValidityType()),
            Member("", Typed("")),
            Member("", Typed("")),
            Member("", Dlt698TypeSpec.Array(rule, null)));
    }

    private static Dlt698TypeSpec CreateAlarmEventListType() {
        return Dlt698TypeSpec.Array(Dlt698TypeSpec.Structure(
            Member("", Dlt698TypeSpec.Enum(0, "", 1, "", 2, "", 3, "", 4, "", 5, "", 6, "", 7, "")),
            Member("", OctetString()),
            Member("", Dlt698TypeSpec.Enum(0, "", 1, ""))), null);
    }

    private static Dlt698TypeSpec CreateOvervoltageThresholdType() {
        return Dlt698TypeSpec.Array(Dlt698TypeSpec.Structure(
            Member("", Typed("", "")),
            Member("", Typed("", "")),
            Member("", Typed("", "")),
            Member("", Typed("", ""))), null);
    }

    private static Dlt698TypeSpec CreateRecoverConditionType() {
        return Dlt698TypeSpec.Array(Dlt698TypeSpec.Structure(
            Member("", LongUnsigned("", 0)),
            Member("", CodeType(""))), null);
    }

    /// <summary>
    /// Three numeric fields: one long-unsigned with scaler 0 and two double-long-unsigned with
    /// scaler -1.
    /// </summary>
    private static Dlt698TypeSpec CreateProtectionParameterType() {
        return Dlt698TypeSpec.Structure(
            Member("", LongUnsigned("", 0)),
            Member("", DoubleLongUnsigned("", -1)),
            Member("", DoubleLongUnsigned("", -1)));
    }

    private static Dlt698TypeSpec CreateActionStateType() {
        return Dlt698TypeSpec.Structure(
            Member("", LongUnsigned("", 0)),
            Member("", ScaledValue("", -3)));
    }

    /// <summary>
    /// The scalers here are -4, 0, -1, 0 and -1, in member order.
    /// </summary>
    private static Dlt698TypeSpec CreateCapacitorParameterType() {
        return Dlt698TypeSpec.Structure(
            Member("", SequenceValue("", -4)),
            Member("", LongUnsigned("", 0)),
            Member("", ScaledValue("", -1)),
            Member("", LongUnsigned("", 0)),
            Member("", ScaledValue("", -1)));
    }

    private static Dlt698TypeSpec CreateCompensationEntryType() {
        return Dlt698TypeSpec.Structure(
            Member("", LongUnsigned()),
            Member("", DoubleLongUnsigned("", -1)),
            Member("", Dlt698TypeSpec.Simple("", "", null, null)),
            Member("", Typed("")),
            Member("", Typed("")));
    }

    private static Dlt698TypeSpec CreateThresholdTableType() {
        return Dlt698TypeSpec.Array(Dlt698TypeSpec.Structure(
            Member("", CreateSourceTypeEnum()),
            Member("", Dlt698TypeSpec.Enum(1, "", 2, "")),
            Member("", FlagsType("")),
            Member("", LongUnsigned("", 0))), null);
    }

    /// <summary>
    /// Most event record types below share the same five leading members: index, start, end, source
    /// or typed field, and report-state list. Only the trailing members differ.
    /// </summary>
    private static Dlt698TypeSpec CreateEventRecordType() {
        return Dlt698TypeSpec.Structure(
            EventIndexMember(),
            EventStartMember(),
            EventEndMember(),
            Member("", Typed("")),
            ReportStateMember(),
            Member("", CreateSourceTypeEnum()));
    }

    private static Dlt698TypeSpec CreateEventSwitchRecordType() {
        return Dlt698TypeSpec.Structure(
            EventIndexMember(),
            EventStartMember(),
            EventEndMember(),
            EventSourceMember(),
            ReportStateMember(),
            Member("", CreateEventTypeEnum()),
            Member("有功功率单位换算及小数位数", Dlt698TypeSpec.Enum(1, "打开", 2, "OAD1", 3, "OAD2", 4, "OAD3", 5, "OAD4", 6, "", 7, "备用套日时段表方式(电表)")),
            Member("有功功率倍率值(功率组合", FlagsType("")));
    }

    private static Dlt698TypeSpec CreateEventThresholdRecordType() {
        return Dlt698TypeSpec.Structure(
            EventIndexMember(),
            EventStartMember(),
            EventEndMember(),
            EventSourceMember(),
            ReportStateMember(),
            Member("", CreateEventTypeEnum()),
            Member("有功功率单位换算及小数位数", CreateOadSelector(false)),
            Member("", Dlt698TypeSpec.Enum(1, "已配置", 2, "未配置")),
            Member("", Dlt698TypeSpec.Enum(0, "", 1, "", 2, "", 3, "", 4, "", 5, "", 6, "")));
    }

    private static Dlt698TypeSpec CreateEventStatusRecordType() {
        return Dlt698TypeSpec.Structure(
            EventIndexMember(),
            EventStartMember(),
            EventEndMember(),
            EventSourceMember(),
            ReportStateMember(),
            Member("", Typed("")),
            Member("", Dlt698TypeSpec.Enum(0, "", 1, "", 2, "")));
    }

    private static Dlt698TypeSpec CreateEventBitRecordType() {
        Dlt698TypeSpec selection = Dlt698TypeSpec.Structure(
            Member("有功功率单位换算及小数位数", CreateOadSelector(true)),
            Member("有功功率倍率值(功率组合", FlagsType("")));
        return Dlt698TypeSpec.Structure(
            EventIndexMember(),
            EventStartMember(),
            EventEndMember(),
            EventSourceMember(),
            ReportStateMember(),
            Member("", Dlt698TypeSpec.BitString(0, "", 1, "", 2, "", 3, "", 4, "")),
            Member("", selection));
    }

    private static Dlt698TypeSpec CreateEventSourceRecordType() {
        return Dlt698TypeSpec.Structure(
            EventIndexMember(),
            EventStartMember(),
            EventEndMember(),
            Member("", Typed("")),
            ReportStateMember(),
            Member("", Dlt698TypeSpec.Enum(0, "", 1, "")),
            Member("有功功率单位换算及小数位数", Dlt698TypeSpec.Enum(1, "", 2, "", 3, "")),
            Member("有功功率倍率值(功率组合", FlagsType("")));
    }

    /// <summary>
    /// true gives Zhejiang's seven-value selector and a choice-wrapped enum. false gives the
    /// five-value OAD selector and a plain flags type.
    /// </summary>
    private static Dlt698TypeSpec CreateShortNameProvinceAttributeType(bool presetAlarmFlags) {
        Dlt698TypeSpec omdFlags = presetAlarmFlags
            ? Dlt698TypeSpec.Enum(0, "关闭", 1, "打开", 2, "OAD1", 3, "OAD2", 4, "OAD3", 5, "OAD4", 6, "OAD5")
            : CreateOadSelector(false);
        Dlt698TypeSpec statusWord = presetAlarmFlags
            ? Dlt698TypeSpec.Choice(22, Dlt698TypeSpec.Enum(0, "", 1, ""))
            : FlagsType("");
        return Dlt698TypeSpec.Structure(
            Member("有功功率单位换算及小数位数", omdFlags),
            Member("有功功率倍率值(功率组合", statusWord)
        );
    }

    /// <summary>
    /// The third member is a choice between tag 21 (scaler -4) and tag 18 (long-unsigned, scaler
    /// 0).
    /// </summary>
    private static Dlt698TypeSpec CreateTariffSwitchParameterType() {
        return Dlt698TypeSpec.Structure(
            Member("", Dlt698TypeSpec.Enum(0, "节假日方式2", 1, "周休日方式2")),
            Member("", DoubleLongUnsigned("", -1)),
            Member("", Dlt698TypeSpec.Choice(
                21, Dlt698TypeSpec.Simple("", "", -4, null),
                18, Dlt698TypeSpec.Simple("long-unsigned", "", 0, null))));
    }

    private static Dlt698TypeSpec CreateValidityType() {
        // Includes 255 as a separate value beyond the 1–3 range.
        return Dlt698TypeSpec.Enum(1, "", 2, "", 3, "", 255, "无效");
    }

    /// <summary>
    /// extended adds values 6 and 7 to the five-value selector. Callers pass true for fee rules and
    /// bit-event records and false elsewhere.
    /// </summary>
    private static Dlt698TypeSpec CreateOadSelector(bool extended) {
        if (!extended) {
            return Dlt698TypeSpec.Enum(1, "打开", 2, "OAD1", 3, "OAD2", 4, "OAD3", 5, "OAD4");
        }
        return Dlt698TypeSpec.Enum(1, "打开", 2, "OAD1", 3, "OAD2", 4, "OAD3", 5, "OAD4", 6, "", 7, "");
    }

    private static Dlt698TypeSpec CreateEventTypeEnum() {
        return Dlt698TypeSpec.Enum(0, "", 1, "", 2, "", 3, "", 4, "", 5, "", 6, "", 7, "", 8, "");
    }

    private static Dlt698TypeSpec CreateSourceTypeEnum() {
        return Dlt698TypeSpec.Enum(1, "", 2, "", 3, "", 4, "");
    }

    /// <summary>
    /// These member helpers return a new member for each call, so each record structure gets its
    /// own member objects.
    /// </summary>
    private static Dlt698MemberSpec EventIndexMember() {
        return Member("", SequenceValue());
    }

    private static Dlt698MemberSpec EventStartMember() {
        return Member("", Typed(""));
    }

    private static Dlt698MemberSpec EventEndMember() {
        return Member("", Typed(""));
    }

    private static Dlt698MemberSpec EventSourceMember() {
        return Member("", Typed(""));
    }

    private static Dlt698MemberSpec ReportStateMember() {
        return Member("", CreateReportStateList());
    }

    private static Dlt698TypeSpec CreateReportStateList() {
        // Report state is an array of one typed element; Array's second argument is always null in
        // this class.
        return Dlt698TypeSpec.Array(Typed(""), null);
    }

    /// <summary>
    /// FlagsType and CodeType only differ from Typed by name; the note is passed straight through.
    /// </summary>
    private static Dlt698TypeSpec FlagsType(string note = null) {
        return Typed("", note);
    }

    private static Dlt698TypeSpec CodeType(string note) {
        return Typed("", note);
    }

    private static Dlt698TypeSpec ResultType() {
        return Typed("");
    }

    private static Dlt698TypeSpec OctetString() {
        return Typed("octet-string");
    }

    private static Dlt698TypeSpec Unsigned() {
        // Unsigned has no unit, scaler or note, unlike the long-unsigned helpers that accept a
        // unit and scaler.
        return Dlt698TypeSpec.Simple("unsigned", null, null, null);
    }

    private static Dlt698TypeSpec LongUnsigned(string unit = null, int? scaler = null) {
        return Dlt698TypeSpec.Simple("long-unsigned", unit, scaler, null);
    }

    private static Dlt698TypeSpec ScaledValue(string unit = null, int? scaler = null) {
        return Dlt698TypeSpec.Simple("", unit, scaler, null);
    }

    private static Dlt698TypeSpec DoubleLongUnsigned(string unit = null, int? scaler = null) {
        return Dlt698TypeSpec.Simple("double-long-unsigned", unit, scaler, null);
    }

    private static Dlt698TypeSpec SequenceValue(string unit = null, int? scaler = null) {
        return Dlt698TypeSpec.Simple("", unit, scaler, null);
    }

    /// <summary>
    /// All simple types built here go through Dlt698TypeSpec.Simple(typeName, unit, scaler, note).
    /// </summary>
    private static Dlt698TypeSpec Typed(string typeName, string note = null) {
        return Dlt698TypeSpec.Simple(typeName, null, null, note);
    }

    private static Dlt698MemberSpec Member(string name, Dlt698TypeSpec type) {
        return Dlt698MemberSpec.Create(name, type);
    }

    /// <summary>
    /// Resolves one attribute into a member with a source tag, trying in order: the province table,
    /// a name from the province Detail text, the OI object's own attribute, the inherited
    /// interface-class attribute, and then the standard catalog. It returns null if all miss.
    /// </summary>
    public static Dlt698EffectiveMember ResolveAttribute(string province, ushort oi, byte attributeId) {
        string normalizedProvince = NormalizeProvince(province);
        Dlt698OiEntry root = Dlt698Catalog.GetOi(oi);
        // An OI missing from the generic catalog gets ClassId 0 in every result.
        byte classId = root?.ClassId ?? 0;
        string key = BuildAttributeKey(oi, attributeId);

        // Hand-written province entries win and are tagged ProvinceExtension with the province
        // display name.
        if (ProvinceAttributes.TryGetValue(normalizedProvince, out var map) && map.TryGetValue(key, out var pAttr)) {
            return new Dlt698EffectiveMember {
                MemberKind = Dlt698EffectiveMemberKind.Attribute,
                MemberId = attributeId,
                Name = pAttr.Name,
                Type = pAttr.Type,
                SourceKind = Dlt698MemberSourceKind.ProvinceExtension,
                SourceName = GetProvinceDisplayName(normalizedProvince),
                ClassId = classId
            };
        }

        // A Detail name alone is enough to claim the member for the province. Its type is borrowed
        // from the OI object's attribute, then from the standard catalog, and may stay null.
        string extractedName = GetInterfaceAttributeName(province, oi, attributeId);
        if (!string.IsNullOrWhiteSpace(extractedName)) {
            Dlt698TypeSpec t = ResolveObjectSpecificAttributeType(root, attributeId);
            if (t == null) {
                t = Dlt698StandardSemanticCatalog.GetAttribute(oi, attributeId)?.Type;
            }
            return new Dlt698EffectiveMember {
                MemberKind = Dlt698EffectiveMemberKind.Attribute,
                MemberId = attributeId,
                Name = extractedName,
                Type = t,
                SourceKind = Dlt698MemberSourceKind.ProvinceExtension,
                SourceName = GetProvinceDisplayName(normalizedProvince),
                ClassId = classId
            };
        }

        // The OI object's attribute name gets "(只读)" or "(读写)" appended from its ReadOnly flag, so
        // "费率表" becomes "费率表(读写)" when writable.
        if (root?.Attributes != null && root.Attributes.TryGetValue(attributeId, out var objAttr)) {
            return new Dlt698EffectiveMember {
                MemberKind = Dlt698EffectiveMemberKind.Attribute,
                MemberId = attributeId,
                Name = objAttr.Name + (objAttr.ReadOnly ? "(只读)" : "(读写)"),
                Type = objAttr.Type,
                SourceKind = Dlt698MemberSourceKind.OiObject,
                SourceName = string.Format("OI {0:X4}", oi),
                ClassId = classId
            };
        }

        // For interface-class attributes, a type is built from the inherited type name and note,
        // and the note is also exposed on the member.
        Dlt698InterfaceAttribute interfaceAttr = Dlt698Catalog.GetInheritedAttribute(root, attributeId);
        if (interfaceAttr != null) {
            return new Dlt698EffectiveMember {
                MemberKind = Dlt698EffectiveMemberKind.Attribute,
                MemberId = attributeId,
                Name = interfaceAttr.Name,
                Type = Dlt698TypeSpec.Simple(interfaceAttr.TypeName, null, null, interfaceAttr.Note),
                Note = interfaceAttr.Note,
                SourceKind = Dlt698MemberSourceKind.InterfaceClass,
                SourceName = string.Format("Class {0} 接口", classId),
                ClassId = classId
            };
        }

        // The standard catalog is the last source, tagged "标准".
        Dlt698AttributeEntry standard = Dlt698StandardSemanticCatalog.GetAttribute(oi, attributeId);
        if (standard != null) {
            return new Dlt698EffectiveMember {
                MemberKind = Dlt698EffectiveMemberKind.Attribute,
                MemberId = attributeId,
                Name = standard.Name,
                Type = standard.Type,
                SourceKind = Dlt698MemberSourceKind.StandardGeneric,
                SourceName = "标准",
                ClassId = classId
            };
        }

        return null;
    }

    /// <summary>
    /// Resolves one method. The name comes from the province Detail text, the OI object, the
    /// inherited interface method, or the fixed names for ids 1 and 2. The parameter type is
    /// computed once and attached whichever name source wins.
    /// </summary>
    public static Dlt698EffectiveMember ResolveMethod(string province, ushort oi, byte methodId) {
        string normalizedProvince = NormalizeProvince(province);
        Dlt698OiEntry root = Dlt698Catalog.GetOi(oi);
        byte classId = root?.ClassId ?? 0;
        // Parameter type lookup is independent of the name source. A province table type can
        // therefore appear on a method whose name came from the OI object.
        Dlt698TypeSpec paramType = GetMethodParameterType(province, oi, methodId);

        string extractedName = GetInterfaceMethodName(province, oi, methodId);
        if (!string.IsNullOrWhiteSpace(extractedName)) {
            return new Dlt698EffectiveMember {
                MemberKind = Dlt698EffectiveMemberKind.Method,
                MemberId = methodId,
                Name = extractedName,
                ParameterType = paramType,
                SourceKind = Dlt698MemberSourceKind.ProvinceExtension,
                SourceName = GetProvinceDisplayName(normalizedProvince),
                ClassId = classId
            };
        }

        if (root?.Methods != null && root.Methods.TryGetValue(methodId, out string om)) {
            // Looks up the method note only when the OI object lists the method, and uses null
            // when no note is recorded.
            string note = root.MethodNotes != null && root.MethodNotes.TryGetValue(methodId, out string on) ? on : null;
            return new Dlt698EffectiveMember {
                MemberKind = Dlt698EffectiveMemberKind.Method,
                MemberId = methodId,
                Name = om,
                ParameterType = paramType,
                Note = note,
                SourceKind = Dlt698MemberSourceKind.OiObject,
                SourceName = string.Format("OI {0:X4}", oi),
                ClassId = classId
            };
        }

        Dlt698InterfaceMethod inheritedMethod = Dlt698Catalog.GetInheritedMethod(root, methodId);
        if (inheritedMethod != null) {
            // Builds the note from parameter and return text. Parameter "OAD" with an empty Note
            // gives "参数: OAD"; both present gives "参数: OAD，返回: …"; an empty Parameter gives just
            // the Note.
            string note = string.IsNullOrEmpty(inheritedMethod.Parameter) ? inheritedMethod.Note 
                        : "参数: " + inheritedMethod.Parameter + (string.IsNullOrEmpty(inheritedMethod.Note) ? string.Empty : "，返回: " + inheritedMethod.Note);
            return new Dlt698EffectiveMember {
                MemberKind = Dlt698EffectiveMemberKind.Method,
                MemberId = methodId,
                Name = inheritedMethod.Name,
                ParameterType = paramType,
                Note = note,
                SourceKind = Dlt698MemberSourceKind.InterfaceClass,
                SourceName = string.Format("Class {0} 接口", classId),
                ClassId = classId
            };
        }

        // Ids 1 and 2 always resolve to fixed names, so a method list that includes them never
        // drops them.
        string standardName = methodId switch {
            1 => "Reset / 复位",
            2 => "Reboot / 重启",
            _ => null
        };
        if (standardName != null) {
            return new Dlt698EffectiveMember {
                MemberKind = Dlt698EffectiveMemberKind.Method,
                MemberId = methodId,
                Name = standardName,
                ParameterType = paramType,
                SourceKind = Dlt698MemberSourceKind.StandardGeneric,
                SourceName = "标准",
                ClassId = classId
            };
        }

        return null;
    }

    /// <summary>
    /// Gathers candidate ids from the interface class, the OI object, the standard catalog and the
    /// province sources, then resolves each one. The SortedSet removes duplicates and returns
    /// members in ascending id order.
    /// </summary>
    public static List<Dlt698EffectiveMember> GetEffectiveAttributes(string province, ushort oi) {
        Dlt698OiEntry root = Dlt698Catalog.GetOi(oi);
        // The interface class is looked up only for a known OI with a nonzero ClassId.
        Dlt698InterfaceClass iclass = root != null && root.ClassId > 0 ? Dlt698InterfaceClasses.Get(root.ClassId) : null;
        SortedSet<byte> ids = new SortedSet<byte>();
        if (iclass?.Attributes != null) {
            foreach (var attr in iclass.Attributes) ids.Add(attr.Id);
        }
        if (root?.Attributes != null) {
            foreach (byte id in root.Attributes.Keys) ids.Add(id);
        }
        foreach (byte id in Dlt698StandardSemanticCatalog.GetKnownAttributeIds(oi, root?.ClassId ?? 0)) {
            ids.Add(id);
        }
        // The province ids include both hand-written table keys and Detail markers. Duplicates
        // between them collapse in the set.
        foreach (byte id in GetExtractedProvinceAttributeIds(province, oi)) {
            ids.Add(id);
        }
        List<Dlt698EffectiveMember> list = new List<Dlt698EffectiveMember>();
        // Every id goes through ResolveAttribute, so precedence is the same as for single lookups.
        // Ids that resolve to null are skipped.
        foreach (byte id in ids) {
            Dlt698EffectiveMember m = ResolveAttribute(province, oi, id);
            if (m != null) list.Add(m);
        }
        return list;
    }

    /// <summary>
    /// Same merge as for attributes, but without standard-catalog ids. Ids 1 and 2 appear only when
    /// one of these sources lists them.
    /// </summary>
    public static List<Dlt698EffectiveMember> GetEffectiveMethods(string province, ushort oi) {
        Dlt698OiEntry root = Dlt698Catalog.GetOi(oi);
        Dlt698InterfaceClass iclass = root != null && root.ClassId > 0 ? Dlt698InterfaceClasses.Get(root.ClassId) : null;
        SortedSet<byte> ids = new SortedSet<byte>();
        if (iclass?.Methods != null) {
            foreach (var m in iclass.Methods) ids.Add(m.Id);
        }
        if (root?.Methods != null) {
            foreach (byte id in root.Methods.Keys) ids.Add(id);
        }
        foreach (byte id in GetExtractedProvinceMethodIds(province, oi)) {
            ids.Add(id);
        }
        List<Dlt698EffectiveMember> list = new List<Dlt698EffectiveMember>();
        foreach (byte id in ids) {
            Dlt698EffectiveMember m = ResolveMethod(province, oi, id);
            if (m != null) list.Add(m);
        }
        return list;
    }

    /// <summary>
    /// Returns the OI object's own attribute type, or null when the OI or attribute is unknown.
    /// </summary>
    private static Dlt698TypeSpec ResolveObjectSpecificAttributeType(Dlt698OiEntry root, byte attributeId) {
        if (root?.Attributes != null && root.Attributes.TryGetValue(attributeId, out var attr)) {
            return attr.Type;
        }
        return null;
    }

    /// <summary>
    /// Mirrors the Detail scan in GetMethodName, but returns null on a miss instead of falling back
    /// to the generic catalog.
    /// </summary>
    private static string GetInterfaceMethodName(string province, ushort oi, byte methodId) {
        Dlt698DerEntry entry = FindProvince(province, oi);
        if (entry == null || string.IsNullOrWhiteSpace(entry.Detail)) {
            return null;
        }
        foreach (Match item in MethodPattern.Matches(entry.Detail)) {
            if (byte.TryParse(item.Groups["id"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out byte id) && id == methodId) {
                return item.Groups["name"].Value.Trim();
            }
        }
        return null;
    }

    /// <summary>
    /// Lists attribute ids the province defines for one OI, from table keys first and then Detail
    /// markers. The list may contain duplicates, which callers remove.
    /// </summary>
    private static IEnumerable<byte> GetExtractedProvinceAttributeIds(string province, ushort oi) {
        string normalized = NormalizeProvince(province);
        // The prefix matches the key format exactly. For example, OI 0x4826 gives "4826/", so
        // "4826/10" yields 10 and keys of other OIs are ignored.
        string prefix = oi.ToString("X4", CultureInfo.InvariantCulture) + "/";
        List<byte> result = new List<byte>();
        if (ProvinceAttributes.TryGetValue(normalized, out var map)) {
            foreach (string key in map.Keys) {
                if (key.StartsWith(prefix, StringComparison.Ordinal) &&
                    byte.TryParse(key.Substring(prefix.Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out byte id)) {
                    result.Add(id);
                }
            }
        }
        Dlt698DerEntry entry = FindProvince(province, oi);
        if (entry != null && !string.IsNullOrWhiteSpace(entry.Detail)) {
            foreach (Match item in AttributePattern.Matches(entry.Detail)) {
                if (byte.TryParse(item.Groups["id"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out byte id)) {
                    result.Add(id);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Same as the attribute version, but uses the method parameter table and "方法NN/名称" markers.
    /// </summary>
    private static IEnumerable<byte> GetExtractedProvinceMethodIds(string province, ushort oi) {
        string normalized = NormalizeProvince(province);
        string prefix = oi.ToString("X4", CultureInfo.InvariantCulture) + "/";
        List<byte> result = new List<byte>();
        if (ProvinceMethodParameters.TryGetValue(normalized, out var map)) {
            foreach (string key in map.Keys) {
                if (key.StartsWith(prefix, StringComparison.Ordinal) &&
                    byte.TryParse(key.Substring(prefix.Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out byte id)) {
                    result.Add(id);
                }
            }
        }
        Dlt698DerEntry entry = FindProvince(province, oi);
        if (entry != null && !string.IsNullOrWhiteSpace(entry.Detail)) {
            foreach (Match item in MethodPattern.Matches(entry.Detail)) {
                if (byte.TryParse(item.Groups["id"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out byte id)) {
                    result.Add(id);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Normalized names already end in "省", so they come back unchanged. A bare name such as "江苏"
    /// would gain the suffix, and "标准" or empty gives "标准".
    /// </summary>
    private static string GetProvinceDisplayName(string normalized) {
        if (string.IsNullOrEmpty(normalized) || normalized == "标准") return "标准";
        return (normalized.EndsWith("省", StringComparison.Ordinal) ? normalized.Substring(0, normalized.Length - 1) : normalized) + "省";
    }
    /// <summary>
    /// Captures two characters after "属性" as the id and lazily takes the name up to the next
    /// attribute marker, method marker or the end. For example, in "属性02/名称：费率表(读写)方法01/名称：复位" it
    /// yields id "02" with name "费率表(读写)". Both ASCII and full-width colons are accepted, and "."
    /// does not cross a line break.
    /// </summary>
    private static readonly Regex AttributePattern = new Regex(
        @"属性(?<id>[0-9A-Fa-f]{2})/名称[:：](?<name>.*?)(?=属性[0-9A-Fa-f]{2}/名称[:：]|方法[0-9A-Fa-f]{2}/名称[:：]|$)",
        RegexOptions.Compiled);

    /// <summary>
    /// Same pattern as AttributePattern but keyed on "方法". In the example above it yields id "01"
    /// with name "复位".
    /// </summary>
    private static readonly Regex MethodPattern = new Regex(
        @"方法(?<id>[0-9A-Fa-f]{2})/名称[:：](?<name>.*?)(?=属性[0-9A-Fa-f]{2}/名称[:：]|方法[0-9A-Fa-f]{2}/名称[:：]|$)",
        RegexOptions.Compiled);

    /// <summary>
    /// These four initializers depend on each other's order: ProvinceEntries must be built before
    /// the three tables whose loaders enumerate its Keys. The two regexes above are initialized
    /// earlier still.
    /// </summary>
    private static readonly Dictionary<string, Dictionary<ushort, Dlt698DerEntry>> ProvinceEntries = LoadProvinceEntries();
    private static readonly Dictionary<string, Dictionary<string, Dlt698AttributeEntry>> ProvinceAttributes = LoadProvinceAttributes();
    private static readonly Dictionary<string, Dictionary<string, Dlt698TypeSpec>> ProvinceMethodParameters = LoadProvinceMethodParameters();
    private static readonly Dictionary<string, Dictionary<string, Dlt698TypeSpec>> ProvinceRecordColumns = LoadProvinceRecordColumns();
}
