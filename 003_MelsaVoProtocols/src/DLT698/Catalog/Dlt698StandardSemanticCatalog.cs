/*
 * Builds five lookup tables, once, the first time the class is used. The tables give DLT698
 * attributes, method parameters and record columns a display name and a nested Dlt698TypeSpec
 * description, and the public methods answer lookups against them. Attribute and method queries
 * first try an entry keyed by the object identifier. If that misses, they fall back to an entry
 * keyed by the interface class that Dlt698Catalog.GetOi reports for that identifier. Keys pack the
 * numeric identifiers into a single integer by shifting, so every table is a flat dictionary. The
 * private builders only compose type trees from small factory helpers and never read the tables
 * themselves.
 */
using System.Collections.Generic;

namespace MelsaVo.Protocols.DLT698.Catalog
{
    /// <summary>
    /// Every caller shares one set of tables, and nothing in this file adds or removes entries
    /// after they are built. If any builder throws during that first use, the runtime wraps the
    /// exception in TypeInitializationException, and every later access to the class throws as
    /// well.
    /// </summary>
    public static class Dlt698StandardSemanticCatalog
    {
        /// <summary>
        /// Resolves an attribute in two steps. An entry registered for this exact identifier wins.
        /// Otherwise the identifier's interface class is taken from Dlt698Catalog, and the
        /// class-wide entry for the same attribute id is used. Example: for an identifier of class
        /// 7 asked for attribute 8, the identifier table misses, and the class lookup hits key (7
        /// &lt;&lt; 8) | 8 = 0x0708 = 1800. Returns null when the identifier is unknown to
        /// Dlt698Catalog or neither table holds the pair.
        /// </summary>
        public static Dlt698AttributeEntry GetAttribute(ushort oi, byte attributeId)
        {
            Dlt698AttributeEntry exact = GetOiAttribute(oi, attributeId);
            if (exact != null)
            {
                return exact;
            }

            // Reached only after the exact lookup missed. A null entry short-circuits the &&
            // below, so no class lookup is attempted for an identifier the catalog does not know.
            Dlt698OiEntry entry = Dlt698Catalog.GetOi(oi);
            Dlt698AttributeEntry byClass;
            return entry != null && _classAttributeSpecs.TryGetValue(ClassAttributeKey(entry.ClassId, attributeId), out byClass)
                ? byClass
                : null;
        }

        /// <summary>
        /// Exact-identifier lookup with no class fallback, which lets a caller tell whether an
        /// identifier carries its own definition rather than inheriting its class's. A miss returns
        /// null instead of throwing.
        /// </summary>
        internal static Dlt698AttributeEntry GetOiAttribute(ushort oi, byte attributeId)
        {
            Dlt698AttributeEntry spec;
            return _oiAttributeSpecs.TryGetValue(OiAttributeKey(oi, attributeId), out spec) ? spec : null;
        }

        /// <summary>
        /// Same two-stage resolution as GetAttribute, but against the two method-parameter tables,
        /// and it returns only the type. The method id takes the attribute byte of the packed key,
        /// so method 127 on 0x6000 becomes 0x60007F. The method tables are separate dictionaries
        /// from the attribute tables, so an attribute and a method with the same number never
        /// collide.
        /// </summary>
        public static Dlt698TypeSpec GetMethodParameterType(ushort oi, byte methodId)
        {
            Dlt698TypeSpec exact;
            if (_oiMethodParameterSpecs.TryGetValue(OiAttributeKey(oi, methodId), out exact))
            {
                return exact;
            }

            Dlt698OiEntry entry = Dlt698Catalog.GetOi(oi);
            Dlt698TypeSpec byClass;
            return entry != null && _classMethodParameterSpecs.TryGetValue(ClassAttributeKey(entry.ClassId, methodId), out byClass)
                ? byClass
                : null;
        }

        /// <summary>
        /// Looks up the type of one column inside a record-style attribute, keyed by the record's
        /// identifier together with the column's identifier and attribute id. There is no class
        /// fallback: a miss returns null. Every entry added in this file uses column 0x2024
        /// attribute 2, so a query for any other column misses.
        /// </summary>
        public static Dlt698TypeSpec GetRecordColumnType(ushort recordOi, ushort columnOi, byte columnAttributeId)
        {
            Dlt698TypeSpec spec;
            return _recordColumnSpecs.TryGetValue(RecordColumnKey(recordOi, columnOi, columnAttributeId), out spec) ? spec : null;
        }

        /// <summary>
        /// Lists the attribute ids that have a catalog entry for an identifier by scanning every
        /// key, so the cost grows with table size rather than being a single dictionary probe. Ids
        /// from the identifier table come first, then ids from the class table. An id defined in
        /// both tables appears twice. Order within each part follows Dictionary enumeration, which
        /// the framework does not document as stable.
        /// </summary>
        public static IEnumerable<byte> GetKnownAttributeIds(ushort oi, byte classId)
        {
            List<byte> ids = new List<byte>();
            foreach (int key in _oiAttributeSpecs.Keys)
            {
                // Shifting right by 8 drops the attribute byte and leaves the identifier, e.g. key
                // 0x600002 >> 8 = 0x6000. The byte cast below keeps only the low eight bits, here
                // 2.
                if ((key >> 8) == oi)
                {
                    ids.Add((byte)key);
                }
            }

            // A classId of 0 is treated as "no class known", so the class table is not scanned at
            // all.
            if (classId != 0)
            {
                foreach (int key in _classAttributeSpecs.Keys)
                {
                    // Class keys use the same 8-bit layout. For example, key 0x180B >> 8 = 24
                    // matches class 24, and (byte)0x180B yields attribute 11.
                    if ((key >> 8) == classId)
                    {
                        ids.Add((byte)key);
                    }
                }
            }

            // A new List is built on every call and returned as IEnumerable, so a caller that
            // casts and modifies it does not affect the catalog.
            return ids;
        }

        /// <summary>
        /// Fills the class-level attribute table that GetAttribute uses as its fallback. Each entry
        /// is keyed by (class, attribute) and also stores the attribute id inside the entry through
        /// Entry. AddClassRecordSpecs adds the record-style attributes into the same dictionary at
        /// the end. AddClassSpec assigns through the indexer, so any key repeated there would
        /// silently replace the one set here.
        /// </summary>
        private static Dictionary<int, Dlt698AttributeEntry> BuildClassAttributeSpecs()
        {
            Dictionary<int, Dlt698AttributeEntry> specs = new Dictionary<int, Dlt698AttributeEntry>();

            // Classes 7 and 24 use the same report flag and report mode enumerations, at
            // attributes 8/11 and 11/15 respectively. Each call builds a fresh spec object.
            AddClassSpec(specs, 7, 8, SemanticZh.ReportFlag(), ReportFlagType());
            AddClassSpec(specs, 7, 11, SemanticZh.ReportMode(), ReportModeType());

            // Built once as the element type of the class 12 attribute 4 array.
            // BuildClassMethodParameterSpecs calls PulseConfigurationType again for class 12
            // method 3, so the two uses are separate objects.
            Dlt698TypeSpec pulseUnit = PulseConfigurationType();
            AddClassSpec(specs, 12, 4, SemanticZh.PulseConfiguration(), Array(pulseUnit));

            // Class 13 attributes 3 and 5 have the same shape: an array of (OI, two-value enum)
            // pairs. The enum maps 0 and 1 to not-input/input in one case and to no-alarm/alarm in
            // the other.
            AddClassSpec(specs, 13, 3, SemanticZh.ControlInputStates(), Array(Structure(
                Member(SemanticZh.TotalAddGroupObject(), Simple(SemanticZh.OiTypeName())),
                Member(SemanticZh.ControlInputState(), Enum(0, SemanticZh.NotInput(), 1, SemanticZh.Input())))));
            AddClassSpec(specs, 13, 5, SemanticZh.OverLimitAlarmStates(), Array(Structure(
                Member(SemanticZh.TotalAddGroupObject(), Simple(SemanticZh.OiTypeName())),
                Member(SemanticZh.AlarmState(), Enum(0, SemanticZh.NoAlarm(), 1, SemanticZh.Alarm())))));

            // Class 18 attribute 3 uses FileCommandResultType, where values 0 to 99 are rendered
            // as progress text and higher codes name outcomes.
            AddClassSpec(specs, 18, 2, SemanticZh.FileInformation(), FileInformationType());
            AddClassSpec(specs, 18, 3, SemanticZh.CommandResult(), FileCommandResultType());

            AddClassSpec(specs, 20, 2, SemanticZh.ObjectList(), ObjectListType());
            AddClassSpec(specs, 20, 5, SemanticZh.AuthenticationMechanism(), AuthenticationMechanismType());

            // Each element of the class 23 table pairs a TSA branch address with two binary flags.
            // Value 0 carries the forward/add names and 1 the reverse/subtract names.
            AddClassSpec(specs, 23, 2, SemanticZh.TotalAddConfigurationTable(), Array(Structure(
                Member(SemanticZh.BranchAddress(), Simple(SemanticZh.TsaTypeName())),
                Member(SemanticZh.TotalAddFlag(), Enum(0, SemanticZh.Forward(), 1, SemanticZh.Reverse())),
                Member(SemanticZh.OperatorFlag(), Enum(0, SemanticZh.Add(), 1, SemanticZh.Subtract())))));

            AddClassSpec(specs, 24, 11, SemanticZh.ReportFlag(), ReportFlagType());
            AddClassSpec(specs, 24, 15, SemanticZh.ReportMode(), ReportModeType());

            // Classes 25 and 26 both define a communication configuration at attribute 2, but with
            // different member lists. The mobile layout includes online mode, APN, user name,
            // password and network selection members that the Ethernet layout does not have.
            AddClassSpec(specs, 25, 2, SemanticZh.CommunicationConfiguration(), MobileCommunicationConfigurationType());
            // Attribute 14 is an array whose elements each describe one network profile from
            // MultiNetworkConfigurationType.
            AddClassSpec(specs, 25, 14, SemanticZh.MultiNetworkConfiguration(), Array(MultiNetworkConfigurationType()));

            AddClassSpec(specs, 26, 2, SemanticZh.CommunicationConfiguration(), EthernetCommunicationConfigurationType());
            AddClassSpec(specs, 26, 4, SemanticZh.NetworkConfiguration(), NetworkConfigurationType());

            // Class 28 attribute 4 is a two-value switch enum: 0 is disabled and 1 is enabled.
            AddClassSpec(specs, 28, 4, SemanticZh.SwitchMode(), Enum(0, SemanticZh.Disabled(), 1, SemanticZh.Enabled()));

            // Called last, so the record tables are in the dictionary before it is returned. None
            // of the keys it adds repeats a key set above.
            AddClassRecordSpecs(specs);
            return specs;
        }

        /// <summary>
        /// Fills the identifier-level attribute table, whose entries take precedence over class
        /// entries in GetAttribute. Entries come from this method, AddExtraOiSpecs,
        /// AddDeviceOiSpecs and, through the latter, AddEventOiSpecs and AddInterfaceOiSpecs, all
        /// writing into one dictionary. AddOiSpec assigns through the indexer, so whichever call
        /// runs last for a given (identifier, attribute) key wins. Some identifiers get several
        /// attributes spread across these methods: 0x6002 gets 8 and 10 here and 2 in
        /// AddDeviceOiSpecs.
        /// </summary>
        private static Dictionary<int, Dlt698AttributeEntry> BuildOiAttributeSpecs()
        {
            Dictionary<int, Dlt698AttributeEntry> specs = new Dictionary<int, Dlt698AttributeEntry>();

            // The meter status enums name only the listed values: valve state 0 to 3 and battery
            // voltage 0 and 1.
            AddOiSpec(specs, 0x2506, 2, SemanticZh.MeterStatus(), Structure(
                Member(SemanticZh.ValveState(), Enum(0, SemanticZh.ValveOpen(), 1, SemanticZh.ValveClosed(), 2, SemanticZh.Reserved(), 3, SemanticZh.Abnormal())),
                Member(SemanticZh.BatteryVoltage(), Enum(0, SemanticZh.Normal(), 1, SemanticZh.Undervoltage()))));
            // An array of (OAD, three-value state) pairs, where the OAD names the object attribute
            // that each state applies to.
            AddOiSpec(specs, 0x260E, 2, SemanticZh.ObjectStateTable(), Array(Structure(
                Member(SemanticZh.ObjectAttribute(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.State(), Enum(0, SemanticZh.ObjectInactive(), 1, SemanticZh.ObjectActive(), 2, SemanticZh.ObjectInvalid())))));
            // Longitude, latitude and altitude come from GeographicLocationType.
            AddOiSpec(specs, 0x4004, 2, SemanticZh.GeographicLocation(), GeographicLocationType());
            AddOiSpec(specs, 0x4006, 2, SemanticZh.ClockSource(), Structure(
                Member(SemanticZh.ClockSource(), Enum(0, SemanticZh.InternalClock(), 1, SemanticZh.ClockChip(), 2, SemanticZh.InternetClock(), 3, SemanticZh.SatelliteClock(), 4, SemanticZh.LongWaveClock())),
                Member(SemanticZh.State(), Enum(0, SemanticZh.Available(), 1, SemanticZh.Unavailable()))));
            // Attribute 3 of 0x4040 wraps each run state in a one-member structure. By contrast,
            // 0x2050 attribute 2 in AddDeviceOiSpecs is an array of the bare enum. Both use
            // RunStateType.
            AddOiSpec(specs, 0x4040, 3, SemanticZh.RunStateTable(), Array(Structure(
                Member(SemanticZh.RunState(), RunStateType()))));
            // The power limit is a double-long with the watt unit and scaler -1. Under the
            // standard's power-of-ten scaler convention, a raw 12345 reads as 1234.5.
            AddOiSpec(specs, 0x4801, 2, SemanticZh.LoadLimitParameter(), Structure(
                Member(SemanticZh.LimitNumber(), LongUnsignedType()),
                Member(SemanticZh.State(), Enum(0, SemanticZh.Disabled(), 1, SemanticZh.Engaged())),
                Member(SemanticZh.PowerLimitValue(), Simple(SemanticZh.DoubleLongTypeName(), SemanticZh.WattUnit(), -1))));
            // Built once and registered twice: as the element type of the 0x6000 table and as the
            // single value of 0x6001, so both describe the same layout.
            // BuildOiMethodParameterSpecs calls CollectionArchiveUnitType again and gets a
            // separate instance.
            Dlt698TypeSpec archiveUnit = CollectionArchiveUnitType();
            AddOiSpec(specs, 0x6000, 2, SemanticZh.CollectionArchiveTable(), Array(archiveUnit));
            AddOiSpec(specs, 0x6001, 2, SemanticZh.CollectionArchiveUnit(), archiveUnit);
            // Attributes 8 and 10 of 0x6002 are registered here; attribute 2 of the same
            // identifier is added later in AddDeviceOiSpecs. The last member of this structure is
            // a three-value option naming 0, 1 and 2.
            AddOiSpec(specs, 0x6002, 8, SemanticZh.SearchMeterParameters(), Structure(
                Member(SemanticZh.EnableDailySearch(), Simple(SemanticZh.BoolTypeName())),
                Member(SemanticZh.AutoUpdateArchive(), Simple(SemanticZh.BoolTypeName())),
                Member(SemanticZh.GenerateSearchEvent(), Simple(SemanticZh.BoolTypeName())),
                Member(SemanticZh.ClearSearchResultOption(), Enum(0, SemanticZh.NoClear(), 1, SemanticZh.ClearBeforeDailySearch(), 2, SemanticZh.ClearBeforeEachSearch()))));
            AddOiSpec(specs, 0x6002, 10, SemanticZh.SearchState(), Enum(0, SemanticZh.Idle(), 1, SemanticZh.Searching()));
            AddOiSpec(specs, 0x6005, 2, SemanticZh.ArchiveSyncFlag(), Enum(0, SemanticZh.SyncDisabled(), 1, SemanticZh.SyncEnabled()));
            // The success rate is a long with a percent unit and scaler -2, so by the scaler
            // convention a raw 9876 reads as 98.76. The four counts before it are unscaled
            // double-long-unsigned values.
            AddOiSpec(specs, 0x6051, 2, SemanticZh.CollectionSuccessRateTable(), Array(Structure(
                Member(SemanticZh.TotalCount(), DoubleLongUnsignedType()),
                Member(SemanticZh.SuccessCount(), DoubleLongUnsignedType()),
                Member(SemanticZh.FailureCount(), DoubleLongUnsignedType()),
                Member(SemanticZh.RetryCount(), DoubleLongUnsignedType()),
                Member(SemanticZh.SuccessRate(), Simple(SemanticZh.LongTypeName(), SemanticZh.PercentUnit(), -2)),
                Member(SemanticZh.StatusFlag(), Enum(0, SemanticZh.Normal(), 1, SemanticZh.Warning(), 2, SemanticZh.Fault())))));
            // 0x3106 also has a record-column entry in AddExtraRecordColumnSpecs. That entry lives
            // in a different table, so the two do not interact.
            AddOiSpec(specs, 0x3106, 11, SemanticZh.AdditionalParameter(), Structure(
                Member(SemanticZh.ParameterValue(), UnsignedType())));
            // 0x3601 attribute 6 is set here and attribute 2 in AddEventOiSpecs. These are
            // different keys, so neither overwrites the other. The delay carries a minute unit and
            // no scaler.
            AddOiSpec(specs, 0x3601, 6, SemanticZh.ConfigurationParameter(), Structure(
                Member(SemanticZh.ReportMode(), Enum(0, SemanticZh.ImmediateReport(), 1, SemanticZh.DelayedReport())),
                Member(SemanticZh.DelayTime(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.MinuteUnit()))));

            // Both run after the entries above, so any key they repeat replaces the value set
            // here.
            AddExtraOiSpecs(specs);
            AddDeviceOiSpecs(specs);
            return specs;
        }

        /// <summary>
        /// Class-level method parameter types that GetMethodParameterType uses as its fallback.
        /// Class 12 method 3 reuses the pulse configuration layout. Class 18 method 4 takes a file
        /// path, a verification enum, an offset and a length. Keys come from ClassAttributeKey
        /// because the method id occupies the same byte as an attribute id.
        /// </summary>
        private static Dictionary<int, Dlt698TypeSpec> BuildClassMethodParameterSpecs()
        {
            Dictionary<int, Dlt698TypeSpec> specs = new Dictionary<int, Dlt698TypeSpec>();
            specs[ClassAttributeKey(12, 3)] = PulseConfigurationType();
            // This verification enum names only 0 to 2. VerificationType, which the
            // identifier-level file methods use, additionally names 255.
            specs[ClassAttributeKey(18, 4)] = Structure(
                Member(SemanticZh.FilePath(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.VerificationType(), Enum(0, SemanticZh.CrcCheck(), 1, SemanticZh.Md5Check(), 2, SemanticZh.Sha1Check())),
                Member(SemanticZh.FileOffset(), DoubleLongUnsignedType()),
                Member(SemanticZh.ReadLength(), DoubleLongUnsignedType()));
            return specs;
        }

        /// <summary>
        /// Identifier-level method parameter types, checked before the class table. On 0x6000,
        /// method 127 takes a single archive unit and method 128 an array of them.
        /// AddOiMethodExtraSpecs adds the keys for the other identifiers.
        /// </summary>
        private static Dictionary<int, Dlt698TypeSpec> BuildOiMethodParameterSpecs()
        {
            Dictionary<int, Dlt698TypeSpec> specs = new Dictionary<int, Dlt698TypeSpec>();
            // One instance serves both as the method 127 value and as the element of the method
            // 128 array.
            Dlt698TypeSpec archiveUnit = CollectionArchiveUnitType();
            specs[OiAttributeKey(0x6000, 127)] = archiveUnit;
            specs[OiAttributeKey(0x6000, 128)] = Array(archiveUnit);
            AddOiMethodExtraSpecs(specs);
            return specs;
        }

        /// <summary>
        /// Fills the record-column table. Each call passes an event record identifier and an enum
        /// of value/name pairs. AddRecordColumnSpec always uses column 0x2024 attribute 2, so only
        /// that column of each record gets a named enumeration. AddExtraRecordColumnSpecs runs
        /// last, so a record identifier repeated there would replace the enum set here.
        /// </summary>
        private static Dictionary<long, Dlt698TypeSpec> BuildRecordColumnSpecs()
        {
            Dictionary<long, Dlt698TypeSpec> specs = new Dictionary<long, Dlt698TypeSpec>();
            // An explicit object[] is passed to the params parameter, so C# passes the array
            // itself rather than wrapping it in another array. Entries alternate: a numeric value,
            // then its display name.
            AddRecordColumnSpec(specs, 0x301F, new object[]
            {
                0, SemanticZh.RemoteControlTrip(),
                1, SemanticZh.OverloadTrip(),
                2, SemanticZh.OverCurrentTrip(),
                3, SemanticZh.PrepaidTrip(),
                4, SemanticZh.OtherSource()
            });
            AddRecordColumnSpec(specs, 0x3020, new object[]
            {
                0, SemanticZh.RemoteControlClose(),
                1, SemanticZh.ManualClose(),
                2, SemanticZh.AutoClose(),
                3, SemanticZh.PrepaidClose(),
                4, SemanticZh.OtherSource()
            });
            AddRecordColumnSpec(specs, 0x3023, new object[]
            {
                0, SemanticZh.LocalProgramming(),
                1, SemanticZh.RemoteProgramming()
            });
            // The longest list here: values 0 through 18 each map to a fault name, and values
            // above 18 have no entry.
            AddRecordColumnSpec(specs, 0x310A, new object[]
            {
                0, SemanticZh.MemoryFault(),
                1, SemanticZh.ClockFault(),
                2, SemanticZh.CommunicationFault(),
                3, SemanticZh.MeterReadingFault(),
                4, SemanticZh.DisplayFault(),
                5, SemanticZh.CarrierChannelFault(),
                6, SemanticZh.EsamFault(),
                7, SemanticZh.BatteryFault(),
                8, SemanticZh.RemoteModuleFault(),
                9, SemanticZh.EthernetFault(),
                10, SemanticZh.ControlCircuitFault(),
                11, SemanticZh.LocalModuleFault(),
                12, SemanticZh.GeneralFault(),
                13, SemanticZh.TemperatureFault(),
                14, SemanticZh.StorageFault(),
                15, SemanticZh.SecurityChipFault(),
                16, SemanticZh.BluetoothFault(),
                17, SemanticZh.SensorFault(),
                18, SemanticZh.UnknownFault()
            });
            AddRecordColumnSpec(specs, 0x3119, new object[]
            {
                0, SemanticZh.ShortCircuit(),
                1, SemanticZh.OpenCircuit()
            });
            // Value 2 maps to the general fault name, placed between power-source names. The same
            // six-value list appears again in PowerEventSourceType and in the 0x3406 record-column
            // entry.
            AddRecordColumnSpec(specs, 0x3326, new object[]
            {
                0, SemanticZh.PowerSourceMains(),
                1, SemanticZh.PowerSourceLocal(),
                2, SemanticZh.GeneralFault(),
                3, SemanticZh.PowerSourceRemote(),
                4, SemanticZh.PowerSourceScheduled(),
                5, SemanticZh.PowerSourceEmergency()
            });
            // The remote/local/automatic command list also appears for 0x3600, 0x3601 and 0x3602
            // in AddExtraRecordColumnSpecs, and in ControlEventSourceType.
            AddRecordColumnSpec(specs, 0x3327, new object[]
            {
                0, SemanticZh.RemoteCommand(),
                1, SemanticZh.LocalCommand(),
                2, SemanticZh.AutomaticCommand()
            });
            // Adds further record identifiers to the same dictionary after the ones above.
            AddExtraRecordColumnSpecs(specs);
            return specs;
        }

        /// <summary>
        /// Returns a new three-member structure on each call. The members are an OAD naming the
        /// pulse input port, a four-value direction enum, and a pulse constant typed as a choice.
        /// In the choice array, selector 6 maps to the double-long-unsigned spec and selector 18 to
        /// the long-unsigned spec, so the selector value decides which of the two types the
        /// constant takes.
        /// </summary>
        private static Dlt698TypeSpec PulseConfigurationType()
        {
            return Structure(
                Member(SemanticZh.PulseInputPort(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.PulseAttribute(), Enum(0, SemanticZh.ForwardActive(), 1, SemanticZh.ForwardReactive(), 2, SemanticZh.ReverseActive(), 3, SemanticZh.ReverseReactive())),
                Member(SemanticZh.PulseConstant(), Dlt698TypeSpec.Choice(new object[] { 6, DoubleLongUnsignedType(), 18, LongUnsignedType() })));
        }

        /// <summary>
        /// File information: source and target paths, a size, a bit string naming bits 0 to 2, a
        /// version string and a two-value category. It is called afresh at every use (class 18
        /// attribute 2 and the 0xF001 and 0xF002 method parameters), so each use gets its own
        /// instance.
        /// </summary>
        private static Dlt698TypeSpec FileInformationType()
        {
            return Structure(
                Member(SemanticZh.SourceFile(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.TargetFile(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.FileSize(), DoubleLongUnsignedType()),
                Member(SemanticZh.FileAttribute(), Dlt698TypeSpec.BitString(new object[] { 0, SemanticZh.Readable(), 1, SemanticZh.Writable(), 2, SemanticZh.Executable() })),
                Member(SemanticZh.FileVersion(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.FileCategory(), Enum(0, SemanticZh.TerminalFile(), 1, SemanticZh.OtherFile())));
        }

        private static Dlt698TypeSpec FileCommandResultType()
        {
            // Starts from an enum with no pairs. Names are then written straight into EnumValues
            // by value, which lets a loop generate the hundred progress names.
            Dlt698TypeSpec type = Enum();
            // Names values 0 to 99 by formatting the counter into the progress template; for
            // example, progress 37 gives string.Format(template, 37). The byte cast cannot lose
            // data because the loop stops at 99.
            for (int progress = 0; progress <= 99; progress++)
            {
                type.EnumValues[(byte)progress] = string.Format(SemanticZh.TransferProgressFormat(), progress);
            }

            // Codes 100 to 112 name transfer outcomes and 255 names the default after reset.
            // Values 113 to 254 have no name in this enum.
            type.EnumValues[100] = SemanticZh.TransferSucceeded();
            type.EnumValues[101] = SemanticZh.EstablishingConnection();
            type.EnumValues[102] = SemanticZh.LoggingInRemotely();
            type.EnumValues[103] = SemanticZh.ExecutingFile();
            type.EnumValues[104] = SemanticZh.FileNotFound();
            type.EnumValues[105] = SemanticZh.OperationNotAllowed();
            type.EnumValues[106] = SemanticZh.TransferInterrupted();
            type.EnumValues[107] = SemanticZh.ChecksumFailed();
            type.EnumValues[108] = SemanticZh.ForwardFailed();
            type.EnumValues[109] = SemanticZh.ProxyReceiveFailed();
            type.EnumValues[110] = SemanticZh.ConnectionFailed();
            type.EnumValues[111] = SemanticZh.RemoteLoginFailed();
            type.EnumValues[112] = SemanticZh.InsufficientStorage();
            type.EnumValues[255] = SemanticZh.DefaultAfterReset();
            return type;
        }

        /// <summary>
        /// Builds the class 20 attribute 2 object list: an array of (OI, access rights) pairs.
        /// Access rights holds two arrays. The first lists per-attribute rights, each an id plus a
        /// four-value enum from no access to read-write. The second lists per-method rights, each
        /// an id plus a bool.
        /// </summary>
        private static Dlt698TypeSpec ObjectListType()
        {
            Dlt698TypeSpec attributeRight = Structure(
                Member(SemanticZh.AttributeId(), UnsignedType()),
                Member(SemanticZh.AttributeAccessRight(), Enum(0, SemanticZh.NoAccess(), 1, SemanticZh.ReadOnly(), 2, SemanticZh.WriteOnly(), 3, SemanticZh.ReadWrite())));
            Dlt698TypeSpec methodRight = Structure(
                Member(SemanticZh.MethodId(), UnsignedType()),
                Member(SemanticZh.MethodAccessRight(), Simple(SemanticZh.BoolTypeName())));
            // The method rights list and the bool inside each of its elements both use the
            // MethodAccessRight label.
            Dlt698TypeSpec accessRights = Structure(
                Member(SemanticZh.AttributeAccessRightList(), Array(attributeRight)),
                Member(SemanticZh.MethodAccessRight(), Array(methodRight)));
            return Array(Structure(
                Member(SemanticZh.ObjectIdentifier(), Simple(SemanticZh.OiTypeName())),
                Member(SemanticZh.AccessRights(), accessRights)));
        }

        /// <summary>
        /// Thirteen-member configuration for class 25 attribute 2. Work mode, connection mode and
        /// connection application mode come from helpers that the Ethernet layout also uses, so
        /// changing one of those enums changes both layouts. Listen ports are an array of
        /// long-unsigned values, and the heartbeat period carries a seconds unit with no scaler.
        /// </summary>
        private static Dlt698TypeSpec MobileCommunicationConfigurationType()
        {
            return Structure(
                Member(SemanticZh.WorkMode(), WorkModeType()),
                Member(SemanticZh.OnlineMode(), Enum(0, SemanticZh.PermanentOnline(), 1, SemanticZh.PassiveActivation())),
                Member(SemanticZh.ConnectionMode(), ConnectionModeType()),
                Member(SemanticZh.ConnectionApplicationMode(), ConnectionApplicationModeType()),
                Member(SemanticZh.ListenPorts(), Array(LongUnsignedType())),
                Member(SemanticZh.Apn(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.UserName(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.Password(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ProxyAddress(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.ProxyPort(), LongUnsignedType()),
                Member(SemanticZh.TimeoutAndRetries(), UnsignedType()),
                Member(SemanticZh.HeartbeatPeriod(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.SecondUnit())),
                Member(SemanticZh.NetworkSelection(), Enum(0, SemanticZh.Adaptive(), 1, SemanticZh.ManualSelection(), 2, SemanticZh.FixedSelection())));
        }

        /// <summary>
        /// One network profile. It holds operator and network type enums that both name 255
        /// alongside small values, credentials, a proxy, and an authentication enum whose 255 maps
        /// to the adaptive name. It ends with an array of master station (IP address octets, port)
        /// pairs.
        /// </summary>
        private static Dlt698TypeSpec MultiNetworkConfigurationType()
        {
            return Structure(
                Member(SemanticZh.Operator(), Enum(0, SemanticZh.ChinaMobile(), 1, SemanticZh.ChinaUnicom(), 2, SemanticZh.ChinaTelecom(), 255, SemanticZh.Unknown())),
                Member(SemanticZh.NetworkType(), Enum(0, SemanticZh.Network2G(), 1, SemanticZh.Network3G(), 2, SemanticZh.Network4G(), 3, SemanticZh.Network5G(), 255, SemanticZh.Unknown())),
                Member(SemanticZh.Apn(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.UserName(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.Password(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ProxyAddress(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.ProxyPort(), LongUnsignedType()),
                Member(SemanticZh.AuthenticationMode(), Enum(0, SemanticZh.AuthNull(), 1, SemanticZh.Chap(), 2, SemanticZh.Pap(), 3, SemanticZh.PapOrChap(), 255, SemanticZh.Adaptive())),
                Member(SemanticZh.MasterStationParameters(), Array(Structure(
                    Member(SemanticZh.IpAddress(), Simple(SemanticZh.OctetStringTypeName())),
                    Member(SemanticZh.Port(), LongUnsignedType())))));
        }

        /// <summary>
        /// Eight-member configuration for class 26 attribute 2. Connection mode directly follows
        /// work mode here, whereas the mobile layout places online mode between them, so members at
        /// the same position differ between the two layouts.
        /// </summary>
        private static Dlt698TypeSpec EthernetCommunicationConfigurationType()
        {
            return Structure(
                Member(SemanticZh.WorkMode(), WorkModeType()),
                Member(SemanticZh.ConnectionMode(), ConnectionModeType()),
                Member(SemanticZh.ConnectionApplicationMode(), ConnectionApplicationModeType()),
                Member(SemanticZh.ListenPorts(), Array(LongUnsignedType())),
                Member(SemanticZh.ProxyAddress(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.ProxyPort(), LongUnsignedType()),
                Member(SemanticZh.TimeoutAndRetries(), UnsignedType()),
                Member(SemanticZh.HeartbeatPeriod(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.SecondUnit())));
        }

        /// <summary>
        /// Network configuration for class 26 attribute 4: a three-value IP mode enum, then
        /// address, mask and gateway as octet strings, and two visible-string PPPoE credentials.
        /// </summary>
        private static Dlt698TypeSpec NetworkConfigurationType()
        {
            return Structure(
                Member(SemanticZh.IpConfigMode(), Enum(0, SemanticZh.Dhcp(), 1, SemanticZh.StaticIp(), 2, SemanticZh.Pppoe())),
                Member(SemanticZh.IpAddress(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.SubnetMask(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.GatewayAddress(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.PppoeUserName(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.PppoePassword(), Simple(SemanticZh.VisibleStringTypeName())));
        }

        /// <summary>
        /// Longitude and latitude share one shape (a direction enum, integer degrees and float
        /// minutes) but use different direction names: east/west for longitude and south/north for
        /// latitude. Altitude is a double-long with a meter unit and no scaler.
        /// </summary>
        private static Dlt698TypeSpec GeographicLocationType()
        {
            Dlt698TypeSpec longitude = Structure(
                Member(SemanticZh.Direction(), Enum(0, SemanticZh.East(), 1, SemanticZh.West())),
                Member(SemanticZh.Degree(), LongUnsignedType()),
                Member(SemanticZh.Minute(), Simple(SemanticZh.Float32TypeName())));
            Dlt698TypeSpec latitude = Structure(
                Member(SemanticZh.Direction(), Enum(0, SemanticZh.South(), 1, SemanticZh.North())),
                Member(SemanticZh.Degree(), LongUnsignedType()),
                Member(SemanticZh.Minute(), Simple(SemanticZh.Float32TypeName())));
            return Structure(
                Member(SemanticZh.Longitude(), longitude),
                Member(SemanticZh.Latitude(), latitude),
                Member(SemanticZh.Altitude(), Simple(SemanticZh.DoubleLongTypeName(), SemanticZh.MeterUnit())));
        }

        /// <summary>
        /// Builds the collection archive unit used for 0x6000, 0x6001 and the 0x6000 method
        /// parameters: a configuration number followed by three nested parts. The basic part
        /// carries the address, baud rate, protocol, port and electrical ratings. Rated voltage and
        /// current use scaler -1, so under the scaler convention a raw 2200 reads as 220.0. The
        /// extended part adds the collector, asset and transformer ratios.
        /// </summary>
        private static Dlt698TypeSpec CollectionArchiveUnitType()
        {
            Dlt698TypeSpec basic = Structure(
                Member(SemanticZh.CommunicationAddress(), Simple(SemanticZh.TsaTypeName())),
                Member(SemanticZh.BaudRate(), BaudRateType()),
                Member(SemanticZh.ProtocolType(), MeterProtocolType()),
                Member(SemanticZh.Port(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.CommunicationPassword(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.RateCount(), UnsignedType()),
                Member(SemanticZh.UserType(), UnsignedType()),
                Member(SemanticZh.WiringMode(), Enum(0, SemanticZh.Unknown(), 1, SemanticZh.SinglePhase(), 2, SemanticZh.ThreePhaseThreeWire(), 3, SemanticZh.ThreePhaseFourWire())),
                Member(SemanticZh.RatedVoltage(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.VoltUnit(), -1)),
                Member(SemanticZh.RatedCurrent(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.AmpereUnit(), -1)));
            Dlt698TypeSpec extended = Structure(
                Member(SemanticZh.CollectorAddress(), Simple(SemanticZh.TsaTypeName())),
                Member(SemanticZh.AssetNumber(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.PtRatio(), LongUnsignedType()),
                Member(SemanticZh.CtRatio(), LongUnsignedType()));
            // The annex is an open-ended list of (OAD, value) pairs. The value uses
            // ResolvedDataType because its type depends on which attribute the OAD names, so no
            // single fixed type could cover every entry.
            Dlt698TypeSpec annex = Array(Structure(
                Member(SemanticZh.AttributeDescriptor(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.AttributeValue(), ResolvedDataType())));
            return Structure(
                Member(SemanticZh.ConfigurationNumber(), LongUnsignedType()),
                Member(SemanticZh.BasicInformation(), basic),
                Member(SemanticZh.ExtendedInformation(), extended),
                Member(SemanticZh.AnnexInformation(), annex));
        }

        /// <summary>
        /// Values 0 to 12 name baud rates in ascending order, and 255 maps to the adaptive name.
        /// Values 13 to 254 have no name.
        /// </summary>
        private static Dlt698TypeSpec BaudRateType()
        {
            return Enum(0, SemanticZh.Baud300(), 1, SemanticZh.Baud600(), 2, SemanticZh.Baud1200(), 3, SemanticZh.Baud2400(), 4, SemanticZh.Baud4800(), 5, SemanticZh.Baud7200(), 6, SemanticZh.Baud9600(), 7, SemanticZh.Baud19200(), 8, SemanticZh.Baud38400(), 9, SemanticZh.Baud57600(), 10, SemanticZh.Baud115200(), 11, SemanticZh.Baud230400(), 12, SemanticZh.Baud460800(), 255, SemanticZh.Adaptive());
        }

        /// <summary>
        /// Protocol enum with values 0 to 5. The 0x3330 protocol change event builds its own list,
        /// which stops at 4 and uses different names for 0 and 4.
        /// </summary>
        private static Dlt698TypeSpec MeterProtocolType()
        {
            return Enum(0, SemanticZh.UnknownProtocol(), 1, SemanticZh.Dlt645Year1997(), 2, SemanticZh.Dlt645Year2007(), 3, SemanticZh.Dlt698Protocol(), 4, SemanticZh.Cjt188Year2004(), 5, SemanticZh.OtherProtocol());
        }

        /// <summary>
        /// Five authentication mechanisms, values 0 to 4, for class 20 attribute 5.
        /// </summary>
        private static Dlt698TypeSpec AuthenticationMechanismType()
        {
            return Enum(0, SemanticZh.PublicConnection(), 1, SemanticZh.GeneralPassword(), 2, SemanticZh.SymmetricEncryption(), 3, SemanticZh.DigitalSignature(), 4, SemanticZh.OtherMechanism());
        }

        /// <summary>
        /// Four run states, 0 to 3, shared by 0x4040 attribute 3 and 0x2050 attribute 2. Each call
        /// creates a new instance.
        /// </summary>
        private static Dlt698TypeSpec RunStateType()
        {
            return Enum(0, SemanticZh.RunStateStopped(), 1, SemanticZh.RunStateRunning(), 2, SemanticZh.RunStatePaused(), 3, SemanticZh.RunStateFault());
        }

        /// <summary>
        /// Report flag values 0 to 3, used by classes 7 and 24. Value 3 names the combination of
        /// the occur and recover cases that 1 and 2 name separately.
        /// </summary>
        private static Dlt698TypeSpec ReportFlagType()
        {
            return Enum(0, SemanticZh.NoReport(), 1, SemanticZh.ReportOnOccur(), 2, SemanticZh.ReportOnRecover(), 3, SemanticZh.ReportOnOccurAndRecover());
        }

        /// <summary>
        /// Two report modes, 0 and 1, for classes 7 and 24. This is separate from the
        /// immediate/delayed enum that 0x3601 attribute 6 defines inline.
        /// </summary>
        private static Dlt698TypeSpec ReportModeType()
        {
            return Enum(0, SemanticZh.ActiveReport(), 1, SemanticZh.FollowReport());
        }

        /// <summary>
        /// Work mode values 0 to 2, shared by both communication configuration layouts. The air
        /// conditioner state at 0x4314 defines its own WorkMode member with unrelated values
        /// starting at 1.
        /// </summary>
        private static Dlt698TypeSpec WorkModeType()
        {
            return Enum(0, SemanticZh.MixedMode(), 1, SemanticZh.ClientMode(), 2, SemanticZh.ServerMode());
        }

        /// <summary>
        /// Two transport values, 0 and 1, shared by both communication configuration layouts.
        /// </summary>
        private static Dlt698TypeSpec ConnectionModeType()
        {
            return Enum(0, SemanticZh.Tcp(), 1, SemanticZh.Udp());
        }

        /// <summary>
        /// Two connection application modes, 0 and 1, shared by both communication configuration
        /// layouts.
        /// </summary>
        private static Dlt698TypeSpec ConnectionApplicationModeType()
        {
            return Enum(0, SemanticZh.ActiveStandbyMode(), 1, SemanticZh.MultiConnectionMode());
        }

        /// <summary>
        /// Registers the enum for column 0x2024 attribute 2 of one record identifier. For recordOi
        /// 0x301F the key is (0x301F &lt;&lt; 24) | (0x2024 &lt;&lt; 8) | 2 = 0x301F202402. Because
        /// it assigns through the indexer, a second call for the same record replaces the first.
        /// </summary>
        private static void AddRecordColumnSpec(IDictionary<long, Dlt698TypeSpec> specs, ushort recordOi, params object[] valueNamePairs)
        {
            specs[RecordColumnKey(recordOi, 0x2024, 2)] = Enum(valueNamePairs);
        }

        /// <summary>
        /// Wraps the type in an entry carrying the attribute id and name, and stores it under the
        /// packed class key. An existing key is replaced without error, unlike Dictionary.Add,
        /// which would throw.
        /// </summary>
        private static void AddClassSpec(IDictionary<int, Dlt698AttributeEntry> specs, byte classId, byte attributeId, string name, Dlt698TypeSpec type)
        {
            specs[ClassAttributeKey(classId, attributeId)] = Entry(attributeId, name, type);
        }

        /// <summary>
        /// Same as AddClassSpec but keyed by the full 16-bit identifier; for example, 0x4004
        /// attribute 2 lands at key 0x400402.
        /// </summary>
        private static void AddOiSpec(IDictionary<int, Dlt698AttributeEntry> specs, ushort oi, byte attributeId, string name, Dlt698TypeSpec type)
        {
            specs[OiAttributeKey(oi, attributeId)] = Entry(attributeId, name, type);
        }

        /// <summary>
        /// The entry stores only the attribute id, not the packed key, so a caller holding an entry
        /// cannot recover the identifier or class from it.
        /// </summary>
        private static Dlt698AttributeEntry Entry(byte id, string name, Dlt698TypeSpec type)
        {
            return new Dlt698AttributeEntry { Id = id, Name = name, Type = type };
        }

        /// <summary>
        /// Packs the class id into bits 8 to 15 and the attribute id into bits 0 to 7; for example,
        /// class 24 attribute 11 gives (24 &lt;&lt; 8) | 11 = 6155. Both inputs are bytes, so the
        /// result never exceeds 0xFFFF and distinct pairs always give distinct keys.
        /// </summary>
        private static int ClassAttributeKey(byte classId, byte attributeId)
        {
            return (classId << 8) | attributeId;
        }

        /// <summary>
        /// Packs the 16-bit identifier into bits 8 to 23 and leaves the low byte for an attribute
        /// or method id. The largest possible key, 0xFFFFFF, stays well inside a positive int.
        /// Example: 0xF20B with method 128 gives 0xF20B80.
        /// </summary>
        private static int OiAttributeKey(ushort oi, byte attributeId)
        {
            return (oi << 8) | attributeId;
        }

        /// <summary>
        /// Needs a long because 16 + 16 + 8 bits are packed: record identifier in bits 24 to 39,
        /// column identifier in bits 8 to 23, column attribute in bits 0 to 7. Casting to long
        /// before shifting matters. A ushort promoted to int and shifted by 24 would lose its top
        /// byte, so 0x301F would keep only 0x1F.
        /// </summary>
        private static long RecordColumnKey(ushort recordOi, ushort columnOi, byte columnAttributeId)
        {
            return ((long)recordOi << 24) | ((long)columnOi << 8) | columnAttributeId;
        }

        /// <summary>
        /// This and the helpers that follow are thin wrappers that forward their arguments
        /// unchanged to the static factories on Dlt698MemberSpec and Dlt698TypeSpec, keeping the
        /// tree-building code short.
        /// </summary>
        private static Dlt698MemberSpec Member(string name, Dlt698TypeSpec spec)
        {
            return Dlt698MemberSpec.Create(name, spec);
        }

        /// <summary>
        /// Unit, scaler and format default to null, so callers pass only the type name, or use a
        /// named argument such as format: to skip unit and scaler. A null scaler is a different
        /// argument from an explicit 0, which some call sites pass.
        /// </summary>
        private static Dlt698TypeSpec Simple(string typeName, string unit = null, int? scaler = null, string format = null)
        {
            return Dlt698TypeSpec.Simple(typeName, unit, scaler, format);
        }

        private static Dlt698TypeSpec Structure(params Dlt698MemberSpec[] members)
        {
            return Dlt698TypeSpec.Structure(members);
        }

        /// <summary>
        /// Arguments alternate value then name: Enum(0, a, 1, b) maps 0 to a and 1 to b. An empty
        /// call yields an enum with no names, which FileCommandResultType then fills by value.
        /// </summary>
        private static Dlt698TypeSpec Enum(params object[] valueNamePairs)
        {
            return Dlt698TypeSpec.Enum(valueNamePairs);
        }

        /// <summary>
        /// The description is optional. Only a few call sites pass one, such as the class 9 frozen
        /// table, the class 24 current-value table and the max-power records.
        /// </summary>
        private static Dlt698TypeSpec Array(Dlt698TypeSpec elementType, string description = null)
        {
            return Dlt698TypeSpec.Array(elementType, description);
        }

        /// <summary>
        /// A generic data spec carrying only the data type name, with no instruction to take its
        /// type from an OAD.
        /// </summary>
        private static Dlt698TypeSpec DataType()
        {
            return Simple(SemanticZh.DataTypeName());
        }

        /// <summary>
        /// Unlike DataType, sets ResolveFromPreviousOad, and is built with an object initializer
        /// instead of the Simple factory. Wherever it is used in this file, an OAD-typed member
        /// appears earlier in the same structure, for example AttributeDescriptor before
        /// AttributeValue.
        /// </summary>
        private static Dlt698TypeSpec ResolvedDataType()
        {
            return new Dlt698TypeSpec { TypeName = SemanticZh.DataTypeName(), ResolveFromPreviousOad = true };
        }

        /// <summary>
        /// Shorthands for the three unsigned integer widths, each a bare Simple spec with no unit
        /// or scaler. Sites that need a unit call Simple directly with the same type name.
        /// </summary>
        private static Dlt698TypeSpec UnsignedType()
        {
            return Simple(SemanticZh.UnsignedTypeName());
        }

        private static Dlt698TypeSpec LongUnsignedType()
        {
            return Simple(SemanticZh.LongUnsignedTypeName());
        }

        private static Dlt698TypeSpec DoubleLongUnsignedType()
        {
            return Simple(SemanticZh.DoubleLongUnsignedTypeName());
        }

        /// <summary>
        /// Adds record tables and list-valued attributes for classes 7, 9, 13 to 17, 19, 22, 24, 25
        /// and 26 to the class table. Several local specs are built once and reused: reportStates
        /// appears in both the class 7 event record and the class 24 phase records, and
        /// masterStations serves attribute 3 of both classes 25 and 26.
        /// </summary>
        private static void AddClassRecordSpecs(IDictionary<int, Dlt698AttributeEntry> specs)
        {
            // Per-channel report state: an OAD plus an unsigned value rendered through the
            // ReportStateFormat template. ChannelReportStatusType builds the same shape for
            // identifier-level events but uses a different format template.
            Dlt698TypeSpec reportStates = Array(Structure(
                Member(SemanticZh.Channel(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.ReportState(), Simple(SemanticZh.UnsignedTypeName(), format: SemanticZh.ReportStateFormat()))));
            // Class 7 attribute 7 elements hold an event source of generic data and a nested pair:
            // an occurrence count in times and an accumulated time in seconds.
            Dlt698TypeSpec currentValue = Structure(
                Member(SemanticZh.EventSource(), DataType()),
                Member(SemanticZh.OccurrenceCountAndTime(), Structure(
                    Member(SemanticZh.OccurrenceCount(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.TimesUnit())),
                    Member(SemanticZh.AccumulatedTime(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.SecondUnit())))));
            Dlt698TypeSpec timeStatus = Structure(
                Member(SemanticZh.EventSource(), DataType()),
                Member(SemanticZh.TimeStatus(), TimeStatusType()));
            // Class 7 attribute 2 event record: record number, start and end times, source and
            // report status. The class 24 phase records at attributes 6 to 9 have the same members
            // without the source.
            Dlt698TypeSpec eventRecord = Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventSource(), DataType()),
                Member(SemanticZh.ReportStatus(), reportStates));
            AddClassSpec(specs, 7, 2, SemanticZh.EventRecordTable(), Array(eventRecord));
            AddClassSpec(specs, 7, 7, SemanticZh.CurrentValueRecordTable(), Array(currentValue));
            AddClassSpec(specs, 7, 10, SemanticZh.TimeStatusRecordTable(), Array(timeStatus));
            // Class 9 attribute 2 passes a description string as the second argument to Array.
            // Each element holds only the freeze record number and freeze time.
            AddClassSpec(specs, 9, 2, SemanticZh.FrozenDataTable(), Array(Structure(
                Member(SemanticZh.FreezeRecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.FreezeTime(), Simple(SemanticZh.DateTimeSTypeName()))), SemanticZh.FrozenRecordDescription()));
            // Storage depth is a choice: selector 18 maps to long-unsigned and 6 to
            // double-long-unsigned. This is the same pairing as the pulse constant choice, listed
            // in reverse order; the order only pairs each selector with its type.
            AddClassSpec(specs, 9, 3, SemanticZh.AssociatedAttributeTable(), Array(Structure(
                Member(SemanticZh.FreezePeriod(), LongUnsignedType()),
                Member(SemanticZh.AssociatedAttribute(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.StorageDepth(), Dlt698TypeSpec.Choice(new object[] { 18, LongUnsignedType(), 6, DoubleLongUnsignedType() })))));
            // Class 13 attribute 4 renders its bit-string output state through the
            // ControlOutputStateFormat template.
            AddClassSpec(specs, 13, 4, SemanticZh.ControlOutputState(), Array(Structure(
                Member(SemanticZh.TotalAddGroupObject(), Simple(SemanticZh.OiTypeName())),
                Member(SemanticZh.ControlOutputState(), Simple(SemanticZh.BitStringTypeName(), format: SemanticZh.ControlOutputStateFormat())))));
            // Classes 14, 15 and 16 each define attribute 3 as an association table. Class 14 uses
            // the variant with an over-limit parameter array; 15 and 16 use the plainer
            // StatisticsAssociationType.
            AddClassSpec(specs, 14, 2, SemanticZh.IntervalStatisticsTable(), IntervalStatisticsResultType());
            AddClassSpec(specs, 14, 3, SemanticZh.AssociatedAttributeTable(), IntervalStatisticsAssociationType());
            // Both the sum and the average resolve their types from the OAD that leads each
            // element.
            AddClassSpec(specs, 15, 2, SemanticZh.AccumulatedAverageTable(), Array(Structure(
                Member(SemanticZh.ObjectAttributeDescriptor(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.AccumulatedSum(), ResolvedDataType()),
                Member(SemanticZh.AverageValue(), ResolvedDataType()))));
            AddClassSpec(specs, 15, 3, SemanticZh.AssociatedAttributeTable(), StatisticsAssociationType());
            // The maximum and minimum values resolve their types from the leading OAD, and each is
            // followed by its own timestamp.
            AddClassSpec(specs, 16, 2, SemanticZh.ExtremeValueTable(), Array(Structure(
                Member(SemanticZh.ObjectAttributeDescriptor(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.MaximumValue(), ResolvedDataType()),
                Member(SemanticZh.MaximumTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.MinimumValue(), ResolvedDataType()),
                Member(SemanticZh.MinimumTime(), Simple(SemanticZh.DateTimeSTypeName())))));
            AddClassSpec(specs, 16, 3, SemanticZh.AssociatedAttributeTable(), StatisticsAssociationType());
            // Each display element pairs a CSD, which names what to show, with an unsigned screen
            // number.
            AddClassSpec(specs, 17, 2, SemanticZh.DisplayObjectList(), Array(Structure(
                Member(SemanticZh.DisplayObject(), Simple(SemanticZh.CsdTypeName())),
                Member(SemanticZh.ScreenNumber(), UnsignedType()))));
            AddClassSpec(specs, 19, 11, SemanticZh.SubDeviceList(), Array(Structure(
                Member(SemanticZh.SubDeviceNumber(), UnsignedType()),
                Member(SemanticZh.SubDeviceTimeout(), Simple(SemanticZh.UnsignedTypeName(), SemanticZh.MinuteUnit())))));
            // Class 22 attribute 5 is an array of bare unsigned values with a minute unit, not of
            // structures.
            AddClassSpec(specs, 22, 5, SemanticZh.InputTimeList(), Array(Simple(SemanticZh.UnsignedTypeName(), SemanticZh.MinuteUnit())));
            // Same members as the class 7 event record minus the event source.
            Dlt698TypeSpec phaseRecord = Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.ReportStatus(), reportStates));
            // Registers attributes 6 to 9 of class 24 with one shared element type. attributeId -
            // 5 turns them into phase numbers 1 to 4 for the name template; for example, attribute
            // 7 yields string.Format(template, 2). A byte loop variable is fine because the loop
            // stops at 9, far below 255.
            for (byte attributeId = 6; attributeId <= 9; attributeId++)
            {
                AddClassSpec(specs, 24, attributeId, string.Format(SemanticZh.PhaseEventRecordTableFormat(), attributeId - 5), Array(phaseRecord));
            }

            // Class 24 attribute 10 has no event source member, unlike class 7 attribute 7, and
            // passes a description string to Array.
            AddClassSpec(specs, 24, 10, SemanticZh.CurrentValueRecordTable(), Array(Structure(
                Member(SemanticZh.OccurrenceCount(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.TimesUnit())),
                Member(SemanticZh.AccumulatedTime(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.SecondUnit()))), SemanticZh.CurrentValueRecordDescription()));
            // Class 24 attribute 14 is an array of bare time-status pairs, while class 7 attribute
            // 10 wraps each pair together with an event source.
            AddClassSpec(specs, 24, 14, SemanticZh.TimeStatusRecordTable(), Array(TimeStatusType()));
            // Shared by attribute 3 of classes 25 and 26. MultiNetworkConfigurationType builds a
            // structurally equal but separate list for its master station parameters.
            Dlt698TypeSpec masterStations = Array(Structure(
                Member(SemanticZh.IpAddress(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.Port(), LongUnsignedType())));
            AddClassSpec(specs, 25, 3, SemanticZh.MasterStationParameterTable(), masterStations);
            AddClassSpec(specs, 26, 3, SemanticZh.MasterStationParameterTable(), masterStations);
        }

        /// <summary>
        /// Adds identifier-level attributes for power maxima, device and module lists, software
        /// records, protection periods, security mode parameters, and several paired-device and
        /// channel objects. The locals maxPower and pairedDevice are each built once and registered
        /// under two keys.
        /// </summary>
        private static void AddExtraOiSpecs(IDictionary<int, Dlt698AttributeEntry> specs)
        {
            // Scaler -4 with the kilowatt unit, so under the scaler convention a raw 123456 reads
            // as 12.3456. The same spec object is registered for both 0x2140 and 0x2141.
            Dlt698TypeSpec maxPower = MaxPowerRecordType(SemanticZh.KilowattUnit(), -4);
            AddOiSpec(specs, 0x2140, 2, SemanticZh.DailyMaxActivePower(), maxPower);
            AddOiSpec(specs, 0x2141, 2, SemanticZh.MonthlyMaxActivePower(), maxPower);
            AddOiSpec(specs, 0x2600, 4, SemanticZh.DeviceList(), Array(Structure(
                Member(SemanticZh.SerialNumber(), LongUnsignedType()),
                Member(SemanticZh.DeviceAddress(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.DeviceDescription(), Simple(SemanticZh.VisibleStringTypeName())))));
            // 0x4031 gets two attributes: attribute 2 is module information, and attribute 3 is a
            // per-module version list whose elements have seven members.
            AddOiSpec(specs, 0x4031, 2, SemanticZh.ModuleInformationList(), Array(Structure(
                Member(SemanticZh.ModuleName(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ModuleIndex(), UnsignedType()),
                Member(SemanticZh.ModuleFlags(), Simple(SemanticZh.BitStringTypeName())),
                Member(SemanticZh.ModuleId(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.ModulePort(), Simple(SemanticZh.OadTypeName())))));
            AddOiSpec(specs, 0x4031, 3, SemanticZh.ModuleVersionList(), Array(Structure(
                Member(SemanticZh.ModuleNumber(), UnsignedType()),
                Member(SemanticZh.ManufacturerCode(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.SoftwareVersion(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.SoftwareDate(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.HardwareVersion(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.HardwareDate(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ExtendedVersionInformation(), Simple(SemanticZh.VisibleStringTypeName())))));
            AddOiSpec(specs, 0x4111, 3, SemanticZh.SoftwareRecordList(), Array(Structure(
                Member(SemanticZh.RecordCode(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.RecordName(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.RecordType(), UnsignedType()),
                Member(SemanticZh.RecordVersion(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.RecordLevel(), UnsignedType()),
                Member(SemanticZh.RecordRemark(), Simple(SemanticZh.VisibleStringTypeName())))));
            // Each protection period is two unsigned values carrying an hour unit.
            AddOiSpec(specs, 0x8001, 5, SemanticZh.AutoProtectionPeriods(), Array(Structure(
                Member(SemanticZh.BeginTime(), Simple(SemanticZh.UnsignedTypeName(), SemanticZh.HourUnit())),
                Member(SemanticZh.EndTime(), Simple(SemanticZh.UnsignedTypeName(), SemanticZh.HourUnit())))));
            // Each element maps an OI to a long-unsigned security mode value.
            AddOiSpec(specs, 0xF101, 3, SemanticZh.ExplicitSecurityModeParameters(), Array(Structure(
                Member(SemanticZh.ObjectIdentifier(), Simple(SemanticZh.OiTypeName())),
                Member(SemanticZh.SecurityMode(), LongUnsignedType()))));
            // Used for both the paired devices at attribute 4 and the white list at attribute 7 of
            // 0xF20B, so the two lists share one element layout.
            Dlt698TypeSpec pairedDevice = Structure(
                Member(SemanticZh.MacAddress(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.AssetNumber(), Simple(SemanticZh.OctetStringTypeName())));
            AddOiSpec(specs, 0xF20B, 4, SemanticZh.PairedDevices(), Array(pairedDevice));
            // The connection list holds master and slave device arrays that both reuse
            // DescriptorValueType, a name plus MAC octets.
            AddOiSpec(specs, 0xF20B, 5, SemanticZh.ConnectionList(), Array(Structure(
                Member(SemanticZh.PortDescriptor(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.MasterDevices(), Array(DescriptorValueType())),
                Member(SemanticZh.SlaveDevices(), Array(DescriptorValueType())))));
            // Broadcast and scan intervals carry a millisecond unit, while transmit power is a
            // bare unsigned value.
            AddOiSpec(specs, 0xF20B, 6, SemanticZh.WorkParameters(), Array(Structure(
                Member(SemanticZh.PortDescriptor(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.TransmitPower(), UnsignedType()),
                Member(SemanticZh.BroadcastInterval(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.MillisecondUnit())),
                Member(SemanticZh.ScanInterval(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.MillisecondUnit())))));
            AddOiSpec(specs, 0xF20B, 7, SemanticZh.WhiteList(), Array(pairedDevice));
            // The 0xF20D object list nests a sub-channel array inside each channel element.
            // Channel longitude and latitude are double-long values with no unit or scaler.
            AddOiSpec(specs, 0xF20D, 2, SemanticZh.ObjectList(), Array(Structure(
                Member(SemanticZh.ChannelNumber(), UnsignedType()),
                Member(SemanticZh.ChannelName(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ChannelType(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ChannelLongitude(), Simple(SemanticZh.DoubleLongTypeName())),
                Member(SemanticZh.ChannelVendor(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ChannelLatitude(), Simple(SemanticZh.DoubleLongTypeName())),
                Member(SemanticZh.ChannelModel(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ChannelVersion(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.SubChannels(), Array(Structure(
                    Member(SemanticZh.SubChannelNumber(), UnsignedType()),
                    Member(SemanticZh.SubChannelState(), UnsignedType())))))));
            // Each port configuration element pairs an OAD port descriptor with COMDCB
            // communication parameters.
            AddOiSpec(specs, 0xF20D, 3, SemanticZh.PortConfiguration(), Array(Structure(
                Member(SemanticZh.PortDescriptor(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.CommunicationParameters(), Simple(SemanticZh.ComdcbTypeName())))));
        }

        /// <summary>
        /// Builds an array of (max value, occur time) elements with a description. The value is a
        /// choice: selector 5 gives a signed double-long and selector 6 an unsigned double-long,
        /// both with the caller's unit and scaler.
        /// </summary>
        private static Dlt698TypeSpec MaxPowerRecordType(string unit, int scaler)
        {
            return Array(Structure(
                Member(SemanticZh.MaxValue(), Dlt698TypeSpec.Choice(new object[] { 5, Simple(SemanticZh.DoubleLongTypeName(), unit, scaler), 6, Simple(SemanticZh.DoubleLongUnsignedTypeName(), unit, scaler) })),
                Member(SemanticZh.OccurTime(), Simple(SemanticZh.DateTimeSTypeName()))), SemanticZh.MaxValueRecordDescription());
        }

        /// <summary>
        /// Last occurrence and last end times, both date-time-s. Used directly by class 24
        /// attribute 14 and inside the class 7 attribute 10 element.
        /// </summary>
        private static Dlt698TypeSpec TimeStatusType()
        {
            return Structure(
                Member(SemanticZh.LastOccurTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.LastEndTime(), Simple(SemanticZh.DateTimeSTypeName())));
        }

        /// <summary>
        /// Class 14 attribute 2: for each monitored OAD, an array of interval results, each holding
        /// a cumulative time in seconds and a cumulative count.
        /// </summary>
        private static Dlt698TypeSpec IntervalStatisticsResultType()
        {
            return Array(Structure(
                Member(SemanticZh.ObjectAttributeDescriptor(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.IntervalValues(), Array(Structure(
                    Member(SemanticZh.CumulativeTime(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.SecondUnit())),
                    Member(SemanticZh.CumulativeCount(), DoubleLongUnsignedType()))))));
        }

        /// <summary>
        /// Class 14 association element: an OAD, an array of generic over-limit values, a
        /// statistics period and a TI-typed frequency.
        /// </summary>
        private static Dlt698TypeSpec IntervalStatisticsAssociationType()
        {
            return Array(Structure(
                Member(SemanticZh.AssociatedAttribute(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.OverLimitParameters(), Array(DataType())),
                Member(SemanticZh.StatisticsPeriod(), UnsignedType()),
                Member(SemanticZh.StatisticsFrequency(), Simple(SemanticZh.TiTypeName()))));
        }

        /// <summary>
        /// Shared shape for attribute 3 of classes 15 and 16. Each call returns a fresh instance.
        /// </summary>
        private static Dlt698TypeSpec StatisticsAssociationType()
        {
            return Array(Structure(
                Member(SemanticZh.AssociatedAttribute(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.StatisticsPeriod(), UnsignedType()),
                Member(SemanticZh.StatisticsFrequency(), Simple(SemanticZh.TiTypeName()))));
        }

        /// <summary>
        /// Adds device, charging, task and collection objects to the identifier table. It calls
        /// AddEventOiSpecs part way through and AddInterfaceOiSpecs at the end. All writes go
        /// through the indexer, so a key repeated from BuildOiAttributeSpecs would be replaced. The
        /// 0x6002 attribute 2 entry here sits alongside attributes 8 and 10 set earlier and does
        /// not replace them.
        /// </summary>
        private static void AddDeviceOiSpecs(IDictionary<int, Dlt698AttributeEntry> specs)
        {
            AddOiSpec(specs, 0x2050, 2, SemanticZh.RunState(), Array(RunStateType()));
            // The exception flag names only 1 and 2; value 0 has no name.
            AddOiSpec(specs, 0x2708, 5, SemanticZh.ExceptionFlag(), Enum(1, SemanticZh.LowLevel(), 2, SemanticZh.HighLevel()));
            // Threshold is a long with a percent unit and scaler -2, so a raw 1500 reads as 15.00
            // under the scaler convention. The same instance is registered for attribute 5 of both
            // 0x3039 and 0x303A.
            Dlt698TypeSpec thresholdConfig = Structure(
                Member(SemanticZh.ThresholdValue(), Simple(SemanticZh.LongTypeName(), SemanticZh.PercentUnit(), -2)),
                Member(SemanticZh.JudgeDelay(), Simple(SemanticZh.UnsignedTypeName(), SemanticZh.SecondUnit())));
            AddOiSpec(specs, 0x3039, 5, SemanticZh.ConfigurationParameter(), thresholdConfig);
            AddOiSpec(specs, 0x303A, 5, SemanticZh.ConfigurationParameter(), thresholdConfig);
            // Event record units are inserted between the threshold and report-status entries.
            // This placement only matters if a key repeats.
            AddEventOiSpecs(specs);
            AddOiSpec(specs, 0x3300, 2, SemanticZh.ReportStatus(), ChannelReportStatusType());
            // Phase info uses PhaseType(true, true), which names 0 to 4. Phase currents are
            // double-long-unsigned with scaler -3, so a raw 5123 reads as 5.123 under the scaler
            // convention.
            AddOiSpec(specs, 0x420A, 2, SemanticZh.NodeIdentification(), Structure(
                Member(SemanticZh.NodeAddress(), Simple(SemanticZh.TsaTypeName())),
                Member(SemanticZh.NodeLevel(), UnsignedType()),
                Member(SemanticZh.ParentAddress(), Simple(SemanticZh.TsaTypeName())),
                Member(SemanticZh.IdentifyTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.PhaseInfo(), PhaseType(true, true)),
                Member(SemanticZh.PhaseACurrent(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.AmpereUnit(), -3)),
                Member(SemanticZh.PhaseBCurrent(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.AmpereUnit(), -3)),
                Member(SemanticZh.PhaseCCurrent(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.AmpereUnit(), -3)),
                Member(SemanticZh.NodeStatusWord(), Simple(SemanticZh.BitStringTypeName())),
                Member(SemanticZh.ExtendedInformation(), Simple(SemanticZh.OctetStringTypeName()))));
            // Identification progress names 0 as unknown, 1 to 99 as percentages, 100 as completed
            // and 255 as failed, via PercentProgressType.
            AddOiSpec(specs, 0x420B, 5, SemanticZh.IdentificationProgress(), PercentProgressType());
            AddOiSpec(specs, 0x4300, 12, SemanticZh.DeviceOperatingState(), DeviceRunningStatusType());
            // Temperatures are signed longs with scaler -1, so negative readings can be expressed.
            // Work mode here starts at 1 and has its own seven values, unrelated to WorkModeType.
            AddOiSpec(specs, 0x4314, 5, SemanticZh.AirConditionerState(), Structure(
                Member(SemanticZh.SetTemperature(), Simple(SemanticZh.LongTypeName(), SemanticZh.CelsiusUnit(), -1)),
                Member(SemanticZh.SetHumidity(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.PercentUnit(), -2)),
                Member(SemanticZh.WorkMode(), Enum(1, SemanticZh.CoolingMode(), 2, SemanticZh.HeatingMode(), 3, SemanticZh.DehumidifyMode(), 4, SemanticZh.FanMode(), 5, SemanticZh.AutoMode(), 6, SemanticZh.SleepMode(), 7, SemanticZh.EnergySavingMode())),
                Member(SemanticZh.FanSpeed(), UnsignedType()),
                Member(SemanticZh.RoomTemperature(), Simple(SemanticZh.LongTypeName(), SemanticZh.CelsiusUnit(), -1)),
                Member(SemanticZh.OutdoorTemperature(), Simple(SemanticZh.LongTypeName(), SemanticZh.CelsiusUnit(), -1)),
                Member(SemanticZh.RunTime(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.MinuteUnit())),
                Member(SemanticZh.StandbyTime(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.MinuteUnit())),
                Member(SemanticZh.CurrentPower(), Simple(SemanticZh.DoubleLongTypeName(), SemanticZh.WattUnit(), -1)),
                Member(SemanticZh.LoadRate(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.PercentUnit(), -2)),
                Member(SemanticZh.FaultCode(), LongUnsignedType())));
            // 0x4701 to 0x470A describe charging pile data. 0x4702 gets two attributes: permission
            // at 2 and pile state at 3.
            AddOiSpec(specs, 0x4701, 2, SemanticZh.ChargingTaskRecord(), ChargingTaskRecordType());
            AddOiSpec(specs, 0x4702, 2, SemanticZh.ChargingPermission(), Enum(0, SemanticZh.ChargingForbidden(), 1, SemanticZh.ChargingAllowed()));
            AddOiSpec(specs, 0x4702, 3, SemanticZh.PileState(), Enum(0, SemanticZh.Normal(), 1, SemanticZh.Abnormal()));
            AddOiSpec(specs, 0x4703, 2, SemanticZh.ChargingPileInformation(), Structure(
                Member(SemanticZh.PileModel(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.GunCount(), UnsignedType()),
                Member(SemanticZh.PileManufacturer(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.RatedMaxPower(), Simple(SemanticZh.DoubleLongTypeName(), SemanticZh.WattUnit(), -1)),
                Member(SemanticZh.RatedMinPower(), Simple(SemanticZh.DoubleLongTypeName(), SemanticZh.WattUnit(), -1)),
                Member(SemanticZh.PileType(), Enum(0, SemanticZh.AcPile(), 1, SemanticZh.DcPile()))));
            // Gun state names only values 0 and 2.
            AddOiSpec(specs, 0x4704, 2, SemanticZh.GunStateList(), Array(Structure(
                Member(SemanticZh.GunNumber(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.GunName(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.GunState(), Enum(0, SemanticZh.Normal(), 2, SemanticZh.GunOccupied())))));
            AddOiSpec(specs, 0x4708, 2, SemanticZh.ChargingSessionRecord(), ChargingSessionRecordType());
            // Charged energy uses a kWh unit with scaler -2, so a raw 1234 reads as 12.34 under
            // the scaler convention.
            AddOiSpec(specs, 0x4709, 2, SemanticZh.ChargingBill(), Structure(
                Member(SemanticZh.PileNumber(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.GunNumber(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.OrderNumber(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ChargedEnergy(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.KilowattHourUnit(), -2)),
                Member(SemanticZh.SettlementTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.BillState(), Enum(0, SemanticZh.Normal(), 1, SemanticZh.ExceptionState())),
                Member(SemanticZh.Remark(), Simple(SemanticZh.VisibleStringTypeName()))));
            // Plan parameters use the same (OAD, resolved value) pair layout as the archive annex
            // and the search result extras.
            AddOiSpec(specs, 0x470A, 2, SemanticZh.ChargingPlan(), Structure(
                Member(SemanticZh.PlanId(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.PlanStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.PlanEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.PlanParameters(), Array(Structure(
                    Member(SemanticZh.AttributeDescriptor(), Simple(SemanticZh.OadTypeName())),
                    Member(SemanticZh.AttributeValue(), ResolvedDataType())))),
                Member(SemanticZh.PlanState(), Enum(0, SemanticZh.PlanPending(), 1, SemanticZh.PlanExecuted()))));
            // PhaseType(false, false) names only phases A to C (values 1 to 3), with no unknown
            // and no three-phase entry.
            AddOiSpec(specs, 0x4803, 2, SemanticZh.PhaseSwitchInformation(), Structure(
                Member(SemanticZh.ConnectedPhase(), PhaseType(false, false)),
                Member(SemanticZh.ActivePowerValue(), Simple(SemanticZh.DoubleLongTypeName())),
                Member(SemanticZh.ReactivePowerValue(), Simple(SemanticZh.DoubleLongTypeName()))));
            AddOiSpec(specs, 0x490F, 2, SemanticZh.OnlineState(), Enum(0, SemanticZh.Offline(), 1, SemanticZh.Online()));
            // The identifiers from here on come in pairs: a set identifier registered as an array,
            // and the next identifier as a single element of the same helper type. For example,
            // the 0x6012 table and the 0x6013 unit both come from TaskConfigurationType, with each
            // call building a new instance.
            AddOiSpec(specs, 0x6002, 2, SemanticZh.AllSearchResults(), Array(SearchResultType()));
            AddOiSpec(specs, 0x6003, 2, SemanticZh.SearchResult(), SearchResultType());
            AddOiSpec(specs, 0x6012, 2, SemanticZh.TaskConfigurationTable(), Array(TaskConfigurationType()));
            AddOiSpec(specs, 0x6013, 2, SemanticZh.TaskConfigurationUnit(), TaskConfigurationType());
            AddOiSpec(specs, 0x6014, 2, SemanticZh.OrdinarySchemeSet(), Array(OrdinaryCollectionSchemeType()));
            AddOiSpec(specs, 0x6015, 2, SemanticZh.OrdinaryCollectionScheme(), OrdinaryCollectionSchemeType());
            AddOiSpec(specs, 0x6018, 2, SemanticZh.TransparentSchemeSet(), Array(TransparentSchemeType()));
            AddOiSpec(specs, 0x6019, 2, SemanticZh.TransparentScheme(), TransparentSchemeType());
            AddOiSpec(specs, 0x601E, 2, SemanticZh.CollectionRuleLibrary(), Array(CollectionRuleType()));
            AddOiSpec(specs, 0x601F, 2, SemanticZh.CollectionRule(), CollectionRuleType());
            AddOiSpec(specs, 0x6032, 2, SemanticZh.CollectionStateSet(), Array(CollectionStateType()));
            AddOiSpec(specs, 0x6033, 2, SemanticZh.CollectionState(), CollectionStateType());
            AddOiSpec(specs, 0x6034, 2, SemanticZh.TaskMonitorSet(), Array(TaskMonitorType()));
            AddOiSpec(specs, 0x6035, 2, SemanticZh.TaskMonitorUnit(), TaskMonitorType());
            // The purchase value and both thresholds are long64 with scaler -4, sharing one
            // combined energy-or-currency unit that covers both purchase types named by the
            // preceding enum.
            AddOiSpec(specs, 0x810C, 2, SemanticZh.PurchaseControlConfigurationUnit(), Structure(
                Member(SemanticZh.TotalAddGroupObject(), Simple(SemanticZh.OiTypeName())),
                Member(SemanticZh.PurchaseOrderNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.AppendRefreshFlag(), Enum(0, SemanticZh.Append(), 1, SemanticZh.Refresh())),
                Member(SemanticZh.PurchaseType(), Enum(0, SemanticZh.PurchaseEnergy(), 1, SemanticZh.PurchaseFee())),
                Member(SemanticZh.PurchaseValue(), Simple(SemanticZh.Long64TypeName(), SemanticZh.KilowattHourOrYuanUnit(), -4)),
                Member(SemanticZh.AlarmThreshold(), Simple(SemanticZh.Long64TypeName(), SemanticZh.KilowattHourOrYuanUnit(), -4)),
                Member(SemanticZh.TripThreshold(), Simple(SemanticZh.Long64TypeName(), SemanticZh.KilowattHourOrYuanUnit(), -4)),
                Member(SemanticZh.PurchaseControlMode(), Enum(0, SemanticZh.LocalMode(), 1, SemanticZh.RemoteMode()))));
            // Interface objects are added last of all identifier-level attribute entries.
            AddInterfaceOiSpecs(specs);
        }

        /// <summary>
        /// Device running status for 0x4300 attribute 12. The three counts pass an explicit scaler
        /// of 0 with a count unit. Usage percentages use scaler -2, so a raw CPU usage of 4567
        /// reads as 45.67 under the scaler convention. Temperature and humidity are unsigned longs,
        /// also with scaler -2.
        /// </summary>
        private static Dlt698TypeSpec DeviceRunningStatusType()
        {
            return Structure(
                Member(SemanticZh.DeviceState(), UnsignedType()),
                Member(SemanticZh.DeviceTemperature(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.TemperatureUnit(), -2)),
                Member(SemanticZh.DeviceHumidity(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.HumidityUnit(), -2)),
                Member(SemanticZh.RunningStatusText(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.PowerOnCount(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.CountUnit(), 0)),
                Member(SemanticZh.ResetCount(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.CountUnit(), 0)),
                Member(SemanticZh.UpgradeCount(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.CountUnit(), 0)),
                Member(SemanticZh.CpuUsage(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.PercentUnit(), -2)),
                Member(SemanticZh.MemoryUsage(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.PercentUnit(), -2)),
                Member(SemanticZh.StorageUsage(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.PercentUnit(), -2)),
                Member(SemanticZh.OperatingSystemVersion(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.KernelVersion(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ApplicationVersionText(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.StatusUpdateTime(), Simple(SemanticZh.DateTimeSTypeName())));
        }

        /// <summary>
        /// Adds identifier-level method parameter types for device lists, switch commands, task and
        /// scheme tables, control commands, file transfer, ports, routing, paired devices and
        /// container applications. Keys reuse OiAttributeKey with the method id in the low byte.
        /// Several specs are built once and reused: switchResult for three identifiers,
        /// closeCommand, controlType and phaseSelection within 0x8000, extendedTransfer for two
        /// 0xF002 methods, and portConfig for 0xF200 and 0xF201.
        /// </summary>
        private static void AddOiMethodExtraSpecs(IDictionary<int, Dlt698TypeSpec> specs)
        {
            // Device element for 0x2600 method 127. The address and description carry format
            // templates, unlike the 0x2600 attribute 4 list element, which has the same member
            // names without them.
            Dlt698TypeSpec device = Structure(
                Member(SemanticZh.SerialNumber(), Simple(SemanticZh.LongUnsignedTypeName())),
                Member(SemanticZh.DeviceAddress(), Simple(SemanticZh.OctetStringTypeName(), format: SemanticZh.DeviceAddressFormat())),
                Member(SemanticZh.DeviceDescription(), Simple(SemanticZh.VisibleStringTypeName(), format: SemanticZh.DeviceDescriptionFormat())));
            specs[OiAttributeKey(0x2600, 127)] = device;
            // Method 128 of 0x2600 takes only a null-typed parameter.
            specs[OiAttributeKey(0x2600, 128)] = Simple(SemanticZh.NullTypeName());
            // The switch command values are 0x55 and 0x99; any other byte has no name. One
            // instance is registered for method 128 of 0x4307, 0x4308 and 0x4309.
            Dlt698TypeSpec switchResult = Enum(0x55, SemanticZh.SwitchOn(), 0x99, SemanticZh.SwitchOff());
            specs[OiAttributeKey(0x4307, 128)] = switchResult;
            specs[OiAttributeKey(0x4308, 128)] = switchResult;
            specs[OiAttributeKey(0x4309, 128)] = switchResult;
            // Method 130 of 0x6012 takes a task id and a state enum naming 1 and 2, matching the
            // State member of TaskConfigurationType.
            specs[OiAttributeKey(0x6012, 130)] = Structure(
                Member(SemanticZh.TaskId(), UnsignedType()),
                Member(SemanticZh.State(), Enum(1, SemanticZh.Normal(), 2, SemanticZh.Stopped())));
            // Method 127 takes an array on 0x6012, 0x6014 and 0x601E, but a single transparent
            // scheme on 0x6018.
            specs[OiAttributeKey(0x6012, 127)] = Array(TaskConfigurationType());
            specs[OiAttributeKey(0x6014, 127)] = Array(OrdinaryCollectionSchemeType());
            specs[OiAttributeKey(0x6018, 127)] = TransparentSchemeType();
            specs[OiAttributeKey(0x601E, 127)] = Array(CollectionRuleType());
            // Supply mode names values 1 to 5; value 0 has no name.
            specs[OiAttributeKey(0x7201, 128)] = Structure(
                Member(SemanticZh.PileNumber(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.OrderNumber(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.SupplyMode(), Enum(1, SemanticZh.PowerSourceLocal(), 2, SemanticZh.PowerSourceManual(), 3, SemanticZh.PowerSourceRemote(), 4, SemanticZh.PowerSourceScheduled(), 5, SemanticZh.PowerSourceEmergency())));
            Dlt698TypeSpec closeCommand = Enum(0, SemanticZh.CloseAllowed(), 1, SemanticZh.CloseDirect());
            // Method 129 leaves the power limit time scaler null, while method 134 passes 0; both
            // apply the PowerLimitTimeFormat template.
            specs[OiAttributeKey(0x8000, 129)] = Array(Structure(
                Member(SemanticZh.ControlRelay(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.AlarmDelay(), Simple(SemanticZh.UnsignedTypeName(), SemanticZh.MinuteUnit())),
                Member(SemanticZh.PowerLimitTime(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.MinuteUnit(), null, SemanticZh.PowerLimitTimeFormat())),
                Member(SemanticZh.AutoCloseRestore(), Simple(SemanticZh.BoolTypeName(), format: SemanticZh.AutoCloseRestoreFormat()))));
            specs[OiAttributeKey(0x8000, 130)] = Array(Structure(
                Member(SemanticZh.ControlRelay(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.CloseCommand(), closeCommand)));
            specs[OiAttributeKey(0x8000, 131)] = Array(Structure(
                Member(SemanticZh.ControlRelay(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.CloseCommand(), closeCommand),
                Member(SemanticZh.Password(), Simple(SemanticZh.VisibleStringTypeName()))));
            // The trip/close and phase selection enums are shared between methods 134 and 135 of
            // 0x8000.
            Dlt698TypeSpec controlType = Enum(0, SemanticZh.Trip(), 1, SemanticZh.Close());
            Dlt698TypeSpec phaseSelection = Enum(0, SemanticZh.AllPhaseSelection(), 1, SemanticZh.PhaseA(), 2, SemanticZh.PhaseB(), 3, SemanticZh.PhaseC());
            specs[OiAttributeKey(0x8000, 134)] = Structure(
                Member(SemanticZh.ControlType(), controlType),
                Member(SemanticZh.SwitchNumber(), UnsignedType()),
                Member(SemanticZh.PhaseSelection(), phaseSelection),
                Member(SemanticZh.AlarmDelay(), Simple(SemanticZh.UnsignedTypeName(), SemanticZh.MinuteUnit(), 0)),
                Member(SemanticZh.PowerLimitTime(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.MinuteUnit(), 0, SemanticZh.PowerLimitTimeFormat())),
                Member(SemanticZh.AutoCloseRestore(), Simple(SemanticZh.BoolTypeName(), format: SemanticZh.AutoCloseRestoreFormat())));
            specs[OiAttributeKey(0x8000, 135)] = Structure(
                Member(SemanticZh.ControlType(), controlType),
                Member(SemanticZh.ClosePhase(), phaseSelection));
            // Verification pairs an enum naming 0 to 2 and 255 with an octet-string value. One
            // instance is used by both 0xF001 methods.
            Dlt698TypeSpec verification = VerificationType();
            // Method 7's block size is a choice: selector 18 for long-unsigned, 6 for
            // double-long-unsigned. Method 14 fixes it to long-unsigned and adds compatible
            // version lists and a downloader id.
            specs[OiAttributeKey(0xF001, 7)] = Structure(
                Member(SemanticZh.FileInformation(), FileInformationType()),
                Member(SemanticZh.TransferBlockSize(), Dlt698TypeSpec.Choice(new object[] { 18, LongUnsignedType(), 6, DoubleLongUnsignedType() })),
                Member(SemanticZh.Verification(), verification));
            specs[OiAttributeKey(0xF001, 14)] = Structure(
                Member(SemanticZh.FileInformation(), FileInformationType()),
                Member(SemanticZh.TransferBlockSize(), LongUnsignedType()),
                Member(SemanticZh.Verification(), verification),
                Member(SemanticZh.CompatibleSoftwareVersions(), Array(Simple(SemanticZh.VisibleStringTypeName()))),
                Member(SemanticZh.CompatibleHardwareVersions(), Array(Simple(SemanticZh.VisibleStringTypeName()))),
                Member(SemanticZh.DownloaderIdentifier(), Simple(SemanticZh.VisibleStringTypeName())));
            // 0xF002 methods 7 and 8 share one spec that combines file information with a transfer
            // protocol enum.
            Dlt698TypeSpec extendedTransfer = Structure(
                Member(SemanticZh.FileInformation(), FileInformationType()),
                Member(SemanticZh.TransferProtocol(), TransferProtocolType()));
            specs[OiAttributeKey(0xF002, 7)] = extendedTransfer;
            specs[OiAttributeKey(0xF002, 8)] = extendedTransfer;
            // Port configuration for method 127 of 0xF200 and 0xF201. Its first member is an OAD
            // port descriptor, whereas the attribute 2 port element in AddInterfaceOiSpecs starts
            // with a visible-string description.
            Dlt698TypeSpec portConfig = Structure(
                Member(SemanticZh.PortDescriptor(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.PortParameter(), Simple(SemanticZh.ComdcbTypeName())),
                Member(SemanticZh.PortFunction(), PortFunctionType()));
            specs[OiAttributeKey(0xF200, 127)] = portConfig;
            specs[OiAttributeKey(0xF201, 127)] = portConfig;
            specs[OiAttributeKey(0xF205, 127)] = Structure(
                Member(SemanticZh.Relay(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.SwitchAttribute(), SwitchAttributeType()));
            specs[OiAttributeKey(0xF207, 127)] = Structure(
                Member(SemanticZh.MultiFunctionTerminal(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.TerminalWorkMode(), MultiFunctionModeType()));
            // Route control for 0xF209 method 141: a start/stop enum, a node address list, a clear
            // flag and a duration in minutes.
            specs[OiAttributeKey(0xF209, 141)] = Structure(
                Member(SemanticZh.RouteOperation(), Enum(0, SemanticZh.StartRouting(), 1, SemanticZh.StopRouting())),
                Member(SemanticZh.NodeAddresses(), Array(Simple(SemanticZh.OctetStringTypeName()))),
                Member(SemanticZh.ClearRoute(), Simple(SemanticZh.BoolTypeName())),
                Member(SemanticZh.OperationDuration(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.MinuteUnit())));
            // 0xF20B method 128 uses the extended mode enum, which adds value 6 and names 255
            // differently from MultiFunctionModeType. Frequency points are long-unsigned values in
            // kilohertz.
            specs[OiAttributeKey(0xF20B, 128)] = Structure(
                Member(SemanticZh.PortDescriptor(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.OperatingMode(), ExtendedMultiFunctionModeType()),
                Member(SemanticZh.TransmitPowerLevel(), UnsignedType()),
                Member(SemanticZh.PairingMode(), Enum(0, SemanticZh.NoPairing(), 1, SemanticZh.NumericComparison(), 2, SemanticZh.PasskeyEntry(), 3, SemanticZh.JustWorksPairing(), 4, SemanticZh.OutOfBand())),
                Member(SemanticZh.PairingKey(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.FrequencyPoints(), Array(Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.KilohertzUnit()))));
            // 0xF400 method 130 targets one container application; OperationCommandType names
            // commands 0 to 9.
            specs[OiAttributeKey(0xF400, 130)] = Structure(
                Member(SemanticZh.ContainerName(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ApplicationName(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.OperationCommand(), OperationCommandType()),
                Member(SemanticZh.ApplicationVersion(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ApplicationHash(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ApplicationPath(), Simple(SemanticZh.VisibleStringTypeName())));
        }

        /// <summary>
        /// Adds attribute entries for port, relay, alarm, multi-function terminal, module,
        /// paired-device, link and device configuration objects. It runs last among the
        /// identifier-table builders, so its writes win over any earlier entry with the same key.
        /// </summary>
        private static void AddInterfaceOiSpecs(IDictionary<int, Dlt698AttributeEntry> specs)
        {
            // The RS-232 and RS-485 port lists at attribute 2 of 0xF200 and 0xF201 share this
            // element.
            Dlt698TypeSpec port = Structure(
                Member(SemanticZh.PortDescription(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.PortParameter(), Simple(SemanticZh.ComdcbTypeName())),
                Member(SemanticZh.PortFunction(), PortFunctionType()));
            AddOiSpec(specs, 0xF200, 2, SemanticZh.Rs232Ports(), Array(port));
            AddOiSpec(specs, 0xF201, 2, SemanticZh.Rs485Ports(), Array(port));
            // Relay element: a descriptor, an output state, a switch attribute from
            // SwitchAttributeType, and a wiring enum where 0 means wired in.
            AddOiSpec(specs, 0xF205, 2, SemanticZh.RelayOutputs(), Array(Structure(
                Member(SemanticZh.OutputDescriptor(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.CurrentState(), Enum(0, SemanticZh.NotOutput(), 1, SemanticZh.Outputting())),
                Member(SemanticZh.SwitchAttribute(), SwitchAttributeType()),
                Member(SemanticZh.WiringState(), Enum(0, SemanticZh.WiredIn(), 1, SemanticZh.NotWiredIn())))));
            // Alarm outputs are an array of bare two-value enums, one per output.
            AddOiSpec(specs, 0xF206, 2, SemanticZh.AlarmOutputs(), Array(Enum(0, SemanticZh.AlarmNotOutput(), 1, SemanticZh.AlarmOutputting())));
            AddOiSpec(specs, 0xF207, 2, SemanticZh.MultiFunctionTerminals(), Array(MultiFunctionModeType()));
            // 0xF209 attribute 7 is an array of the same five-member module structure that 0xF211
            // attribute 2 holds as a single value. The two are built separately.
            AddOiSpec(specs, 0xF209, 7, SemanticZh.ModuleInformation(), Array(Structure(
                Member(SemanticZh.ModuleIdentifier(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.InterfaceMode(), InterfaceModeType()),
                Member(SemanticZh.SupportedChannels(), LongUnsignedType()),
                Member(SemanticZh.MaxNodeCount(), LongUnsignedType()),
                Member(SemanticZh.ModuleCategory(), UnsignedType()))));
            AddOiSpec(specs, 0xF209, 22, SemanticZh.SwitchState(), Enum(0, SemanticZh.SwitchedOff(), 1, SemanticZh.SwitchedOn()));
            AddOiSpec(specs, 0xF20B, 2, SemanticZh.BluetoothDevices(), Array(Structure(
                Member(SemanticZh.DeviceIndex(), UnsignedType()),
                Member(SemanticZh.DeviceIdentity(), DescriptorValueType()),
                Member(SemanticZh.DeviceVersion(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ConnectionState(), Enum(0, SemanticZh.LinkDisconnected(), 1, SemanticZh.LinkConnecting(), 2, SemanticZh.LinkConnected(), 3, SemanticZh.LinkPaired())),
                Member(SemanticZh.DeviceMacAddress(), Simple(SemanticZh.OctetStringTypeName())))));
            AddOiSpec(specs, 0xF211, 2, SemanticZh.ModuleInformationUnit(), Structure(
                Member(SemanticZh.ModuleIdentifier(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.InterfaceMode(), InterfaceModeType()),
                Member(SemanticZh.SupportedChannels(), LongUnsignedType()),
                Member(SemanticZh.MaxNodeCount(), LongUnsignedType()),
                Member(SemanticZh.ModuleCategory(), UnsignedType())));
            // One link state enum instance, shared by the link list and link control entries of
            // 0xF302.
            Dlt698TypeSpec linkStatus = LinkStateType();
            AddOiSpec(specs, 0xF302, 2, SemanticZh.LinkList(), Array(Structure(
                Member(SemanticZh.LinkNumber(), LongUnsignedType()),
                Member(SemanticZh.LocalPort(), LongUnsignedType()),
                Member(SemanticZh.RemotePort(), LongUnsignedType()),
                Member(SemanticZh.LinkTimeout(), LongUnsignedType()),
                Member(SemanticZh.LinkFlags(), Array(Simple(SemanticZh.BitStringTypeName()))),
                Member(SemanticZh.LinkStatus(), linkStatus))));
            AddOiSpec(specs, 0xF302, 3, SemanticZh.LinkControl(), Structure(
                Member(SemanticZh.LinkCommand(), Enum(0, SemanticZh.OpenLink(), 1, SemanticZh.CloseLink())),
                Member(SemanticZh.LinkStatus(), linkStatus),
                Member(SemanticZh.LinkIndex(), UnsignedType())));
            // Device configuration comes from ExtendedDeviceConfigurationType.
            AddOiSpec(specs, 0xF402, 2, SemanticZh.DeviceConfiguration(), ExtendedDeviceConfigurationType());
        }

        /// <summary>
        /// Charging task record for 0x4701 attribute 2. Charge mode and charge state both start at
        /// 1. The power arrays are unscaled double-long values, while max and min power use scaler
        /// -4 in kilowatts, voltages scaler -1 and currents scaler -3. The 0x3324 event unit in
        /// AddEventOiSpecs repeats most of these members, built separately.
        /// </summary>
        private static Dlt698TypeSpec ChargingTaskRecordType()
        {
            return Structure(
                Member(SemanticZh.PileNumber(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.GunNumber(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.OrderNumber(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ChargeMode(), Enum(1, SemanticZh.ChargeByEnergy(), 2, SemanticZh.ChargeByTime(), 3, SemanticZh.ChargeByAmount())),
                Member(SemanticZh.SetPowerValues(), Array(Simple(SemanticZh.DoubleLongTypeName()))),
                Member(SemanticZh.ActualPowerValues(), Array(Simple(SemanticZh.DoubleLongTypeName()))),
                Member(SemanticZh.DemandPowerValues(), Array(Simple(SemanticZh.DoubleLongTypeName()))),
                Member(SemanticZh.ChargeDuration(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.SecondUnit())),
                Member(SemanticZh.MaxChargePower(), Simple(SemanticZh.DoubleLongTypeName(), SemanticZh.KilowattUnit(), -4)),
                Member(SemanticZh.MinChargePower(), Simple(SemanticZh.DoubleLongTypeName(), SemanticZh.KilowattUnit(), -4)),
                Member(SemanticZh.VoltageValues(), Array(Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.VoltUnit(), -1))),
                Member(SemanticZh.CurrentValues(), Array(Simple(SemanticZh.DoubleLongTypeName(), SemanticZh.AmpereUnit(), -3))),
                Member(SemanticZh.ChargeState(), Enum(1, SemanticZh.Charging(), 2, SemanticZh.ChargeCompleted(), 3, SemanticZh.ChargeStopped())));
        }

        /// <summary>
        /// Charging session record for 0x4708 attribute 2, ending with a power schedule array of
        /// (start, end, power) structures. The 0x3322 event unit repeats the leading members but
        /// types its power schedule as an array of generic data.
        /// </summary>
        private static Dlt698TypeSpec ChargingSessionRecordType()
        {
            return Structure(
                Member(SemanticZh.SessionId(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.GunNumber(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.StartMode(), Enum(1, SemanticZh.StartByCard(), 2, SemanticZh.StartByApp())),
                Member(SemanticZh.AuthMode(), Enum(1, SemanticZh.OnlineAuth(), 2, SemanticZh.OfflineAuth())),
                Member(SemanticZh.SessionStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.OrderNumber(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ChargedEnergy(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.KilowattHourUnit(), -2)),
                Member(SemanticZh.SessionPower(), Simple(SemanticZh.DoubleLongTypeName(), SemanticZh.KilowattUnit(), -4)),
                Member(SemanticZh.ExceptionFlag(), Enum(0, SemanticZh.Normal(), 1, SemanticZh.ExceptionState())),
                Member(SemanticZh.PowerSchedule(), Array(Structure(
                    Member(SemanticZh.StartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                    Member(SemanticZh.EndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                    Member(SemanticZh.ScheduledPower(), Simple(SemanticZh.DoubleLongTypeName(), SemanticZh.KilowattUnit(), -4))))));
        }

        /// <summary>
        /// Meter search result, used for 0x6002 attribute 2 as an array and for 0x6003 attribute 2
        /// as a single value. Phase uses PhaseType(false, true), naming 0 to 3 without the
        /// three-phase entry.
        /// </summary>
        private static Dlt698TypeSpec SearchResultType()
        {
            return Structure(
                Member(SemanticZh.CommunicationAddress(), Simple(SemanticZh.TsaTypeName())),
                Member(SemanticZh.OwningCollectorAddress(), Simple(SemanticZh.TsaTypeName())),
                Member(SemanticZh.ProtocolType(), MeterProtocolType()),
                Member(SemanticZh.Phase(), PhaseType(false, true)),
                Member(SemanticZh.SignalQuality(), UnsignedType()),
                Member(SemanticZh.SearchTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.AdditionalInformation(), Array(Structure(
                    Member(SemanticZh.AttributeDescriptor(), Simple(SemanticZh.OadTypeName())),
                    Member(SemanticZh.AttributeValue(), ResolvedDataType())))));
        }

        /// <summary>
        /// Task configuration with a nested run period: a boundary enum plus a table of (start
        /// hour, start minute, end hour, end minute) periods. Scheme type names 1 to 6 and state
        /// names 1 and 2; execution frequency and delay are TI-typed.
        /// </summary>
        private static Dlt698TypeSpec TaskConfigurationType()
        {
            Dlt698TypeSpec period = Structure(
                Member(SemanticZh.StartHour(), UnsignedType()),
                Member(SemanticZh.StartMinute(), UnsignedType()),
                Member(SemanticZh.EndHour(), UnsignedType()),
                Member(SemanticZh.EndMinute(), UnsignedType()));
            Dlt698TypeSpec runPeriod = Structure(
                Member(SemanticZh.PeriodType(), PeriodBoundaryType()),
                Member(SemanticZh.PeriodTable(), Array(period)));
            return Structure(
                Member(SemanticZh.TaskId(), UnsignedType()),
                Member(SemanticZh.ExecutionFrequency(), Simple(SemanticZh.TiTypeName())),
                Member(SemanticZh.SchemeType(), Enum(1, SemanticZh.OrdinaryCollectionScheme(), 2, SemanticZh.EventCollectionScheme(), 3, SemanticZh.TransparentScheme(), 4, SemanticZh.ReportScheme(), 5, SemanticZh.ScriptScheme(), 6, SemanticZh.CollectionRule())),
                Member(SemanticZh.SchemeNumber(), UnsignedType()),
                Member(SemanticZh.StartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.Delay(), Simple(SemanticZh.TiTypeName())),
                Member(SemanticZh.ExecutionPriority(), UnsignedType()),
                Member(SemanticZh.State(), Enum(1, SemanticZh.Normal(), 2, SemanticZh.Stopped())),
                Member(SemanticZh.PreScriptId(), LongUnsignedType()),
                Member(SemanticZh.PostScriptId(), LongUnsignedType()),
                Member(SemanticZh.TaskRunPeriod(), runPeriod));
        }

        /// <summary>
        /// Ordinary collection scheme: number, depth, a (type, generic content) collection method,
        /// a CSD column list, an MS meter set, and a storage time enum naming 0 to 7.
        /// </summary>
        private static Dlt698TypeSpec OrdinaryCollectionSchemeType()
        {
            Dlt698TypeSpec method = Structure(
                Member(SemanticZh.CollectionType(), UnsignedType()),
                Member(SemanticZh.CollectionContent(), DataType()));
            return Structure(
                Member(SemanticZh.SchemeNumber(), UnsignedType()),
                Member(SemanticZh.StorageDepth(), LongUnsignedType()),
                Member(SemanticZh.CollectionMethod(), method),
                Member(SemanticZh.RecordColumnSelection(), Array(Simple(SemanticZh.CsdTypeName()))),
                Member(SemanticZh.MeterCollection(), Simple(SemanticZh.MsTypeName())),
                Member(SemanticZh.StorageTimeSelection(), Enum(0, SemanticZh.TimeUndefined(), 1, SemanticZh.TaskStartTime(), 2, SemanticZh.RelativeTodayZero(), 3, SemanticZh.RelativeYesterdayEnd(), 4, SemanticZh.RelativeYesterdayZero(), 5, SemanticZh.RelativeMonthStart(), 6, SemanticZh.FreezeTimestamp(), 7, SemanticZh.RelativeLastMonthEnd())));
        }

        /// <summary>
        /// Transparent scheme: number, an array of contents, and depth. Each content carries a
        /// target address, before and after script ids, a control flag with a nested compare
        /// parameter, and an array of numbered raw messages.
        /// </summary>
        private static Dlt698TypeSpec TransparentSchemeType()
        {
            Dlt698TypeSpec compareParameter = Structure(
                Member(SemanticZh.FeatureByte(), UnsignedType()),
                Member(SemanticZh.InterceptStart(), LongUnsignedType()),
                Member(SemanticZh.InterceptLength(), LongUnsignedType()));
            Dlt698TypeSpec controlFlag = Structure(
                Member(SemanticZh.ReportAndWaitSubsequent(), Simple(SemanticZh.BoolTypeName())),
                Member(SemanticZh.WaitTimeout(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.SecondUnit())),
                Member(SemanticZh.ResultCompareFlag(), Enum(0, SemanticZh.NoCompare(), 1, SemanticZh.Compare(), 2, SemanticZh.CompareAndReport())),
                Member(SemanticZh.ResultCompareParameter(), compareParameter));
            Dlt698TypeSpec message = Structure(
                Member(SemanticZh.MessageNumber(), UnsignedType()),
                Member(SemanticZh.MessageContent(), Simple(SemanticZh.OctetStringTypeName())));
            Dlt698TypeSpec content = Structure(
                Member(SemanticZh.SerialNumber(), LongUnsignedType()),
                Member(SemanticZh.CommunicationAddress(), Simple(SemanticZh.TsaTypeName())),
                Member(SemanticZh.BeforeScriptId(), LongUnsignedType()),
                Member(SemanticZh.AfterScriptId(), LongUnsignedType()),
                Member(SemanticZh.SchemeControlFlag(), controlFlag),
                Member(SemanticZh.MessageSet(), Array(message)));
            return Structure(
                Member(SemanticZh.SchemeNumber(), UnsignedType()),
                Member(SemanticZh.SchemeContentSet(), Array(content)),
                Member(SemanticZh.StorageDepth(), LongUnsignedType()));
        }

        /// <summary>
        /// Collection rule: number, type, a (command, response template) description, and a
        /// numbered command list. All raw content is held in octet strings.
        /// </summary>
        private static Dlt698TypeSpec CollectionRuleType()
        {
            Dlt698TypeSpec description = Structure(
                Member(SemanticZh.CollectCommand(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.ResponseTemplate(), Simple(SemanticZh.OctetStringTypeName())));
            Dlt698TypeSpec command = Structure(
                Member(SemanticZh.CommandNumber(), LongUnsignedType()),
                Member(SemanticZh.CommandContent(), Simple(SemanticZh.OctetStringTypeName())));
            return Structure(
                Member(SemanticZh.SchemeNumber(), UnsignedType()),
                Member(SemanticZh.SchemeType(), UnsignedType()),
                Member(SemanticZh.RuleDescription(), description),
                Member(SemanticZh.CommandList(), Array(command)));
        }

        /// <summary>
        /// Collection state for 0x6032 and 0x6033. Phase uses the full PhaseType(true, true) list
        /// from 0 to 4, and phase sequence names three states.
        /// </summary>
        private static Dlt698TypeSpec CollectionStateType()
        {
            return Structure(
                Member(SemanticZh.CommunicationAddress(), Simple(SemanticZh.TsaTypeName())),
                Member(SemanticZh.RelayLevel(), UnsignedType()),
                Member(SemanticZh.RelayAddress(), Simple(SemanticZh.TsaTypeName())),
                Member(SemanticZh.Port(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.LastCollectionSuccessTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.CollectionFailureCount(), UnsignedType()),
                Member(SemanticZh.Phase(), PhaseType(true, true)),
                Member(SemanticZh.PhaseSequenceState(), Enum(0, SemanticZh.Normal(), 1, SemanticZh.LnReciprocal(), 2, SemanticZh.ReversePhaseSequence())));
        }

        /// <summary>
        /// Task monitor element: an id, a three-value execution state, start and end times, and
        /// four long-unsigned counters.
        /// </summary>
        private static Dlt698TypeSpec TaskMonitorType()
        {
            return Structure(
                Member(SemanticZh.TaskId(), UnsignedType()),
                Member(SemanticZh.TaskExecutionState(), Enum(0, SemanticZh.NotExecuted(), 1, SemanticZh.Executing(), 2, SemanticZh.Executed())),
                Member(SemanticZh.ExecutionStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.ExecutionEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.CollectionTotalCount(), LongUnsignedType()),
                Member(SemanticZh.CollectionSuccessCount(), LongUnsignedType()),
                Member(SemanticZh.SentMessageCount(), LongUnsignedType()),
                Member(SemanticZh.ReceivedMessageCount(), LongUnsignedType()));
        }

        /// <summary>
        /// Container-level device configuration: index and version strings, an application list,
        /// package information with a nested signature, and a resource monitor. Application limits
        /// are percents with scaler -2, while the monitor thresholds are percents passed with no
        /// scaler.
        /// </summary>
        private static Dlt698TypeSpec ExtendedDeviceConfigurationType()
        {
            Dlt698TypeSpec application = Structure(
                Member(SemanticZh.ApplicationIndex(), UnsignedType()),
                Member(SemanticZh.ApplicationPath(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.AutoStart(), Simple(SemanticZh.BoolTypeName())),
                Member(SemanticZh.ApplicationState(), Enum(0, SemanticZh.Engaged(), 1, SemanticZh.Disengaged())),
                Member(SemanticZh.CpuLimit(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.PercentUnit(), -2)),
                Member(SemanticZh.MemoryLimit(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.PercentUnit(), -2)),
                Member(SemanticZh.StorageLimit(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.PercentUnit(), -2)),
                Member(SemanticZh.InstallTime(), Simple(SemanticZh.DateTimeSTypeName())));
            Dlt698TypeSpec signature = Structure(
                Member(SemanticZh.SignatureAlgorithm(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.Signer(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.SignatureValue(), Simple(SemanticZh.OctetStringTypeName())));
            Dlt698TypeSpec package = Structure(
                Member(SemanticZh.PackageName(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.PackageVersion(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.PackageVendor(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.FileSize(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.ByteUnit())),
                Member(SemanticZh.PackageDigest(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.SignatureInformation(), signature));
            Dlt698TypeSpec monitor = Structure(
                Member(SemanticZh.DeviceState(), UnsignedType()),
                Member(SemanticZh.CpuThreshold(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.PercentUnit())),
                Member(SemanticZh.MemoryThreshold(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.PercentUnit())),
                Member(SemanticZh.DiskThreshold(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.PercentUnit())),
                Member(SemanticZh.MonitorSwitch(), Enum(0, SemanticZh.MonitorDisabled(), 1, SemanticZh.SwitchedOn())));
            return Structure(
                Member(SemanticZh.ContainerIndex(), UnsignedType()),
                Member(SemanticZh.ApplicationHash(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ApplicationVersion(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ContainerVersion(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ContainerImage(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ApplicationList(), Array(application)),
                Member(SemanticZh.PackageInformation(), package),
                Member(SemanticZh.ResourceMonitor(), monitor));
        }

        /// <summary>
        /// Names 0, 100 and 255 through Enum, then fills 1 to 99 by formatting each number into the
        /// progress template. Starting the loop at 1 keeps 0 as unknown, and stopping at 99 leaves
        /// 100 as completed.
        /// </summary>
        private static Dlt698TypeSpec PercentProgressType()
        {
            Dlt698TypeSpec type = Enum(0, SemanticZh.Unknown(), 100, SemanticZh.Completed(), 255, SemanticZh.Failed());
            for (int progress = 1; progress <= 99; progress++)
            {
                type.EnumValues[(byte)progress] = string.Format(SemanticZh.ProgressPercentFormat(), progress);
            }

            return type;
        }

        /// <summary>
        /// Verification used by the file transfer methods; unlike the class 18 method 4 enum, it
        /// also names 255.
        /// </summary>
        private static Dlt698TypeSpec VerificationType()
        {
            return Structure(
                Member(SemanticZh.VerificationType(), Enum(0, SemanticZh.CrcCheck(), 1, SemanticZh.Md5Check(), 2, SemanticZh.Sha1Check(), 255, SemanticZh.OtherCheck())),
                Member(SemanticZh.VerificationValue(), Simple(SemanticZh.OctetStringTypeName())));
        }

        /// <summary>
        /// Builds the phase enum from two flags. A, B and C at 1 to 3 are always included; 0 is
        /// added as unknown when includeUnknown is set, and 4 as three-phase when includeAllPhases
        /// is set. So (true, true) gives 0 to 4, (false, true) gives 0 to 3, and (false, false)
        /// gives 1 to 3. Pairs are gathered in a list and converted to the array that Enum's params
        /// parameter takes.
        /// </summary>
        private static Dlt698TypeSpec PhaseType(bool includeAllPhases, bool includeUnknown = true)
        {
            List<object> valueNamePairs = new List<object>();
            if (includeUnknown)
            {
                valueNamePairs.Add(0);
                valueNamePairs.Add(SemanticZh.Unknown());
            }

            valueNamePairs.Add(1);
            valueNamePairs.Add(SemanticZh.PhaseA());
            valueNamePairs.Add(2);
            valueNamePairs.Add(SemanticZh.PhaseB());
            valueNamePairs.Add(3);
            valueNamePairs.Add(SemanticZh.PhaseC());
            if (includeAllPhases)
            {
                valueNamePairs.Add(4);
                valueNamePairs.Add(SemanticZh.ThreePhaseConnection());
            }

            return Enum(valueNamePairs.ToArray());
        }

        /// <summary>
        /// Interval boundary kinds 0 to 3 for the task run period.
        /// </summary>
        private static Dlt698TypeSpec PeriodBoundaryType()
        {
            return Enum(0, SemanticZh.ClosedOpen(), 1, SemanticZh.OpenClosed(), 2, SemanticZh.ClosedClosed(), 3, SemanticZh.OpenOpen());
        }

        /// <summary>
        /// Transfer protocol names 0 to 4, used by the 0xF002 method parameters.
        /// </summary>
        private static Dlt698TypeSpec TransferProtocolType()
        {
            return Enum(0, SemanticZh.FtpTransfer(), 1, SemanticZh.SftpTransfer(), 2, SemanticZh.HttpTransfer(), 3, SemanticZh.HttpsTransfer(), 4, SemanticZh.OtherTransfer());
        }

        /// <summary>
        /// Port function names 0, 1 and 3; value 2 has no name.
        /// </summary>
        private static Dlt698TypeSpec PortFunctionType()
        {
            return Enum(0, SemanticZh.UplinkCommunication(), 1, SemanticZh.MeterReadingFunction(), 3, SemanticZh.Stopped());
        }

        /// <summary>
        /// Two switch attributes, 0 and 1, shared by the 0xF205 relay list and its method 127
        /// parameter.
        /// </summary>
        private static Dlt698TypeSpec SwitchAttributeType()
        {
            return Enum(0, SemanticZh.PulseMode(), 1, SemanticZh.HoldMode());
        }

        /// <summary>
        /// Multi-function modes 0 to 5 plus 255. ExtendedMultiFunctionModeType adds 6 and uses a
        /// different name for 255.
        /// </summary>
        private static Dlt698TypeSpec MultiFunctionModeType()
        {
            return Enum(0, SemanticZh.SecondPulseOutput(), 1, SemanticZh.DemandPeriodOutput(), 2, SemanticZh.PeriodSwitchOutput(), 3, SemanticZh.RemoteSignalInput(), 4, SemanticZh.PulseInput(), 5, SemanticZh.AlarmOutputMode(), 255, SemanticZh.ModeInvalid());
        }

        private static Dlt698TypeSpec ExtendedMultiFunctionModeType()
        {
            return Enum(0, SemanticZh.SecondPulseOutput(), 1, SemanticZh.DemandPeriodOutput(), 2, SemanticZh.PeriodSwitchOutput(), 3, SemanticZh.RemoteSignalInput(), 4, SemanticZh.PulseInput(), 5, SemanticZh.AlarmOutputMode(), 6, SemanticZh.BluetoothMasterMode(), 255, SemanticZh.ModeReserved());
        }

        /// <summary>
        /// Interface mode 0 or 1, shared by 0xF209 attribute 7 and 0xF211 attribute 2.
        /// </summary>
        private static Dlt698TypeSpec InterfaceModeType()
        {
            return Enum(0, SemanticZh.CarrierMode(), 1, SemanticZh.WirelessMode());
        }

        /// <summary>
        /// Name plus MAC pair, used for the device identity in 0xF20B attribute 2 and for the
        /// master and slave lists in attribute 5.
        /// </summary>
        private static Dlt698TypeSpec DescriptorValueType()
        {
            return Structure(
                Member(SemanticZh.DeviceName(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.MacAddress(), Simple(SemanticZh.OctetStringTypeName())));
        }

        /// <summary>
        /// Link states 0 to 3 for the 0xF302 entries.
        /// </summary>
        private static Dlt698TypeSpec LinkStateType()
        {
            return Enum(0, SemanticZh.LinkIdle(), 1, SemanticZh.LinkEstablishing(), 2, SemanticZh.LinkEstablished(), 3, SemanticZh.LinkClosed());
        }

        private static Dlt698TypeSpec OperationCommandType()
        {
            return Enum(0, SemanticZh.Install(), 1, SemanticZh.Uninstall(), 2, SemanticZh.StartApplication(), 3, SemanticZh.StopApplication(), 4, SemanticZh.RestartApplication(), 5, SemanticZh.UpgradeApplication(), 6, SemanticZh.EnableApplication(), 7, SemanticZh.DisableApplication(), 8, SemanticZh.QueryApplication(), 9, SemanticZh.ConfigureApplication());
        }

        /// <summary>
        /// Adds event record units for identifiers in the 0x33xx range, plus the 0x3601 list. Each
        /// unit begins with record number, start time, end time, source and channel report status,
        /// in that order, followed by event-specific fields. The source type varies among enums,
        /// OAD, TSA and null. 0x3341 is the only unit whose start and end times use the date-time
        /// type instead of date-time-s.
        /// </summary>
        private static void AddEventOiSpecs(IDictionary<int, Dlt698AttributeEntry> specs)
        {
            // The attribute flag is a bit string naming bits 0 and 1.
            AddOiSpec(specs, 0x3309, 2, SemanticZh.PowerOutageEventRecordUnit(), Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventSource(), Enum(0, SemanticZh.PowerOff(), 1, SemanticZh.PowerOn())),
                Member(SemanticZh.ReportStatus(), ChannelReportStatusType()),
                Member(SemanticZh.AttributeFlag(), Dlt698TypeSpec.BitString(new object[] { 0, SemanticZh.EventNormal(), 1, SemanticZh.EventValid() }))));
            AddOiSpec(specs, 0x330A, 2, SemanticZh.OutputEventRecordUnit(), Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventSource(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.ReportStatus(), ChannelReportStatusType()),
                Member(SemanticZh.OutputState(), Enum(0, SemanticZh.Outputting(), 1, SemanticZh.NotOutput()))));
            // The nested offline information pairs a duration in seconds with a three-value
            // reason.
            AddOiSpec(specs, 0x3317, 2, SemanticZh.NetworkStateSwitchRecordUnit(), Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventSource(), Simple(SemanticZh.TsaTypeName())),
                Member(SemanticZh.ReportStatus(), ChannelReportStatusType()),
                Member(SemanticZh.NetworkState(), Enum(0, SemanticZh.OffNetwork(), 1, SemanticZh.OnNetwork())),
                Member(SemanticZh.OfflineInformation(), Structure(
                    Member(SemanticZh.OfflineDuration(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.SecondUnit())),
                    Member(SemanticZh.OfflineReason(), Enum(0, SemanticZh.Unknown(), 1, SemanticZh.PowerOff(), 2, SemanticZh.CommunicationLost()))))));
            // The before and after values are arrays of generic data, not resolved from an OAD.
            AddOiSpec(specs, 0x3318, 2, SemanticZh.ParameterChangeRecordUnit(), Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventSource(), Enum(0, SemanticZh.LocalSource(), 1, SemanticZh.ObjectActive())),
                Member(SemanticZh.ReportStatus(), ChannelReportStatusType()),
                Member(SemanticZh.StatusFlag(), Simple(SemanticZh.BitStringTypeName())),
                Member(SemanticZh.ValuesBefore(), Array(DataType())),
                Member(SemanticZh.ValuesAfter(), Array(DataType()))));
            // Time unit selection names only 1 and 2.
            AddOiSpec(specs, 0x331A, 2, SemanticZh.MeterEventRecordUnit(), Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventSource(), Simple(SemanticZh.TsaTypeName())),
                Member(SemanticZh.ReportStatus(), ChannelReportStatusType()),
                Member(SemanticZh.ChangedAttribute(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.OutputState(), Enum(0, SemanticZh.OutputNone(), 1, SemanticZh.OutputPartial(), 2, SemanticZh.OutputFull())),
                Member(SemanticZh.TimeUnitSelection(), Enum(1, SemanticZh.Minute(), 2, SemanticZh.Hour()))));
            // The power schedule here is an array of generic data, unlike the typed schedule in
            // ChargingSessionRecordType.
            AddOiSpec(specs, 0x3322, 2, SemanticZh.ChargingSessionEventUnit(), Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventSource(), Simple(SemanticZh.NullTypeName())),
                Member(SemanticZh.ReportStatus(), ChannelReportStatusType()),
                Member(SemanticZh.PileNumber(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.GunNumber(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.StartMode(), Enum(1, SemanticZh.StartByCard(), 2, SemanticZh.StartByApp())),
                Member(SemanticZh.AuthMode(), Enum(1, SemanticZh.OnlineAuth(), 2, SemanticZh.OfflineAuth())),
                Member(SemanticZh.SessionStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.OrderNumber(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ChargedEnergy(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.KilowattHourUnit(), -2)),
                Member(SemanticZh.SessionPower(), Simple(SemanticZh.DoubleLongTypeName(), SemanticZh.KilowattUnit(), -4)),
                Member(SemanticZh.ExceptionFlag(), Enum(0, SemanticZh.Normal(), 1, SemanticZh.ExceptionState())),
                Member(SemanticZh.PowerSchedule(), Array(DataType()))));
            AddOiSpec(specs, 0x3323, 2, SemanticZh.ChargingBillEventUnit(), Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventSource(), Simple(SemanticZh.NullTypeName())),
                Member(SemanticZh.ReportStatus(), ChannelReportStatusType()),
                Member(SemanticZh.PileNumber(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.GunNumber(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.OrderNumber(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.BillTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.ChargedEnergy(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.KilowattHourUnit(), -2)),
                Member(SemanticZh.SettlementTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.BillState(), Enum(0, SemanticZh.Normal(), 1, SemanticZh.ExceptionState())),
                Member(SemanticZh.Remark(), Simple(SemanticZh.VisibleStringTypeName()))));
            AddOiSpec(specs, 0x3324, 2, SemanticZh.ChargingTaskEventUnit(), Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventSource(), Enum(1, SemanticZh.TaskStarted(), 2, SemanticZh.TaskFinished())),
                Member(SemanticZh.ReportStatus(), ChannelReportStatusType()),
                Member(SemanticZh.PileNumber(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.SetPowerValues(), Array(Simple(SemanticZh.DoubleLongTypeName()))),
                Member(SemanticZh.ActualPowerValues(), Array(Simple(SemanticZh.DoubleLongTypeName()))),
                Member(SemanticZh.ChargeDuration(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.SecondUnit())),
                Member(SemanticZh.MaxChargePower(), Simple(SemanticZh.DoubleLongTypeName(), SemanticZh.KilowattUnit(), -4)),
                Member(SemanticZh.MinChargePower(), Simple(SemanticZh.DoubleLongTypeName(), SemanticZh.KilowattUnit(), -4)),
                Member(SemanticZh.VoltageValues(), Array(Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.VoltUnit(), -1))),
                Member(SemanticZh.CurrentValues(), Array(Simple(SemanticZh.DoubleLongTypeName(), SemanticZh.AmpereUnit(), -3))),
                Member(SemanticZh.ChargeState(), Enum(1, SemanticZh.Charging(), 2, SemanticZh.ChargeCompleted(), 3, SemanticZh.ChargeStopped()))));
            AddOiSpec(specs, 0x3326, 2, SemanticZh.PowerEventRecordUnit(), PowerEventRecordType());
            // One control record spec serves 0x3327 as a single unit and 0x3601 attribute 2 as the
            // element of a list.
            Dlt698TypeSpec controlRecord = ControlEventRecordType();
            AddOiSpec(specs, 0x3327, 2, SemanticZh.ControlEventRecordUnit(), controlRecord);
            AddOiSpec(specs, 0x3601, 2, SemanticZh.ControlEventRecordList(), Array(controlRecord));
            // The new protocol enum is local to this event and names 0 to 4, not
            // MeterProtocolType's 0 to 5.
            AddOiSpec(specs, 0x3330, 2, SemanticZh.ProtocolChangeEventUnit(), Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventSource(), Simple(SemanticZh.NullTypeName())),
                Member(SemanticZh.ReportStatus(), ChannelReportStatusType()),
                Member(SemanticZh.ProtocolChanges(), Array(Structure(
                    Member(SemanticZh.ChangedDeviceAddress(), Simple(SemanticZh.OctetStringTypeName())),
                    Member(SemanticZh.NewProtocol(), Enum(0, SemanticZh.Unknown(), 1, SemanticZh.Dlt645Year1997(), 2, SemanticZh.Dlt645Year2007(), 3, SemanticZh.Dlt698Protocol(), 4, SemanticZh.Cjt188Protocol())),
                    Member(SemanticZh.ChangeRemark(), Simple(SemanticZh.OctetStringTypeName())))))));
            AddOiSpec(specs, 0x3332, 2, SemanticZh.SystemEventUnit(), Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventSource(), Enum(0, SemanticZh.SystemBoot(), 1, SemanticZh.SystemShutdown(), 2, SemanticZh.SystemUpgrade(), 3, SemanticZh.SystemReset(), 4, SemanticZh.SystemFault(), 5, SemanticZh.SystemRecovery())),
                Member(SemanticZh.ReportStatus(), ChannelReportStatusType()),
                Member(SemanticZh.EventCode(), UnsignedType())));
            // The change region uses the region type name, and the current value resolves its type
            // from the monitored OAD earlier in the structure.
            AddOiSpec(specs, 0x3341, 2, SemanticZh.DataChangeEventUnit(), Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeTypeName())),
                Member(SemanticZh.EventSource(), Simple(SemanticZh.TsaTypeName())),
                Member(SemanticZh.ReportStatus(), ChannelReportStatusType()),
                Member(SemanticZh.MonitoredAttribute(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.CurrentValue(), ResolvedDataType()),
                Member(SemanticZh.ChangeRegion(), Simple(SemanticZh.RegionTypeName())),
                Member(SemanticZh.ChangeDirection(), Enum(0, SemanticZh.Unchanged(), 1, SemanticZh.Increase(), 2, SemanticZh.Decrease(), 3, SemanticZh.Jump()))));
            AddOiSpec(specs, 0x3342, 2, SemanticZh.DataCompareEventUnit(), Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventSource(), Simple(SemanticZh.TsaTypeName())),
                Member(SemanticZh.ReportStatus(), ChannelReportStatusType()),
                Member(SemanticZh.CompareItem(), UnsignedType()),
                Member(SemanticZh.ExpectedValue(), DataType()),
                Member(SemanticZh.ActualValue(), DataType()),
                Member(SemanticZh.CompareResult(), Enum(0, SemanticZh.CompareMatch(), 1, SemanticZh.CompareMismatch()))));
            // Old and new meter readings use a kilowatt unit with no scaler.
            AddOiSpec(specs, 0x3344, 2, SemanticZh.MeterReplaceEventUnit(), Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventSource(), Simple(SemanticZh.TsaTypeName())),
                Member(SemanticZh.ReportStatus(), ChannelReportStatusType()),
                Member(SemanticZh.NewMeterNumber(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ReplaceReason(), UnsignedType()),
                Member(SemanticZh.OldMeterReading(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.KilowattUnit())),
                Member(SemanticZh.NewMeterReading(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.KilowattUnit())),
                Member(SemanticZh.ReplaceType(), Enum(0, SemanticZh.ReplaceSameType(), 1, SemanticZh.ReplaceDifferentType())),
                Member(SemanticZh.ReplaceConfirm(), Enum(0, SemanticZh.Unconfirmed(), 1, SemanticZh.Confirmed())),
                Member(SemanticZh.ReplaceTime(), Simple(SemanticZh.DateTimeSTypeName()))));
            // Start and end energy each use HourlyEnergyType, an hour point plus a kWh value with
            // scaler -2.
            AddOiSpec(specs, 0x3350, 2, SemanticZh.LoadIdentifyEventUnit(), Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventSource(), Simple(SemanticZh.TsaTypeName())),
                Member(SemanticZh.ReportStatus(), ChannelReportStatusType()),
                Member(SemanticZh.LoadEventType(), Enum(1, SemanticZh.LoadStarted(), 2, SemanticZh.LoadStopped())),
                Member(SemanticZh.LoadPower(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.WattUnit(), -1)),
                Member(SemanticZh.StartEnergy(), HourlyEnergyType()),
                Member(SemanticZh.EndEnergy(), HourlyEnergyType()),
                Member(SemanticZh.LoadCategory(), UnsignedType()),
                Member(SemanticZh.RelatedMeters(), Array(Simple(SemanticZh.TsaTypeName())))));
            // Security event type names only 0 and 3, and handling action names only 1 and 2.
            AddOiSpec(specs, 0x3351, 2, SemanticZh.SecurityEventUnit(), Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventSource(), Simple(SemanticZh.NullTypeName())),
                Member(SemanticZh.ReportStatus(), ChannelReportStatusType()),
                Member(SemanticZh.SecurityEventType(), Enum(0, SemanticZh.IllegalAccess(), 3, SemanticZh.IllegalModification())),
                Member(SemanticZh.HandlingAction(), Enum(1, SemanticZh.Trip(), 2, SemanticZh.Ignore()))));
        }

        /// <summary>
        /// Adds further record-column enums keyed, like every record column here, by column 0x2024
        /// attribute 2. 0x3600, 0x3601 and 0x3602 receive equal command lists built from separate
        /// arrays, and 0x3406 repeats the power-source list.
        /// </summary>
        private static void AddExtraRecordColumnSpecs(IDictionary<long, Dlt698TypeSpec> specs)
        {
            AddRecordColumnSpec(specs, 0x3106, new object[]
            {
                0, SemanticZh.PowerOff(),
                1, SemanticZh.PowerOn()
            });
            AddRecordColumnSpec(specs, 0x3120, new object[]
            {
                0, SemanticZh.LocalSource(),
                1, SemanticZh.ObjectActive()
            });
            // The 0x3404 list starts at 1; value 0 has no name.
            AddRecordColumnSpec(specs, 0x3404, new object[]
            {
                1, SemanticZh.TaskStarted(),
                2, SemanticZh.TaskFinished()
            });
            AddRecordColumnSpec(specs, 0x3406, new object[]
            {
                0, SemanticZh.PowerSourceMains(),
                1, SemanticZh.PowerSourceLocal(),
                2, SemanticZh.GeneralFault(),
                3, SemanticZh.PowerSourceRemote(),
                4, SemanticZh.PowerSourceScheduled(),
                5, SemanticZh.PowerSourceEmergency()
            });
            AddRecordColumnSpec(specs, 0x3600, new object[]
            {
                0, SemanticZh.RemoteCommand(),
                1, SemanticZh.LocalCommand(),
                2, SemanticZh.AutomaticCommand()
            });
            AddRecordColumnSpec(specs, 0x3601, new object[]
            {
                0, SemanticZh.RemoteCommand(),
                1, SemanticZh.LocalCommand(),
                2, SemanticZh.AutomaticCommand()
            });
            AddRecordColumnSpec(specs, 0x3602, new object[]
            {
                0, SemanticZh.RemoteCommand(),
                1, SemanticZh.LocalCommand(),
                2, SemanticZh.AutomaticCommand()
            });
        }

        /// <summary>
        /// Control event record. After the common event header it has a four-value action, before
        /// and after power as percents with scaler -2, and three optional text members.
        /// optionalText is a choice where selector 0 maps to a null spec and 10 to a visible
        /// string, and the same instance is used for all three members.
        /// </summary>
        private static Dlt698TypeSpec ControlEventRecordType()
        {
            Dlt698TypeSpec optionalText = Dlt698TypeSpec.Choice(new object[] { 0, Simple(SemanticZh.NullTypeName()), 10, Simple(SemanticZh.VisibleStringTypeName()) });
            return Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventSource(), ControlEventSourceType()),
                Member(SemanticZh.ReportStatus(), ChannelReportStatusType()),
                Member(SemanticZh.ControlAction(), Enum(0, SemanticZh.ActionTrip(), 1, SemanticZh.ActionClose(), 2, SemanticZh.ActionAlarm(), 3, SemanticZh.ActionRelease())),
                Member(SemanticZh.PowerBeforeControl(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.PercentUnit(), -2)),
                Member(SemanticZh.PowerAfterControl(), Simple(SemanticZh.LongUnsignedTypeName(), SemanticZh.PercentUnit(), -2)),
                Member(SemanticZh.ApplicationVersion(), optionalText),
                Member(SemanticZh.ApplicationHash(), optionalText),
                Member(SemanticZh.ApplicationPath(), optionalText));
        }

        /// <summary>
        /// Power event record for 0x3326: the common header with PowerEventSourceType as the
        /// source, then charging bill fields, before and after power arrays, outage times, an
        /// energy array and an outage duration in seconds.
        /// </summary>
        private static Dlt698TypeSpec PowerEventRecordType()
        {
            return Structure(
                Member(SemanticZh.RecordNumber(), DoubleLongUnsignedType()),
                Member(SemanticZh.EventStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EventSource(), PowerEventSourceType()),
                Member(SemanticZh.ReportStatus(), ChannelReportStatusType()),
                Member(SemanticZh.PileNumber(), Simple(SemanticZh.OctetStringTypeName())),
                Member(SemanticZh.GunNumber(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.OrderNumber(), Simple(SemanticZh.VisibleStringTypeName())),
                Member(SemanticZh.ChargedEnergy(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.KilowattHourUnit(), -2)),
                Member(SemanticZh.BillTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.SettlementTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.ExceptionFlag(), Enum(0, SemanticZh.Normal(), 1, SemanticZh.ExceptionState())),
                Member(SemanticZh.PowerValuesBefore(), Array(Simple(SemanticZh.DoubleLongTypeName()))),
                Member(SemanticZh.PowerValuesAfter(), Array(Simple(SemanticZh.DoubleLongTypeName()))),
                Member(SemanticZh.OutageStartTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.OutageEndTime(), Simple(SemanticZh.DateTimeSTypeName())),
                Member(SemanticZh.EnergyValues(), Array(Simple(SemanticZh.DoubleLongUnsignedTypeName()))),
                Member(SemanticZh.OutageDuration(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.SecondUnit())));
        }

        /// <summary>
        /// Per-channel report state for identifier-level events: an OAD plus an unsigned value
        /// rendered with ChannelReportStateFormat. Each call returns a new instance, so every event
        /// unit gets its own.
        /// </summary>
        private static Dlt698TypeSpec ChannelReportStatusType()
        {
            return Array(Structure(
                Member(SemanticZh.Channel(), Simple(SemanticZh.OadTypeName())),
                Member(SemanticZh.ReportState(), Simple(SemanticZh.UnsignedTypeName(), format: SemanticZh.ChannelReportStateFormat()))));
        }

        /// <summary>
        /// An hour point and a kWh energy value with scaler -2; a raw 2500 reads as 25.00 under the
        /// scaler convention.
        /// </summary>
        private static Dlt698TypeSpec HourlyEnergyType()
        {
            return Structure(
                Member(SemanticZh.TimePoint(), Simple(SemanticZh.UnsignedTypeName(), SemanticZh.HourUnit())),
                Member(SemanticZh.EnergyValue(), Simple(SemanticZh.DoubleLongUnsignedTypeName(), SemanticZh.KilowattHourUnit(), -2)));
        }

        /// <summary>
        /// Same six values as the 0x3326 and 0x3406 record-column entries. Each is a separate list,
        /// so changing one does not update the others.
        /// </summary>
        private static Dlt698TypeSpec PowerEventSourceType()
        {
            return Enum(0, SemanticZh.PowerSourceMains(), 1, SemanticZh.PowerSourceLocal(), 2, SemanticZh.GeneralFault(), 3, SemanticZh.PowerSourceRemote(), 4, SemanticZh.PowerSourceScheduled(), 5, SemanticZh.PowerSourceEmergency());
        }

        /// <summary>
        /// Same three values as the 0x3327 and 0x3600 to 0x3602 record-column entries, kept as
        /// separate lists.
        /// </summary>
        private static Dlt698TypeSpec ControlEventSourceType()
        {
            return Enum(0, SemanticZh.RemoteCommand(), 1, SemanticZh.LocalCommand(), 2, SemanticZh.AutomaticCommand());
        }

        /// <summary>
        /// Field initializers run in this textual order during type initialization, before any
        /// public lookup can reach them. None of the Build methods reads these fields, so their
        /// relative order does not matter. No method in this file writes to the dictionaries after
        /// they are built.
        /// </summary>
        private static readonly Dictionary<int, Dlt698AttributeEntry> _classAttributeSpecs = BuildClassAttributeSpecs();
        private static readonly Dictionary<int, Dlt698AttributeEntry> _oiAttributeSpecs = BuildOiAttributeSpecs();
        /// <summary>
        /// Method parameter tables are kept apart from attribute tables, so a method and an
        /// attribute with the same number never collide even though both use the same key packing.
        /// </summary>
        private static readonly Dictionary<int, Dlt698TypeSpec> _classMethodParameterSpecs = BuildClassMethodParameterSpecs();
        private static readonly Dictionary<int, Dlt698TypeSpec> _oiMethodParameterSpecs = BuildOiMethodParameterSpecs();
        /// <summary>
        /// Keyed by the long value produced by RecordColumnKey, since the three packed parts do not
        /// fit in an int.
        /// </summary>
        private static readonly Dictionary<long, Dlt698TypeSpec> _recordColumnSpecs = BuildRecordColumnSpecs();
    }
}
