/*
 * Holds a fixed set of Chinese reference texts about DL/T 645-2007: frame layout, control codes,
 * timing, serial settings and data formats. Each entry is a Dlt645Section with a key, a title and
 * a body. Sections is built once, in the written order, through the private Section helper.
 */
using System.Collections.Generic;

namespace MelsaVo.Protocols.DLT645
{
    /// <summary>
    /// A plain holder with public setters. Entries in the shared Sections list can therefore be
    /// changed by any caller, even though the list itself is exposed read-only.
    /// </summary>
    public sealed class Dlt645Section
    {
        public string Key { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public static class Dlt645Reference
    {
        private static Dlt645Section Section(string key, string title, string text)
        {
            return new Dlt645Section { Key = key, Title = title, Text = text };
        }

        /// <summary>
        /// Keys are short labels, and the same text can appear in the key, title and body of
        /// different entries. The list keeps its written order, so code that shows it in sequence
        /// gets the order given here. The first key, "RawFrame", is the same string that
        /// BuildRequest reads as a parameter name.
        /// </summary>
        public static readonly IReadOnlyList<Dlt645Section> Sections = new List<Dlt645Section>
        {
            Section("RawFrame", "概述", "DL/T 645-2007 是中国电力行业常用的电表通信规约，帧中使用起始符 68H、结束符 16H。与 DL/T 645-1997 相比，2007 版新增了广播、自动上报、读取备用费率时段等特性，并对数据域进行了 Offset+0x33 编码。"),
            Section("frame", "一般帧格式", "帧格式：68H + A0A1A2A3A4A5 + 68H + C 域 + L 域 + DATA + CS + 16H。本工具界面中的“数据域”实际填写的是完整标准帧的十六进制字符串，而不是只有数据域部分。"),
            Section("requirement", "主要格式要求", "接收端不识别的帧应丢弃。DL/T 645 与 DL/T 1376 混合场景下可能出现 DL/T 1376 帧，解析时应跳过。所有长于 3 的字节先低字节后高字节发送。统计采样以 s 计；时间全部为 BCD 码。"),
            Section("enum", "数据类型枚举", "常见数据类型包括：1 digital、2 digital&BCD、3 ASCII、4 Hex bit field、6 BCD&float、7 BIN、8 BCD、9 float、10 float&float、11 digital&float、13 float&float&float、20 array&array、21 structure。"),
            Section("item", "数据项格式", "数据项包含英语名称、中文名称、数据项长度和数据项类型。数据项类型中区分字符串、BCD 码、Hex、二进制、浮点型以及 AR/ST 类型。"),
            Section("det", "详细数据格式定义", "IDENT、ADDR、TIME、STATUS、EVENT、ENERGY、DEMAND、V/A/W/VAR、PHASE 等都有具体字段定义。DL/T 645-2007 的地址和 BCD 数据均按 Offset+0x33 编码。"),
            Section("flow", "抄读流程", "1) 通信模块重启后先发送 FEH + 唤醒帧同步；2) 设备重新上电时发送校时开始命令；3) 主动下发命令后等待应答；4) 设备改变状态时上报事件并带时标。"),
            Section("timing", "通讯延时与超时", "发送确认暂定 2 秒超时；控制命令响应要求为 0 秒；广播延时为 100ms×设备地址末 2 位；设备上电初始化 10 秒；设备处理抄表命令 2 秒；数据应答间隔要求为 0 秒。"),
            Section("serial", "串行通信规定", "DL/T 645-2007 约定 1 个起始位、8 个数据位、1 个偶校验位、1 个停止位，不支持同步传输。误码应丢弃字符，等待 ≥80×T 可恢复帧同步。"),
            Section("command", "控制码与传输方向", "常见控制码：01 广播校时、08 广播命令、11 读数据、12 读后续、13 读通信地址、14 写数据、15 写通信地址、16 冻结命令、17 更改通讯速率。传输方向中，响应或后续帧为从站到主站。"),
            Section("data", "数据域格式", "读数据请求数据域固定为 4 字节 DATA ID；只读模块地址数据域固定为 6Eh；广播时间数据域固定为 6Ah；写器件地址数据域为 6 字节 Addr。"),
            Section("subseq", "后续帧传输", "当从站响应在主站重发前不能完成时，从站返回 AFN/F7=11（D7=1）后续帧标志；主站发送 AFN/F1=11（D7=1）确认接收帧并请求下一帧。"),
            Section("compat", "兼容性说明", "若主站支持 1997 版但从站只支持 2007 版，则只支持不依赖广播冻结的数据。新增数据项在确需更改格式时，新增对应 DI 或 DI1 标识，并保持包间独立。"),
            Section("power", "电表数据类型", "从电表向主站发送的数据主要分为说明、历史记录类、数值类三类。历史记录类按月，数值类按日或月。"),
            Section("energy", "电能量组合", "正组合无功、反组合无功等必须同时体现正反向数值。示例数据域为 33 33 33 33。"),
            Section("energy_value", "电能量示数", "每项电能量必须同时体现组合无功 1 与组合无功 2。数据项格式为当前正有功总、正有功费率 1..M 共 M+1 个数据项。")
        };
    }
}
