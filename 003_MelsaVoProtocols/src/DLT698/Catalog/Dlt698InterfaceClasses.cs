/*
 * Holds a fixed, in-memory catalog of DL/T 698.45 interface classes, each with an ID, a name, a
 * note and lists of attribute and method descriptors. The static field initializer calls Build
 * once, when the type is first initialized. Build adds classes 0 through 29 in ascending order,
 * using DefineClass to wrap each one and the Attr and Method helpers, plus three shorthand
 * factories for recurring entries, to create the descriptors. After that the list is only read:
 * All hands it out as a read-only view and Get searches it by class ID. Callers need no call
 * order, because the list is complete before either member can run.
 */
using System.Collections.Generic;
using System.Linq;

namespace MelsaVo.Protocols.DLT698.Catalog;

/// <summary>
/// DL/T 698.45 接口类对象的属性、方法清单。
/// </summary>
public static class Dlt698InterfaceClasses
{
    /// <summary>
    /// Built exactly once, by the static initializer, before All or Get can be used. Both members
    /// read this same instance, so All returns the list object itself rather than a copy. Its order
    /// is the order of the Add calls in Build: ascending class ID from 0 to 29, 30 entries in all.
    /// If Build threw, the runtime would wrap the error in a TypeInitializationException, and every
    /// later use of this class would fail too.
    /// </summary>
    private static readonly List<Dlt698InterfaceClass> SAll = Build();

    /// <summary>
    /// 全部接口类对象。
    /// </summary>
    public static IReadOnlyList<Dlt698InterfaceClass> All => SAll;

    /// <summary>
    /// 指定类 ID 的接口类定义，未登记时返回 <c>null</c>。
    /// </summary>
    public static Dlt698InterfaceClass? Get(byte classId)
    {
        // Scans linearly from the front, so the first class whose ClassId matches wins. Nothing in
        // Build checks that class IDs are unique, and with a duplicate the later entry could never
        // be returned. Because entries are stored in ascending order, Get(7) compares eight
        // entries before it stops. Any byte with no entry, such as 30 or 255, makes FirstOrDefault
        // return the default for a reference type, which is null. Callers must handle that case
        // before reading Attributes or Methods.
        return SAll.FirstOrDefault(N => N.ClassId == classId);
    }

    /// <summary>
    /// Central factory for one catalog entry; all 30 entries in Build go through it. The methods
    /// parameter defaults to null, so a class can be declared with attributes only. Class 0 passes
    /// null explicitly, with the same effect.
    /// </summary>
    private static Dlt698InterfaceClass DefineClass(
        byte classId,
        string name,
        string? note,
        Dlt698InterfaceAttribute[]? attributes,
        Dlt698InterfaceMethod[]? methods = null)
    {
        // Null arrays become empty lists, so Attributes and Methods on every returned class are
        // non-null and can be enumerated without a check; class 0 therefore ends up with one
        // attribute and zero methods. A non-null array is copied by ToList into a new list in the
        // same element order, so the class owns its own list. classId, name and note are stored
        // unchanged, and note may be null.
        return new Dlt698InterfaceClass
        {
            ClassId = classId,
            Name = name,
            Note = note,
            Attributes = attributes?.ToList() ?? new List<Dlt698InterfaceAttribute>(),
            Methods = methods?.ToList() ?? new List<Dlt698InterfaceMethod>(),
        };
    }

    /// <summary>
    /// Shorthand for an attribute descriptor, used by almost every entry in Build. The type and
    /// access arguments are free-form text stored as given. Access appears as "r", "rw" and other
    /// strings. Type can be a single name or several alternatives joined by '|', as in class 7
    /// attribute 3. Nothing checks that the ID is unique within its class or that IDs rise; class
    /// 1, for example, lists IDs 1 to 9 followed by 30 and 31.
    /// </summary>
    private static Dlt698InterfaceAttribute Attr(byte id, string name, string type, string access, string? note = null)
    {
        // Each call returns a new object, and note stays null when the fifth argument is omitted.
        // Class 2 attribute 2 is written as a direct object initializer setting the same five
        // properties, which gives the same result as calling this helper.
        return new Dlt698InterfaceAttribute { Id = id, Name = name, TypeName = type, Access = access, Note = note };
    }

    /// <summary>
    /// Shorthand for a method descriptor. parameter holds the parameter type as text, for example
    /// "NULL", "OAD" or "Function-Unsigned16", and is not checked. Method IDs inside a class need
    /// not be contiguous: class 7 lists 1, 2, 4 and 5, and class 27 goes from 2 straight to 4.
    /// </summary>
    private static Dlt698InterfaceMethod Method(byte id, string name, string parameter, string? note = null)
    {
        // Like Attr, every call makes a fresh object. note stays null unless a fourth argument is
        // passed, as with class 9 method 8.
        return new Dlt698InterfaceMethod { Id = id, Name = name, Parameter = parameter, Note = note };
    }

    /// <summary>
    /// Builds attribute 1 with type Device-Status, access "r" and a fixed note. Every class from 1
    /// to 29 except class 21 takes its attribute 1 from here. Class 21 writes the same ID, name,
    /// type and access through Attr but leaves the note null. Class 0 defines its own attribute 1
    /// with a different name and type. Because this is a method and not a shared field, each class
    /// receives its own instance, so no two classes share an attribute object.
    /// </summary>
    private static Dlt698InterfaceAttribute LAStatusNoObserver()
        => Attr(1, "状态", "Device-Status", "r", "备注1");

    /// <summary>
    /// Builds method 1 with parameter type "NULL" and a fixed note. Most classes list it first, but
    /// classes 12, 19, 22, 23, 25, 26 and 27 declare their own method 1 through Method instead,
    /// with other parameter types and, for class 22, no note. Class 0 has no methods at all. Each
    /// call returns a separate instance.
    /// </summary>
    private static Dlt698InterfaceMethod TMReset()
        => Method(1, "复位", "NULL", "备注2");

    /// <summary>
    /// Builds method 2 with a string parameter and the same note text as the reset entry. Every
    /// class that has methods includes it as method 2, except classes 25 and 26, whose method lists
    /// hold only method 1. Like the other shorthand factories, it creates a new descriptor on each
    /// call, so entries can be changed per class without affecting others.
    /// </summary>
    private static Dlt698InterfaceMethod XMExtend()
        => Method(2, "扩展", "string", "备注2");

    /// <summary>
    /// 全类清单。
    /// </summary>
    private static List<Dlt698InterfaceClass> Build()
    {
        // Assembled in one pass: the position of each Add fixes the class's index in All and the
        // order in which Get searches. The entries are written in ascending ID order from 0 to 29,
        // and inside each entry attributes and methods keep the order of their array literals. No
        // sorting or de-duplication happens afterwards. A new class should therefore go where it
        // belongs in that order, with an ID not used yet, because Get returns only the first
        // match.
        var list = new List<Dlt698InterfaceClass>();

        // 类0
        list.Add(DefineClass(
            0,
            "本节所定义的接口类（ID：1～n）",
            "器件 ID 类。属性 1 为“器件 ID（Type-VisibleString）”，与其他类的状态属性不同。",
            new[] { Attr(1, "器件 ID", "VisibleString", "r") },
            null));

        // 类1
        list.Add(DefineClass(
            1,
            "数据交换管理 ID",
            "用于单台终端或面向终端（含电表/互感器等）通信模块进行单点交换的数据交换层接口类。" +
            "方法一 数据交换管理 ID（CS 码、CRC 码）：该方法用于数据交换管理层接口类使用，" +
            "由终端通信模块内部实现，其它通信模块只需按照 DL/T698.45 规定的传输帧格式组织报文即可。",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "类1属性2", "类1属性2类型", "rw", "类1属性2说明"),
                Attr(3, "接口模型扩展", "string", "r"),
                Attr(4, "类1属性4", "类1属性4类型", "rw", "类1属性4说明"),
                Attr(5, "类1属性5", "string", "r"),
                Attr(6, "类1属性6", "类1属性6类型", "rw", "类1属性6说明"),
                Attr(7, "类1属性7", "string", "r", "备注3"),
                Attr(8, "类1属性8", "类1属性8类型", "rw", "类1属性8说明"),
                Attr(9, "类1属性9", "string", "r", "备注3"),
                Attr(30, "类1属性30", "类型1", "rw"),
                Attr(31, "类1属性31", "类型1", "rw"),
            },
            new[] { TMReset(), XMExtend() }));

        // 类2
        list.Add(DefineClass(
            2,
            "数据交换存储管理",
            "类2说明",
            new[]
            {
                LAStatusNoObserver(),
                new Dlt698InterfaceAttribute
                {
                    Id = 2,
                    Name = "位/天",
                    TypeName = "unsigned8",
                    Access = "rw",
                    Note = "资源费“200天”子项交换记录数据存储管理对象属性",
                },
                Attr(3, "接口模型扩展", "string", "r", "用于一个接口类的扩展"),
                Attr(31, "类2属性31", "类2属性31类型", "rw"),
            },
            new[] { TMReset(), XMExtend() }));

        // 类3
        list.Add(DefineClass(
            3,
            "数据存储管理接口类",
            "数据存储管理接口类或事件记录类存储管理器",
            new[]
            {
                LAStatusNoObserver(),
                Attr(
                    2,
                    "数据块交换发送数据",
                    "unsigned16",
                    "rw",
                    "需要取得的数据最大值，不大于（ InBuffSize - OutBuffSize ）" +
                    "的值，其中 InBuffSize 表示RAM分区主报文中传输加密长度，" +
                    "OutBuffSize 表示RAM分区输出缓冲区长度"),
                Attr(3, "接口模型扩展", "string", "r"),
                Attr(31, "类3属性31", "类型1", "rw"),
            },
            new[] { TMReset(), XMExtend() }));

        // 类4
        list.Add(DefineClass(
            4,
            "数据交换存储服务类",
            "类4说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(
                    2,
                    "发送最大值",
                    "unsigned16",
                    "rw",
                    "微电网通道对象：代理服务对象中传输数据包长度（RAM分区主报文传输加密长度）必须" +
                    "大于等于本对象属性的 Amount 值。" +
                    "约定，下行 SRAM 单个数据包 ≤1216 字节（《易失性存储接口 ISRAM 数据交换数据要求》）"),
                Attr(3, "接口模型扩展", "string", "r"),
                Attr(31, "类4属性31", "类型1", "rw"),
            },
            new[] { TMReset(), XMExtend() }));

        // 类5
        list.Add(DefineClass(
            5,
            "数据交换与存储服务类",
            "类5说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "包发送", "unsigned16", "rw"),
                Attr(3, "块发送", "unsigned16", "rw"),
                Attr(4, "块返回", "unsigned16", "rw"),
                Attr(5, "发送队列容量", "unsigned16", "r", "接收队列：最小取得长度为127字节"),
                Attr(6, "接口模型扩展", "string", "r"),
            },
            new[] { TMReset(), XMExtend() }));

        // 类6
        list.Add(DefineClass(
            6,
            "数据交换存储管理对象",
            "类6说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "三相/单相/交直流最大值、中间特殊值、中间集合区间段(刀闸)标识", "string", "rw", "备注4"),
                Attr(3, "接口模型扩展", "string", "r"),
                Attr(31, "接口能力调试开关（用于硬件设计信号调试）", "unsigned8", "rw"),
            },
            new[] { TMReset(), XMExtend() }));

        // 类7
        list.Add(DefineClass(
            7,
            "实时事件数据分类",
            "类7说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "日期/时间", "OAD|MAC|MS|ICV|S|P|BD", "rw", "类7属性2说明"),
                Attr(3, "频率偏差", "RS485-Transaction|RS485-StreamingI|RS485-StreamingII|RS485-B|RS485-B-SD|RS485-TB", "访问权限3", "类7属性3说明"),
                Attr(4, "通信局域网络（二）法案失败阈值", "INTEGER", "rw", "备注5"),
                Attr(5, "通信码分衔接阈值", "INTEGER", "访问权限3", "备注6"),
                Attr(6, "信号中断开 1/ 2（启用打开）", "INTEGER", "访问权限3", "类7属性6说明"),
                Attr(7, "温度1-25", "int16", "rw", "类7属性7说明"),
                Attr(8, "安装接名", "int16", "访问权限3", "备注7"),
                Attr(9, "线路（完全）显示", "unsigned8", "访问权限3"),
                Attr(10, "组合合计正向电量", "unsigned32", "rw", "类7属性10说明"),
                Attr(11, "发送中国频率最大允许值", "double-long", "访问权限3"),
            },
            new[]
            {
                TMReset(),
                XMExtend(),
                Method(4, "类7方法4", "Function-Unsigned16", "类7方法4说明"),
                Method(5, "类7方法5", "Function-Unsigned16", "类7方法5说明"),
            }));

        // 类8
        list.Add(DefineClass(
            8,
            "实时负荷数据分类",
            "类8说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "通知总时间", "string", "访问权限3", "备注4"),
            },
            new[] { TMReset(), XMExtend() }));

        // 类9
        list.Add(DefineClass(
            9,
            "实时数据分类",
            "类9说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "电容量", "double-long-unsigned", "rw", "能量变送"),
                Attr(3, "频率偏差", "int64", "访问权限3", "类9属性3说明"),
                Attr(4, "信号中断开 1/ 2（启用打开）", "string", "访问权限3", "类9属性4说明"),
            },
            new[]
            {
                TMReset(),
                XMExtend(),
                Method(3, "共同接口相关按单点初始", "string", "类9方法3说明"),
                Method(4, "树（秒）跟踪相关（秒）", "string", "类9方法4说明"),
                Method(5, "选定分配等于申请测主值", "Function-Unsigned16", "类9方法5说明"),
                Method(7, "类9方法7", "类9方法7参数", "类9方法7说明"),
                Method(8, "类9方法8", "类型2"),
            }));

        // 类10
        list.Add(DefineClass(
            10,
            "历史数据建立（组）合",
            "重要降序说明：按交换来源（内部/外部）分表，" +
            "每条数据结构相同：基本数据（状态+幅度+类型+单位/精度）+ 相关标准时间（1-3）" +
            "+ 相关冻结时间（4-6）+ 相关冻结状态（7-9）+ 外部模块校验状态（10。不含上行衰减标志）" +
            "+ 留 1 位。方法 3 为历史/事件 OAD 读取（需 ST 接口上送支持）；方法 4 为通用 OAD 写入",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "类10属性2", "类10属性2类型", "访问权限3", "类10属性2说明"),
                Attr(3, "类10属性3", "类10属性3类型", "rw", "类10属性3说明"),
            },
            new[]
            {
                TMReset(),
                XMExtend(),
                Method(3, "历史/事件 OAD 读取", "类型2"),
            }));

        // 类11
        list.Add(DefineClass(
            11,
            "内部通信数据交换层",
            "注释：该分类是基于 pages/084 及 pages/085 上一节《通信内存统一约定（读取数据）》的补充"
            + "具体分层区分：内部存储管理层区分 RAM 分区（读及数据交换层）和监管日志 SRAM 分区（读交换），"
            + "需要按每个功能类型的性质区分算法机制。",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "类11属性2", "类11属性2类型", "访问权限4", "类11属性2说明"),
                Attr(3, "主报文使能区长度", "INTEGER", "rw", "备注5"),
                Attr(4, "插座读取主报文的加密区长度", "INTEGER", "访问权限3"),
            },
            new[] { TMReset(), XMExtend() }));

        // 类12
        list.Add(DefineClass(
            12,
            "防止抢答放机",
            "类12说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "抢答请求规则", "Device-Status", "r"),
                Attr(3, "抢答请求（引脚）", "Custom-Picture-Scramble-Time", "r"),
                Attr(4, "时间规则表", "Routing-Config-String-Encrypt", "访问权限3", "类12属性4说明"),
                Attr(5, "让子对象区-编码", "Picture-Scramble-Area_value", "rw", "备注8"),
                Attr(6, "让子对象区-编码-连续2分", "Picture-Scramble-Area_value", "rw", "备注9"),
                Attr(7, "让谢安书法家", "Scramble-Remote-Pressure", "rw", "备注10"),
                Attr(8, "早搏孤独", "Scramble-Remote-Pressure", "rw", "备注10"),
                Attr(9, "作为教室设备", "Scramble-Remote-Pressure", "rw", "备注10"),
                Attr(10, "去掉带上", "Scramble-Remote-Pressure", "rw", "备注10"),
                Attr(11, "校准使用", "Scramble-Remote-Pressure", "rw", "备注11"),
                Attr(12, "页面恒转换", "Scramble-Remote-Pressure", "rw", "备注11"),
                Attr(13, "空气更暗的", "Scramble-Remote-Pressure", "rw", "备注11"),
                Attr(14, "不展示影响", "Scramble-Remote-Pressure", "rw", "备注11"),
                Attr(15, "VOD照片点长截", "Scramble-Remote-Pressure", "rw", "备注10"),
                Attr(16, "Routing验证服务", "Scramble-Remote-Pressure", "rw", "备注10"),
                Attr(17, "返还案件", "Scramble-Remote-Pressure", "rw", "备注11"),
                Attr(18, "类12属性18", "Scramble-Remote-Pressure", "rw", "备注11"),
                Attr(19, "让谢展示图", "Time-Cron", "r"),
            },
            new[]
            {
                Method(1, "复位", "Custom-Picture-Scramble-Request", "备注2"),
                XMExtend(),
                Method(3, "抢答量转续", "Label-Data-Image"),
                Method(4, "抢答量获取", "disk_flash_read_picture_serial_number_data_request"),
            }));

        // 类13
        list.Add(DefineClass(
            13,
            "低压负荷控制管理接口类",
            "类13说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "附录1-遥控计案", "string", "访问权限3"),
                Attr(3, "模块时间", "DateTime-S", "rw", "类13属性3说明"),
                Attr(4, "实即扫描数据五秒", "BCD", "rw", "类13属性4说明"),
                Attr(5, "虚箱扫描指示", "DateTime-S", "rw", "类13属性5说明"),
            },
            new[]
            {
                TMReset(),
                XMExtend(),
                Method(3, "遥控面向应用市结构", "OAD"),
                Method(4, "报警软确认", "Double-Long-Unsigned"),
                Method(5, "平台城市系统设置", "OAD"),
                Method(6, "客户端", "Double-Long-Unsigned"),
                Method(7, "设置《新签员系统之内存》计费", "Double-Long-Unsigned"),
            }));

        // 类14
        list.Add(DefineClass(
            14,
            "两级（时段）低频标准场/故障报春报",
            "类14说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "两级低频标准（频率）启动", "string", "rw", "主合修改予备用"),
                Attr(3, "频率偏差", "Double-constant", "访问权限3", "类14属性3说明"),
            },
            new[]
            {
                TMReset(),
                XMExtend(),
                Method(3, "管理生效", "unsigned16", "数值，示例（根据类型）"),
                Method(4, "设置生态性", "Function-Unsigned16", "修改根据省如何做"),
            }));

        // 类15
        list.Add(DefineClass(
            15,
            "低频重起操作",
            "类15说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "低频重起操作（超时指示）", "DateTime-S", "rw", "标准不符合此定义"),
                Attr(3, "频率偏差", "float32", "访问权限3", "类15属性3说明"),
            },
            new[]
            {
                TMReset(),
                XMExtend(),
                Method(3, "版本九升级文件", "Downtime-Pager", "reason_code"),
                Method(4, "修改人数据", "Function-Unsigned16", "内部量-后端（比如eg:充电、COS提供不对/超出")
            }));

        // 类16
        list.Add(DefineClass(
            16,
            "遥测数据",
            "类16说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "设置上限（用                于遥控控制本地产品。数值，省内则示类模块）-上限加时和切在", "string", "rw", "类16属性2说明"),
                Attr(3, "频率偏差", "float32", "访问权限3", "类16属性3说明"),
            },
            new[]
            {
                TMReset(),
                XMExtend(),
                Method(3, "版本九升级文件", "string", "reason_code"),
                Method(4, "修改人数据", "Function-Unsigned16", "内部量-后端（比如eg:充电、COS提供不对/超出")
            }));

        // 类17
        list.Add(DefineClass(
            17,
            "分支设备",
            "类17说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "通道键值优先级(LSB)", "unsigned16", "访问权限3", "类17属性2说明"),
                Attr(3, "协议漏洞优先级(LSB)", "INTEGER", "访问权限3", "类17属性3说明"),
                Attr(4, "业务流程优先级(LSB)", "unsigned16", "r"),
            },
            new[]
            {
                TMReset(),
                XMExtend(),
                Method(3, "类17方法3", "类型2", "类17方法3说明"),
                Method(4, "类17方法4", "类型2", "类17方法4说明"),
                Method(5, "类17方法5", "类17方法5参数", "类17方法5说明"),
                Method(6, "类17方法6", "类17方法6参数"),
                Method(7, "省略人事件（通道）", "Terminal-Control-Remote-Control-Profit", "reason_code"),
                Method(8, "市场区域前端事件OPT", "类型2", "reason_code"),
            }));

        // 类18
        list.Add(DefineClass(
            18,
            "企业事业单位模块",
            "类18说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "遥控预置校验错误PDF参数上报(Bool型)", "INTEGER", "访问权限4", "类18属性2说明"),
                Attr(3, "数据校验点-上报统计和应用准确性率(Bool型)", "RS485-Packet-bool", "rw"),
            },
            new[]
            {
                TMReset(),
                XMExtend(),
                Method(3, "类18方法3", "类型2", "类18方法3说明"),
                Method(4, "类18方法4", "INTEGER", "类18方法4说明"),
                Method(5, "类18方法5", "类18方法5参数", "类18方法5说明"),
            }));

        // 类19
        list.Add(DefineClass(
            19,
            "企事业工商业任务",
            "类19说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "(UTF8)无历史数据", "Terminal-Enterprise-Instrument-Business-Remote-Isolation-String", "r"),
                Attr(3, "省市(在线中英补充)", "INTEGER", "r", "备注15"),
                Attr(4, "选择模块(合谨检验)", "类19属性4类型", "r"),
                Attr(5, "码体协议集(LTE)", "类19属性5类型", "r", "类19属性5说明"),
                Attr(6, "采集器词语(外置TM型)", "String", "r"),
                Attr(7, "采集周代表", "unsigned8", "访问权限3", "类19属性7说明"),
                Attr(8, "电气主商业模板0", "unsigned8", "访问权限3", "类19属性8说明"),
                Attr(9, "实体关联", "unsigned8", "访问权限3", "类19属性9说明"),
                Attr(10, "格式分秒", "RS485-Transaction|RS485-StreamingI|RS485-StreamingII|RS485-B|RS485-B-SD|RS485-TB", "访问权限3"),
                Attr(11, "企业事业单位业绩挖得数据集存储模件", "反RS485-Packet-unsigned8", "rw"),
                Attr(12, "高级用户校验+采集", "INTEGER", "rw", "类19属性12说明"),
            },
            new[]
            {
                Method(1, "复位", "类型2", "类19方法1说明"),
                XMExtend(),
                Method(3, "类19方法3", "类型2", "类19方法3说明"),
                Method(4, "类19方法4", "RS485-Transaction|RS485-StreamingI|RS485-StreamingII|RS485-B|RS485-B-SD|RS485-TB", "类19方法4说明"),
                Method(5, "类19方法5", "类型2", "类19方法5说明"),
                Method(6, "类19方法6", "类型2", "类19方法6说明"),
                Method(7, "停机情况", "类19方法7参数"),
            }));

        // 类20
        list.Add(DefineClass(
            20,
            "类20名称",
            "类20说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "类20属性2", "类20属性2类型", "r", "类20属性2说明"),
                Attr(3, "类20属性3", "INTEGER", "r", "类20属性3说明"),
                Attr(4, "类20属性4", "unsigned16", "rw"),
                Attr(5, "类20属性5", "int16", "r", "类20属性5说明"),
            },
            new[] { TMReset(), XMExtend() }));

        // 类21
        list.Add(DefineClass(
            21,
            "类21名称",
            "类21说明",
            new[]
            {
                Attr(1, "状态", "Device-Status", "r"),
                Attr(2, "类21属性2", "Device-Status", "r"),
                Attr(3, "类21属性3", "Device-Status", "r"),
                Attr(4, "类21属性4", "Device-Status", "r"),
                Attr(5, "类21属性5", "类型3", "访问权限4", "备注12"),
                Attr(6, "类21属性6", "类型3", "r", "备注12"),
                Attr(7, "类21属性7", "INTEGER", "r", "类21属性7说明"),
                Attr(8, "类21属性8", "INTEGER", "r", "类21属性8说明"),
                Attr(9, "类21属性9", "Device-Status", "r", "类21属性9说明"),
                Attr(10, "类21属性10", "Device-Status", "r"),
                Attr(11, "类21属性11", "Device-Status", "r"),
                Attr(12, "类21属性12", "Device-Status", "r"),
                Attr(13, "类21属性13", "RS485-Transaction|RS485-StreamingI|RS485-StreamingII|RS485-B|RS485-B-SD|RS485-TB", "r"),
                Attr(14, "类21属性14", "类型3", "访问权限4", "备注12"),
                Attr(15, "类21属性15", "类型3", "r", "备注12"),
                Attr(16, "类21属性16", "类型4", "访问权限5", "reason_code"),
                Attr(17, "类21属性17", "unsigned16", "访问权限5", "reason_code"),
                Attr(18, "类21属性18", "Device-Status", "访问权限5", "reason_code"),
                Attr(19, "类21属性19", "类型3", "访问权限5", "reason_code"),
                Attr(20, "类21属性20", "类型3", "访问权限5", "reason_code"),
                Attr(21, "类21属性21", "INTEGER", "访问权限5", "类21属性21说明"),
                Attr(22, "类21属性22", "类型4", "访问权限5", "reason_code"),
                Attr(23, "类21属性23", "类型3", "访问权限5", "reason_code"),
            },
            new[]
            {
                TMReset(),
                XMExtend(),
                Method(3, "类21方法3", "类21方法3参数", "备注13"),
                Method(4, "类21方法4", "类21方法4参数", "类21方法4说明"),
                Method(5, "类21方法5", "类型2", "类21方法5说明"),
                Method(6, "类21方法6", "类型5", "类21方法6说明"),
                Method(7, "类21方法7", "类型5", "reason_code"),
                Method(8, "类21方法8", "类型5", "reason_code"),
                Method(9, "类21方法9", "类型5", "reason_code"),
                Method(10, "类21方法10", "类型5", "reason_code"),
                Method(11, "类21方法11", "类型5", "reason_code"),
                Method(12, "类21方法12", "类型5", "reason_code"),
                Method(13, "类21方法13", "类型5", "reason_code"),
                Method(14, "类21方法14", "类型5", "reason_code"),
            }));

        // 类22
        list.Add(DefineClass(
            22,
            "类22名称",
            "类22说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "类22属性2", "unsigned16", "r", "类22属性2说明"),
                Attr(3, "类22属性3", "unsigned16", "r", "类22属性3说明"),
                Attr(4, "信号中断开 1/ 2（启用打开）", "string", "访问权限3", "类22属性4说明"),
                Attr(5, "类22属性5", "类22属性5类型", "rw", "备注12"),
            },
            new[]
            {
                Method(1, "复位", "Custom-Picture-Scramble-Request"),
                XMExtend(),
                Method(3, "类22方法3", "类22方法3参数"),
            }));

        // 类23
        list.Add(DefineClass(
            23,
            "类23名称",
            "类23说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "类23属性2", "类23属性2类型", "访问权限4", "类23属性2说明"),
                Attr(3, "类23属性3", "类型6", "rw", "备注8"),
                Attr(4, "类23属性4", "类型6", "rw", "备注9"),
                Attr(5, "类23属性5", "类型6", "rw", "备注8"),
                Attr(6, "类23属性6", "类型6", "rw", "备注9"),
                Attr(7, "类23属性7", "类型7", "rw", "备注10"),
                Attr(8, "类23属性8", "类型7", "rw", "备注11"),
                Attr(9, "类23属性9", "类型7", "rw", "备注10"),
                Attr(10, "类23属性10", "类型7", "rw", "备注11"),
                Attr(11, "类23属性11", "类型6", "rw", "类23属性11说明"),
                Attr(12, "类23属性12", "类型6", "rw", "备注8"),
                Attr(13, "类23属性13", "unsigned16", "访问权限3", "类23属性13说明"),
                Attr(14, "类23属性14", "类型8", "访问权限3", "类23属性14说明"),
                Attr(15, "类23属性15", "类型8", "访问权限3", "类23属性15说明"),
                Attr(16, "类23属性16", "INTEGER", "rw", "类23属性16说明"),
                Attr(17, "类23属性17", "INTEGER", "rw", "类23属性17说明"),
                Attr(18, "接口模型扩展", "类23属性18类型", "r"),
            },
            new[]
            {
                Method(1, "类23方法1", "类型2", "类23方法1说明"),
                XMExtend(),
                Method(3, "类23方法3", "类23方法3参数"),
                Method(4, "类23方法4", "类23属性2类型"),
                Method(5, "类23方法5", "类23方法5参数"),
            }));

        // 类24
        list.Add(DefineClass(
            24,
            "类24名称",
            "类24说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "频率偏差", "RS485-Transaction|RS485-StreamingI|RS485-StreamingII|RS485-B|RS485-B-SD|RS485-TB", "访问权限3"),
                Attr(3, "通信局域网络（二）法案失败阈值", "INTEGER", "rw", "类24属性3说明"),
                Attr(4, "通信码分衔接阈值", "INTEGER", "访问权限3", "备注6"),
                Attr(5, "信号中断开 1/ 2（启用打开）", "类24属性5类型", "访问权限3"),
                Attr(6, "类24属性6", "类型9", "rw", "类24属性6说明"),
                Attr(7, "类24属性7", "类型9", "rw"),
                Attr(8, "类24属性8", "类型9", "rw"),
                Attr(9, "类24属性9", "类型9", "rw"),
                Attr(10, "温度1-25", "类24属性10类型", "rw", "类24属性10说明"),
                Attr(11, "安装接名", "int16", "访问权限3", "备注7"),
                Attr(12, "线路（完全）显示", "unsigned8", "访问权限3"),
                Attr(14, "组合合计正向电量", "类24属性14类型", "rw"),
                Attr(15, "发送中国频率最大允许值", "double-long", "访问权限3"),
            },
            new[]
            {
                TMReset(),
                XMExtend(),
                Method(4, "类7方法4", "Function-Unsigned16"),
                Method(5, "类7方法5", "Function-Unsigned16"),
            }));

        // 类25
        list.Add(DefineClass(
            25,
            "类25名称",
            "类25说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "类25属性2", "INTEGER", "访问权限3", "类25属性2说明"),
                Attr(3, "类25属性3", "类型10", "访问权限3", "备注14"),
                Attr(4, "类25属性4", "INTEGER", "访问权限3", "类25属性4说明"),
                Attr(5, "省市(在线中英补充)", "INTEGER", "r", "备注15"),
                Attr(6, "采集器词语(外置TM型)", "String", "r"),
                Attr(7, "类25属性7", "类25属性7类型", "rw"),
                Attr(8, "类25属性8", "类25属性8类型", "rw"),
                Attr(9, "类25属性9", "类25属性9类型", "rw", "类25属性9说明"),
                Attr(10, "类25属性10", "类25属性10类型", "rw"),
                Attr(11, "类25属性11", "Device-Status", "rw"),
                Attr(12, "(UTF8)无历史数据", "Terminal-Enterprise-Instrument-Business-Remote-Isolation-String", "r"),
                Attr(13, "类25属性13", "类25属性13类型", "rw"),
                Attr(14, "类25属性14", "类25属性14类型", "访问权限3", "类25属性14说明"),
                Attr(15, "类25属性15", "INTEGER", "r", "类25属性15说明"),
            },
            new[]
            {
                Method(1, "复位", "类型2", "类25方法1说明"),
            }));

        // 类26
        list.Add(DefineClass(
            26,
            "类26名称",
            "类26说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "类25属性2", "INTEGER", "访问权限3", "类26属性2说明"),
                Attr(3, "类25属性3", "类型10", "访问权限3", "备注14"),
                Attr(4, "类26属性4", "INTEGER", "访问权限3", "类26属性4说明"),
                Attr(5, "类26属性5", "Device-Status", "r"),
            },
            new[]
            {
                Method(1, "复位", "类型2", "类26方法1说明"),
            }));

        // 类27
        list.Add(DefineClass(
            27,
            "类27名称",
            "类27说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "类27属性2", "类27属性2类型", "访问权限4", "类27属性2说明"),
                Attr(3, "类27属性3", "类27属性3类型", "访问权限4", "类27属性3说明"),
                Attr(4, "类27属性4", "类27属性4类型", "访问权限4", "类27属性4说明"),
            },
            new[]
            {
                Method(1, "复位", "类型2", "类27方法1说明"),
                XMExtend(),
                Method(4, "类27方法4", "类27属性2类型"),
                Method(5, "类27方法5", "类27属性3类型"),
                Method(6, "类27方法6", "类27属性4类型"),
                Method(7, "类27方法7", "类型2"),
                Method(8, "类27方法8", "类型2"),
                Method(9, "类27方法9", "类型2"),
            }));

        // 类28
        list.Add(DefineClass(
            28,
            "类28名称",
            "类28说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "(UTF8)无历史数据", "Terminal-Enterprise-Instrument-Business-Remote-Isolation-String", "r"),
                Attr(3, "类28属性3", "INTEGER", "r", "类28属性3说明"),
                Attr(4, "类28属性4", "类28属性4类型", "rw"),
            },
            new[]
            {
                TMReset(),
                XMExtend(),
                Method(3, "类28方法3", "类型2"),
                Method(4, "类28方法4", "类型2"),
                Method(5, "类28方法5", "Device-Status", "备注13"),
            }));

        // 类29
        list.Add(DefineClass(
            29,
            "类29名称",
            "类29说明",
            new[]
            {
                LAStatusNoObserver(),
                Attr(2, "类29属性2", "String", "rw"),
                Attr(3, "类29属性3", "String", "rw"),
            },
            new[] { TMReset(), XMExtend() }));

        // Hands back the filled list, which becomes SAll. After this point nothing in the class
        // adds, removes or reorders entries, so the catalog stays exactly these 30 classes for as
        // long as the type is loaded.
        return list;
    }
}
