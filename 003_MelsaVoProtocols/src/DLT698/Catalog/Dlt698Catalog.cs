/*
 * Holds the DL/T 698.45 object catalogue, mapping each 16-bit OI to an entry, and answers name,
 * attribute and method queries against it. The entry dictionary is filled once, on the first call
 * that needs it: EnsureInitialized runs the Build* methods in a fixed order under a lock. Each
 * builder calls Add to create an entry, then chains WithAttrs, WithMethods or WithMethodNotes to
 * attach members. Lookups prefer members stored on the entry and fall back to the defaults of the
 * entry's interface class from Dlt698InterfaceClasses. The data-type, unit, DAR and ESAM tables
 * are separate static dictionaries filled during type initialisation, so looking them up never
 * triggers the catalogue build.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelsaVo.Protocols.DLT698.Catalog
{
    /// <summary>
    /// The whole DL/T 698.45 catalogue, indexed by OI (object identifier), together with the
    /// A-XDR data-type, unit, DAR and ESAM status-word name tables.
    /// </summary>
    public static class Dlt698Catalog
    {
        /// <summary>
        /// Written only by Add, and Add runs only inside EnsureInitialized while the lock is held.
        /// Readers reach the dictionary only after _initialized is true, so once the build finishes
        /// it is read without locking and never changes again.
        /// </summary>
        private static readonly Dictionary<ushort, Dlt698OiEntry> _entries = new Dictionary<ushort, Dlt698OiEntry>();
        /// <summary>
        /// Private lock object for the one-time build; because it is not exposed, no outside code
        /// can take the same lock and stall the build.
        /// </summary>
        private static readonly object _sync = new object();
        /// <summary>
        /// Volatile so that the unlocked check in EnsureInitialized sees true only after every
        /// Build* call has finished writing _entries, never while the catalogue is half built.
        /// </summary>
        private static volatile bool _initialized;

        /// <summary>OI → entry (read-only view; populated lazily on first access).</summary>
        public static IReadOnlyDictionary<ushort, Dlt698OiEntry> Entries
        {
            // Returns the same dictionary that Add writes to, typed as read-only. Reading the
            // property triggers the full build first, so anyone enumerating it sees every entry,
            // not a partial set.
            get { EnsureInitialized(); return _entries; }
        }

        /// <summary>Looks up an OI entry, or null if the catalogue has no entry for it.</summary>
        public static Dlt698OiEntry GetOi(ushort oi)
        {
            // Every OI-based lookup passes through here, so whichever public method a caller uses
            // first pays the one-time cost of building the catalogue.
            EnsureInitialized();
            Dlt698OiEntry e;
            // An OI with no entry yields null rather than an exception; GetOiName, GetAttribute
            // and GetMethodName all expect this and test for it.
            return _entries.TryGetValue(oi, out e) ? e : null;
        }

        /// <summary>Catalogue name for an OI, or null if unknown.</summary>
        public static string GetOiName(ushort oi)
        {
            var e = GetOi(oi);
            // Unknown OIs give null here instead of a placeholder, so a caller that displays names
            // must supply its own fallback text.
            return e != null ? e.Name : null;
        }

        /// <summary>Attribute entry for an <c>(oi, attributeId)</c> pair, falling back to the
        /// interface class's standard attribute when the OI has no explicit attribute entry.
        /// Returns null when neither exists.</summary>
        public static Dlt698AttributeEntry GetAttribute(ushort oi, byte attributeId)
        {
            // Attributes attached by WithAttrs take priority over the interface class. Entries
            // built with a plain Add call have a null Attributes dictionary, so the null test
            // sends them straight to the fallback without a dictionary lookup.
            var e = GetOi(oi);
            if (e != null && e.Attributes != null && e.Attributes.TryGetValue(attributeId, out var attr))
                return attr;

            // Reached even when e is null. GetInheritedAttribute returns null for a null entry, so
            // an OI missing from the catalogue ends at the final return null.
            var inherited = GetInheritedAttribute(e, attributeId);
            if (inherited != null)
            {
                // A new entry is built on every call from the interface-class attribute, so
                // nothing is cached. ReadOnly is true when the class's Access text contains the
                // read-only marker; a null Access counts as writable. The type carries only the
                // class's type name and note, with no unit or scaler, unlike most explicit
                // attributes.
                return new Dlt698AttributeEntry
                {
                    Id = inherited.Id,
                    Name = inherited.Name,
                    ReadOnly = inherited.Access != null && inherited.Access.IndexOf(Dlt698Strings.ReadOnlyAccessMarker()) >= 0,
                    Type = Dlt698TypeSpec.Simple(inherited.TypeName, null, null, inherited.Note),
                };
            }

            // Null only when the OI has no explicit attribute with this id and its interface
            // class, if it has one, offers none.
            return null;
        }

        /// <summary>Method name for an <c>(oi, methodId)</c> pair, falling back to the interface
        /// class's standard method, then to the generic names of methods 1 and 2.
        /// Returns null when none applies.</summary>
        public static string GetMethodName(ushort oi, byte methodId)
        {
            var e = GetOi(oi);
            // Methods attached through WithMethods win over the interface class; entries without
            // any have a null Methods dictionary and fall through.
            if (e != null && e.Methods != null && e.Methods.TryGetValue(methodId, out var name))
                return name;

            // For an OI not in the catalogue, e is null and no inherited method is found, yet ids
            // 1 and 2 still receive names from the switch below.
            var inherited = GetInheritedMethod(e, methodId);
            if (inherited != null)
                return inherited.Name;

            // Last resort: ids 1 and 2 get generic names for any OI, including OIs the catalogue
            // does not know; every other id gives null.
            switch (methodId)
            {
                case 1: return Dlt698Strings.Method1Name();
                case 2: return Dlt698Strings.Method2Name();
                default: return null;
            }
        }

        /// <summary>Interface-class attribute default for a particular entry. Returns null when the
        /// entry has no interface class, the class has no such attribute, or the attribute's type
        /// names the class itself.</summary>
        public static Dlt698InterfaceAttribute GetInheritedAttribute(Dlt698OiEntry entry, byte attributeId)
        {
            // ClassId 0 means the entry declares no interface class, so there is nothing to
            // inherit.
            if (entry == null || entry.ClassId == 0) return null;
            var cls = Dlt698InterfaceClasses.Get(entry.ClassId);
            // The null-conditional chain covers an unknown class and a class without an attribute
            // list. If a class lists the same id twice, FirstOrDefault takes the first.
            var attrInfo = cls?.Attributes?.FirstOrDefault(a => a.Id == attributeId);
            // An attribute whose type name contains the class-type marker is withheld, so
            // GetAttribute reports no attribute at all rather than one typed by a class.
            if (attrInfo != null && attrInfo.TypeName != null && attrInfo.TypeName.IndexOf(Dlt698Strings.ClassTypeMarker()) >= 0)
                return null;
            return attrInfo;
        }

        /// <summary>Interface-class method default for a particular entry; null when unknown.</summary>
        public static Dlt698InterfaceMethod GetInheritedMethod(Dlt698OiEntry entry, byte methodId)
        {
            if (entry == null || entry.ClassId == 0) return null;
            var cls = Dlt698InterfaceClasses.Get(entry.ClassId);
            // Same class resolution as GetInheritedAttribute, but with no type filter: any method
            // the class lists with this id is returned, the first one if the id repeats.
            return cls?.Methods?.FirstOrDefault(m => m.Id == methodId);
        }

        /// <summary>A-XDR data-type tag → name.</summary>
        public static string GetDataTypeName(byte tag)
        {
            // Keys are the A-XDR tag bytes, the same numbers as the DATA_* constants in
            // DLT698DataTypes. Tags absent from the table, such as 7, 8, 11 or 13, return null.
            return DataTypeNames.TryGetValue(tag, out var name) ? name : null;
        }

        /// <summary>Unit numeric code → name.</summary>
        public static string GetUnitName(byte code)
        {
            // Codes 1 to 57 plus 254 and 255 are listed. Several codes share one text (13 and 14,
            // 15 and 16, 17 and 18), so a unit name does not identify a single code.
            return UnitNames.TryGetValue(code, out var name) ? name : null;
        }

        /// <summary>DAR (data access result) code → name.</summary>
        public static string GetDarName(byte dar)
        {
            // DAR codes 0 to 36 and 255 are listed; every other code returns null.
            return DarNames.TryGetValue(dar, out var name) ? name : null;
        }

        /// <summary>ESAM status word → name (high = SW1, low = SW2).</summary>
        public static string GetEsamStatusName(byte sw1, byte sw2)
        {
            // SW1 becomes the high byte and SW2 the low byte: sw1 0x6A with sw2 0x82 gives (0x6A
            // << 8) | 0x82 = 0x6A82, a key of EsamStatusWords. sw1 0x90 with sw2 0x00 gives
            // 0x9000.
            return EsamStatusWords.TryGetValue((ushort)((sw1 << 8) | sw2), out var name) ? name : null;
        }

        // ------------------------------------------------------------------------
        // Initialisation
        // ------------------------------------------------------------------------

        private static void EnsureInitialized()
        {
            // Fast path: after the first complete build, this single volatile read is the only
            // extra cost of each lookup.
            if (_initialized) return;
            // Double-checked locking. Threads that arrive while another thread is building wait
            // here, then return at the second check instead of building a second time.
            lock (_sync)
            {
                if (_initialized) return;
                // If any builder throws, _initialized stays false and the next lookup starts the
                // build again. Because Add assigns by key rather than calling Dictionary.Add,
                // running again over a partly filled dictionary overwrites entries instead of
                // failing on duplicates.
                BuildEnergy();
                BuildDemand();
                BuildVariables();
                BuildEvents();
                BuildParameters();
                BuildRemainingSeries();
                // Set last and inside the lock, so no thread can see the flag as true before every
                // entry exists.
                _initialized = true;
            }
        }

        // ------------------------------------------------------------------------
        // Entry-building helpers
        // ------------------------------------------------------------------------

        private static Dlt698OiEntry Add(ushort oi, string name, byte classId, string category, string note = null)
        {
            // Attributes, Methods and MethodNotes are left null here. The With* helpers create
            // them on first use, and the lookups treat a null dictionary as empty.
            var entry = new Dlt698OiEntry
            {
                Oi = oi,
                Name = name,
                ClassId = classId,
                Category = category,
                Note = note,
            };
            // Indexer assignment: a repeated OI replaces the earlier entry, together with every
            // member attached to it, instead of throwing.
            _entries[oi] = entry;
            // Returning the entry lets builders chain WithAttrs and WithMethods, or assign Note,
            // in the same statement.
            return entry;
        }

        /// <summary>
        /// Written as an extension method so that attribute lists chain directly after Add.
        /// Attributes are keyed by Id, so a later attribute with an id already present replaces the
        /// earlier one; 0x350B relies on this to override the attribute 6 that AddEvent attached.
        /// </summary>
        private static Dlt698OiEntry WithAttrs(this Dlt698OiEntry entry, params Dlt698AttributeEntry[] attrs)
        {
            if (entry.Attributes == null)
                entry.Attributes = new Dictionary<byte, Dlt698AttributeEntry>();
            // A repeated id inside one call also keeps only its last attribute.
            foreach (var a in attrs) entry.Attributes[a.Id] = a;
            return entry;
        }

        /// <summary>
        /// Takes alternating id and name arguments, for example (127, name127, 128, name128). Each
        /// id must be boxed as an int, because (byte)(int) unboxes to int before narrowing and an
        /// id boxed as any other type fails the unbox. A trailing id with no name after it is
        /// skipped by the i + 1 bound.
        /// </summary>
        private static Dlt698OiEntry WithMethods(this Dlt698OiEntry entry, params object[] idNamePairs)
        {
            if (entry.Methods == null)
                entry.Methods = new Dictionary<byte, string>();
            for (int i = 0; i + 1 < idNamePairs.Length; i += 2)
                entry.Methods[(byte)(int)idNamePairs[i]] = (string)idNamePairs[i + 1];
            return entry;
        }

        /// <summary>
        /// Same pairing rules as WithMethods, but fills MethodNotes; in this file only 0x6000 and
        /// 0x8000 use it.
        /// </summary>
        private static Dlt698OiEntry WithMethodNotes(this Dlt698OiEntry entry, params object[] idNotePairs)
        {
            if (entry.MethodNotes == null)
                entry.MethodNotes = new Dictionary<byte, string>();
            for (int i = 0; i + 1 < idNotePairs.Length; i += 2)
                entry.MethodNotes[(byte)(int)idNotePairs[i]] = (string)idNotePairs[i + 1];
            return entry;
        }

        /// <summary>
        /// readOnly defaults to false, so only attributes given true are flagged read-only. The
        /// type spec is stored by reference, so one spec instance passed to several attributes is
        /// shared by all of them.
        /// </summary>
        private static Dlt698AttributeEntry At(byte id, string name, Dlt698TypeSpec type = null, bool readOnly = false)
        {
            return new Dlt698AttributeEntry { Id = id, Name = name, Type = type, ReadOnly = readOnly };
        }

        /// <summary>
        /// Short helper for a named structure member, used inside Structure type specs so that long
        /// attribute definitions stay readable.
        /// </summary>
        private static Dlt698MemberSpec F(string name, Dlt698TypeSpec type)
        {
            return Dlt698MemberSpec.Create(name, type);
        }

        /// <summary>Energy unit by energy kind: active (≤2), reactive (3..8) or apparent (≥9).</summary>
        private static string EnergyUnit(int kind)
        {
            // Kinds 0, 1 and 2 map to the UnitKilowattHour text, kinds 3 to 8 to UnitKilovarHour
            // and kinds 9 and up to UnitKilovoltAmpereHour. For example, kind 5 fails the first
            // test and passes the second, giving UnitKilovarHour.
            if (kind <= 2) return Dlt698Strings.UnitKilowattHour();
            if (kind <= 8) return Dlt698Strings.UnitKilovarHour();
            return Dlt698Strings.UnitKilovoltAmpereHour();
        }

        /// <summary>Power unit by energy kind: active (≤2), reactive (3..8) or apparent (≥9).</summary>
        private static string PowerUnit(int kind)
        {
            // Same kind ranges as EnergyUnit, but returning the UnitKilowatt, UnitKilovar and
            // UnitKilovoltAmpere texts; BuildDemand takes its units from here.
            if (kind <= 2) return Dlt698Strings.UnitKilowatt();
            if (kind <= 8) return Dlt698Strings.UnitKilovar();
            return Dlt698Strings.UnitKilovoltAmpere();
        }

        // ---- Energy objects at 0x0xxx ----
        private static void BuildEnergy()
        {
            // Group labels indexed by group number 0, 1 and 2. The same number is shifted into
            // bits 8 and up of the OI, so each label always matches its OI range.
            var groups = new[] { Dlt698Strings.PhaseAll(), Dlt698Strings.EnergyGroup1(), Dlt698Strings.EnergyGroup2() };
            // Group 0 takes all 11 kinds, while groups 1 and 2 take only kinds 1 and 2. That
            // yields 11 × 4 = 44 entries for group 0 and 2 × 4 = 8 each for groups 1 and 2, 60 in
            // all.
            for (int group = 0; group <= 2; group++)
            {
                foreach (var kind in EnergyKinds)
                {
                    // Limits groups 1 and 2 to kinds 1 and 2; every other kind exists only in
                    // group 0.
                    if (group > 0 && kind.Key != 1 && kind.Key != 2) continue;
                    foreach (var phase in Phases)
                    {
                        // OI layout: group in bits 8 and up, kind in bits 4 to 7, phase in bits 0
                        // to 3. Group 1, kind 2 and phase 3 give (1 << 8) | (2 << 4) | 3 = 0x0123;
                        // group 0, kind 10 and phase 0 give 0x00A0.
                        ushort oi = (ushort)((group << 8) | (kind.Key << 4) | phase.Key);
                        // The name is built from the phase label, the kind label and the group
                        // label. Next comes the total-phase suffix, but only for the phase-0 entry
                        // of groups 1 and 2; every other entry gets PhaseAll in that position. The
                        // common energy suffix ends the name.
                        string name = phase.Value + kind.Value + groups[group]
                            + (phase.Key == 0 && group > 0 ? Dlt698Strings.PhaseEnergySuffix() : Dlt698Strings.PhaseAll())
                            + Dlt698Strings.EnergyNameSuffix();
                        // The unit depends only on the kind, so the phases and groups of one kind
                        // share it.
                        AddEnergy(oi, name, EnergyUnit(kind.Key));
                    }
                }
            }

            // The three remainder kinds are placed at 0x03xx, 0x04xx and 0x05xx, above the 0x00xx
            // to 0x02xx used by the energy groups, so the two loops cannot produce the same OI.
            var remainderKinds = new[] { Dlt698Strings.RemainderKind0(), Dlt698Strings.RemainderKind1(), Dlt698Strings.RemainderKind2() };
            for (int kind = 0; kind < remainderKinds.Length; kind++)
            {
                // category = 3 + kind maps kind 0 to 0x03xx. With the phase in the low byte, kind
                // 1 and phase 2 give (4 << 8) | 2 = 0x0402.
                int category = 3 + kind;
                foreach (var phase in Phases)
                {
                    ushort oi = (ushort)((category << 8) | phase.Key);
                    string name;
                    // For the phase-0 entry, kind 2 takes its own total name, while kinds 0 and 1
                    // take the first two characters of their kind text plus a suffix; this
                    // requires that text to be at least two characters long. Entries for phases 1
                    // to 3 put the phase label before the kind text.
                    if (phase.Key == 0) name = kind == 2 ? Dlt698Strings.RemainderTotal() : remainderKinds[kind].Substring(0, 2) + Dlt698Strings.RemainderSuffix();
                    else name = phase.Value + remainderKinds[kind];
                    // Unlike the first loop, every remainder entry uses the UnitKilowattHour text,
                    // whatever its kind.
                    AddEnergy(oi, name, Dlt698Strings.UnitKilowattHour());
                }
            }
        }

        /// <summary>
        /// Every energy OI gets class 1 and the same eleven attributes (1 to 9, 30 and 31) plus
        /// methods 1 and 2; only the unit passed in differs.
        /// </summary>
        private static void AddEnergy(ushort oi, string name, string unit)
        {
            // The Choice keys are A-XDR tags from DataTypeNames: 6 and 5 for the unsigned and
            // signed double-long, 21 and 20 for the long64 pair, 17 and 15 for unsigned and
            // integer. A decoder can therefore pick the spec from the tag it reads. Attributes 2
            // and 3 both carry -2, and attributes 4, 5, 8 and 31 carry -4, so each value matches
            // the scaler-unit attribute beside it. Note is assigned after the chain because Add
            // was called without one.
            Add(oi, name, 1, Dlt698Strings.CategoryEnergy()).WithAttrs(
                At(1, Dlt698Strings.AttrLogicalName(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString())),
                At(2, Dlt698Strings.EnergyAttr2(), Dlt698TypeSpec.Choice(
                    6, Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), unit, -2),
                    5, Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), unit, -2))),
                At(3, Dlt698Strings.AttrScalerUnit(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeScalerUnit(), unit, -2)),
                At(4, Dlt698Strings.EnergyAttr4(), Dlt698TypeSpec.Choice(
                    21, Dlt698TypeSpec.Simple(Dlt698Strings.TypeLong64Unsigned(), unit, -4),
                    20, Dlt698TypeSpec.Simple(Dlt698Strings.TypeLong64(), unit, -4))),
                At(5, Dlt698Strings.EnergyAttr5(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeScalerUnit(), unit, -4)),
                At(6, Dlt698Strings.EnergyAttr6(), Dlt698TypeSpec.Choice(
                    17, Dlt698TypeSpec.Simple(Dlt698Strings.TypeUnsigned()),
                    15, Dlt698TypeSpec.Simple(Dlt698Strings.TypeInteger()))),
                At(7, Dlt698Strings.EnergyAttr7(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeScalerUnit())),
                At(8, Dlt698Strings.EnergyAttr8(), Dlt698TypeSpec.Choice(
                    21, Dlt698TypeSpec.Simple(Dlt698Strings.TypeLong64Unsigned(), unit, -4),
                    20, Dlt698TypeSpec.Simple(Dlt698Strings.TypeLong64(), unit, -4))),
                At(9, Dlt698Strings.EnergyAttr9(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeScalerUnit())),
                At(30, Dlt698Strings.EnergyAttr30(), Dlt698TypeSpec.Simple(Dlt698Strings.EnergyAttr30Type(), unit, -2)),
                At(31, Dlt698Strings.EnergyAttr31(), Dlt698TypeSpec.Simple(Dlt698Strings.EnergyAttr30Type(), unit, -4))
            ).WithMethods(1, Dlt698Strings.Method1Name(), 2, Dlt698Strings.Method2Name())
             .Note = Dlt698Strings.EnergyNote();
        }

        // ---- Demand objects at 0x1xxx ----
        private static void BuildDemand()
        {
            // Demand has two groups; group 0 is labelled with the PhaseAll text and group 1 with
            // DemandGroup1. Unlike energy names, the group label comes first in the name.
            var groups = new[] { Dlt698Strings.PhaseAll(), Dlt698Strings.DemandGroup1() };
            // With kind 0 skipped, each group has 10 kinds × 4 phases = 40 entries, 80 in all.
            for (int group = 0; group <= 1; group++)
            {
                foreach (var kind in EnergyKinds)
                {
                    // Kind 0 gets no demand entry in either group.
                    if (kind.Key == 0) continue;
                    foreach (var phase in Phases)
                    {
                        // Demand OIs sit in the 0x1xxx series with the same group, kind and phase
                        // layout as energy: group 1, kind 3 and phase 1 give 0x1000 | 0x100 | 0x30
                        // | 1 = 0x1131.
                        ushort oi = (ushort)(0x1000 | (group << 8) | (kind.Key << 4) | phase.Key);
                        // Kinds 1 and 2 get the UnitKilowatt text, 3 to 8 UnitKilovar and 9 and 10
                        // UnitKilovoltAmpere.
                        string unit = PowerUnit(kind.Key);
                        string name = groups[group] + phase.Value + kind.Value + Dlt698Strings.CategoryDemand();
                        // Class 2 entries. Attribute 2 is an array of structures, each pairing a
                        // value (tag 5 or tag 6, scaler -4) with a date_time_s time. Attribute 3
                        // is the matching scaler-unit with -4, and attribute 31 shares that scaler
                        // too.
                        Add(oi, name, 2, Dlt698Strings.CategoryDemand())
                            .WithAttrs(
                                At(1, Dlt698Strings.AttrLogicalName(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString())),
                                At(2, Dlt698Strings.DemandAttr2(), Dlt698TypeSpec.Array(Dlt698TypeSpec.Structure(
                                    F(Dlt698Strings.DemandValueField(), Dlt698TypeSpec.Choice(
                                        5, Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), unit, -4),
                                        6, Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), unit, -4))),
                                    F(Dlt698Strings.DemandTimeField(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDateTimeS()))),
                                    Dlt698Strings.DemandArrayNote())),
                                At(3, Dlt698Strings.AttrScalerUnit(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeScalerUnit(), unit, -4)),
                                At(31, Dlt698Strings.DemandAttr31(), Dlt698TypeSpec.Simple(Dlt698Strings.DemandAttr31Type(), unit, -4))
                            ).WithMethods(1, Dlt698Strings.Method1Name(), 2, Dlt698Strings.Method2Name());
                    }
                }
            }
        }

        // ---- Variable objects at 0x2xxx ----
        private static void BuildVariables()
        {
            // The category text is fetched once and passed to every Add in this series.
            string cat = Dlt698Strings.CategoryVariable();
            // 0x2000 is class 3. Attribute 2 accepts either tag 6 with scaler -4 or tag 18
            // (long-unsigned) with scaler -1, so the scaling depends on which tag actually
            // arrives; the attribute is read-only. Note is assigned after the chain because Add
            // received none.
            Add(0x2000, Dlt698Strings.Name2000(), 3, cat).WithAttrs(
                At(2, Dlt698Strings.Attr2Of2000(), Dlt698TypeSpec.Choice(
                    6, Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitVolt(), -4),
                    18, Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitVolt(), -1)), true),
                At(3, Dlt698Strings.AttrScalerUnit(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeScalerUnit())),
                At(4, Dlt698Strings.Attr4Of2000(), Dlt698TypeSpec.Choice(
                    6, Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitVolt(), -2),
                    1, Dlt698TypeSpec.Simple(Dlt698Strings.Type2000Attr4(), Dlt698Strings.UnitVolt(), -2))),
                At(5, Dlt698Strings.Attr5Of2000(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeScalerUnit(), Dlt698Strings.UnitVolt(), -2)),
                At(6, Dlt698Strings.Attr6Of2000(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitVolt(), -4)),
                At(7, Dlt698Strings.Attr7Of2000(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2000Attr7(), Dlt698Strings.UnitPercent(), -2))
            ).Note = Dlt698Strings.Note2000();
            // 0x2001's attribute 2 is either a single tag-5 value or a tag-1 array of such values,
            // both at -3; it reuses the OI's own name as its label, and no entry note is set.
            Add(0x2001, Dlt698Strings.Name2001(), 3, cat).WithAttrs(
                At(2, Dlt698Strings.Name2001(), Dlt698TypeSpec.Choice(
                    5, Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitAmpere(), -3, Dlt698Strings.Note2001Attr2()),
                    1, Dlt698TypeSpec.Array(Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitAmpere(), -3), Dlt698Strings.Note2001Array())), true),
                At(3, Dlt698Strings.AttrScalerUnit(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeScalerUnit(), Dlt698Strings.UnitAmpere(), -3)),
                At(4, Dlt698Strings.Attr4Of2001(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitAmpere(), -3)),
                At(5, Dlt698Strings.Attr5Of2001(), Dlt698TypeSpec.Choice(
                    5, Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitAmpere(), -4),
                    1, Dlt698TypeSpec.Simple(Dlt698Strings.Type2001Attr5(), Dlt698Strings.UnitAmpere(), -4))),
                At(6, Dlt698Strings.Attr6Of2001(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitAmpere(), -3)),
                At(7, Dlt698Strings.Attr7Of2001(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeScalerUnit(), Dlt698Strings.UnitAmpere(), -4)),
                At(8, Dlt698Strings.Attr8Of2001(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitAmpere(), -3)));
            // 0x2002 and 0x2003 share the same label and type texts. Helpers named after one OI
            // are reused by others throughout this file, so a helper's name does not show which
            // OIs use it.
            Add(0x2002, Dlt698Strings.Name2002(), 3, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of2002(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2002Attr2(), Dlt698Strings.UnitDegree(), -1), true));
            Add(0x2003, Dlt698Strings.Name2003(), 3, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of2002(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2002Attr2(), Dlt698Strings.UnitDegree(), -1), true));
            // 0x2004 to 0x200A are class 4 and share one attribute-2 label. They differ by unit
            // and type text; 0x200A has no unit (null) but a -3 scaler.
            Add(0x2004, Dlt698Strings.Name2004(), 4, cat, Dlt698Strings.Note2004()).WithAttrs(At(2, Dlt698Strings.Attr2Of2004(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2001Attr5(), Dlt698Strings.UnitWatt(), -1), true));
            Add(0x2005, Dlt698Strings.Name2005(), 4, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of2004(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2001Attr5(), Dlt698Strings.UnitVar(), -1), true));
            Add(0x2006, Dlt698Strings.Name2006(), 4, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of2004(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2001Attr5(), Dlt698Strings.UnitVoltAmpere(), -1), true));
            Add(0x2007, Dlt698Strings.Name2007(), 4, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of2004(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2001Attr5(), Dlt698Strings.UnitWatt(), -1), true));
            Add(0x2008, Dlt698Strings.Name2008(), 4, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of2004(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2001Attr5(), Dlt698Strings.UnitVar(), -1), true));
            Add(0x2009, Dlt698Strings.Name2009(), 4, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of2004(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2001Attr5(), Dlt698Strings.UnitVoltAmpere(), -1), true));
            Add(0x200A, Dlt698Strings.Name200A(), 4, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of2004(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2000Attr7(), null, -3), true));
            // 0x200B and 0x200C go back to class 3, with read-only values in the UnitPercent text
            // at scaler -2.
            Add(0x200B, Dlt698Strings.Name200B(), 3, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of2002(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2000Attr7(), Dlt698Strings.UnitPercent(), -2), true));
            Add(0x200C, Dlt698Strings.Name200C(), 3, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of2002(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2000Attr7(), Dlt698Strings.UnitPercent(), -2), true));
            // Both OIs in this tuple array receive identical class-5 attribute sets; the named
            // tuple just keeps each OI next to its name for the loop.
            foreach (var harmonic in new[] { (Oi: (ushort)0x200D, Name: Dlt698Strings.Name200D()), (Oi: (ushort)0x200E, Name: Dlt698Strings.Name200E()) })
            {
                // Attributes 2 to 4 are read-only values in the UnitPercent text at -2. Attribute
                // 5 is a writable unsigned, and attribute 6 is the scaler-unit with the same unit
                // and -2.
                Add(harmonic.Oi, harmonic.Name, 5, cat).WithAttrs(
                    At(2, Dlt698Strings.Attr2Of200D(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2000Attr7(), Dlt698Strings.UnitPercent(), -2), true),
                    At(3, Dlt698Strings.Attr3Of200D(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2000Attr7(), Dlt698Strings.UnitPercent(), -2), true),
                    At(4, Dlt698Strings.Attr4Of200D(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2000Attr7(), Dlt698Strings.UnitPercent(), -2), true),
                    At(5, Dlt698Strings.Attr5Of200D(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeUnsigned())),
                    At(6, Dlt698Strings.AttrScalerUnit(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeScalerUnit(), Dlt698Strings.UnitPercent(), -2)));
            }
            // 0x200F is class 6, with attribute 2 as tag 6 at -4 or tag 18 at -2, both with the
            // UnitHertz text. The Attr2Of200F label becomes the attribute-2 name for many later
            // OIs, down to the 0x820x control entries.
            Add(0x200F, Dlt698Strings.Name200F(), 6, cat).WithAttrs(
                At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Choice(
                    6, Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitHertz(), -4),
                    18, Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitHertz(), -2)), true),
                At(4, Dlt698Strings.Attr4Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitHertz(), -4)));
            // Attribute 4 of 0x2010 uses the UnitCelsius text at -1 but is not read-only, while
            // attribute 2 is.
            Add(0x2010, Dlt698Strings.Name2010(), 6, cat).WithAttrs(
                At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLong(), Dlt698Strings.UnitCelsius(), -1), true),
                At(4, Dlt698Strings.Attr4Of2010(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2000Attr7(), Dlt698Strings.UnitCelsius(), -1)));
            Add(0x2011, Dlt698Strings.Name2011(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitVolt(), -2), true));
            Add(0x2012, Dlt698Strings.Name2012(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitVolt(), -2), true));
            // 0x2013 has a unit but no scaler argument, so its value is given unscaled.
            Add(0x2013, Dlt698Strings.Name2013(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitMinute()), true));
            // 0x2014 has an entry note and a type text but neither unit nor scaler.
            Add(0x2014, Dlt698Strings.Name2014(), 6, cat, Dlt698Strings.Note2014()).WithAttrs(At(2, Dlt698Strings.Attr2Of2014(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2014Attr2()), true));
            // Bit strings list only the positions that have names. For 0x2015 positions 0, 2, 4,
            // 6, 7 and 10 to 13 are absent, so a set bit there has no label. The entry also
            // defines method 127 and a two-value enum at attribute 5.
            Add(0x2015, Dlt698Strings.Name2015(), 6, cat).WithAttrs(
                At(2, Dlt698Strings.Attr2Of2015(), Dlt698TypeSpec.BitString(
                    1, Dlt698Strings.Bit1Of2015(), 3, Dlt698Strings.Bit3Of2015(), 5, Dlt698Strings.Bit5Of2015(), 8, Dlt698Strings.Bit8Of2015(),
                    9, Dlt698Strings.Bit9Of2015(), 14, Dlt698Strings.Bit14Of2015(), 15, Dlt698Strings.Bit15Of2015(), 16, Dlt698Strings.Bit16Of2015(),
                    17, Dlt698Strings.Bit17Of2015(), 18, Dlt698Strings.Bit18Of2015(), 19, Dlt698Strings.Bit19Of2015(), 20, Dlt698Strings.Bit20Of2015(),
                    21, Dlt698Strings.Bit21Of2015()), true),
                At(4, Dlt698Strings.Attr4Of2015(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2015Attr4())),
                At(5, Dlt698Strings.Attr5Of2015(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Enum0Of2015(), 1, Dlt698Strings.Enum1Of2015()))
            ).WithMethods(127, Dlt698Strings.Method127Of2015());
            // 0x2017 to 0x2019 are read-only signed double-long values at -4 with the
            // UnitKilowatt, UnitKilovar and UnitKilovoltAmpere texts respectively.
            Add(0x2017, Dlt698Strings.Name2017(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitKilowatt(), -4), true));
            Add(0x2018, Dlt698Strings.Name2018(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitKilovar(), -4), true));
            Add(0x2019, Dlt698Strings.Name2019(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitKilovoltAmpere(), -4), true));
            // 0x201A to 0x201C are unsigned double-long values at -4 with the
            // UnitCurrencyPerKilowattHour text.
            Add(0x201A, Dlt698Strings.Name201A(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitCurrencyPerKilowattHour(), -4), true));
            Add(0x201B, Dlt698Strings.Name201B(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitCurrencyPerKilowattHour(), -4), true));
            Add(0x201C, Dlt698Strings.Name201C(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitCurrencyPerKilowattHour(), -4), true));
            // 0x201E to 0x2025 are class 8 and, unlike their class-6 neighbours, their attributes
            // are not flagged read-only.
            Add(0x201E, Dlt698Strings.Name201E(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDateTimeS())));
            Add(0x2020, Dlt698Strings.Name2020(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDateTimeS())));
            Add(0x2021, Dlt698Strings.Name2021(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDateTimeS())));
            Add(0x2022, Dlt698Strings.Name2022(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned())));
            Add(0x2023, Dlt698Strings.Name2023(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned())));
            // 0x2024 has no attribute of its own; GetAttribute answers for it only through class
            // 8's defaults.
            Add(0x2024, Dlt698Strings.Name2024(), 8, cat, Dlt698Strings.Note2024());
            Add(0x2025, Dlt698Strings.Name2025(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2025Attr2())));
            // 0x2026 to 0x2028 are read-only long-unsigned values in the UnitPercent text at -2.
            Add(0x2026, Dlt698Strings.Name2026(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitPercent(), -2), true));
            Add(0x2027, Dlt698Strings.Name2027(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitPercent(), -2), true));
            Add(0x2028, Dlt698Strings.Name2028(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitPercent(), -2), true));
            // 0x2029 reuses the Type2000Attr4 text with the UnitAmpereHour text at -2, and has an
            // entry note.
            Add(0x2029, Dlt698Strings.Name2029(), 6, cat, Dlt698Strings.Note2029()).WithAttrs(At(2, Dlt698Strings.Attr2Of2029(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2000Attr4(), Dlt698Strings.UnitAmpereHour(), -2), true));
            Add(0x202A, Dlt698Strings.Name202A(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeTsa())));
            Add(0x202C, Dlt698Strings.Name202C(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.Type202CAttr2())));
            // 0x202D and 0x202E are read-only unsigned double-long values with the UnitCurrency
            // text at -2.
            Add(0x202D, Dlt698Strings.Name202D(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitCurrency(), -2), true));
            Add(0x202E, Dlt698Strings.Name202E(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitCurrency(), -2), true));
            // 0x2031 and 0x2032 share their own attribute label and use the UnitKilowattHour text
            // at -2.
            Add(0x2031, Dlt698Strings.Name2031(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of2031(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitKilowattHour(), -2), true));
            Add(0x2032, Dlt698Strings.Name2032(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of2031(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitKilowattHour(), -2), true));
            // 0x2033 and 0x2034 are class 5; one is a long-unsigned in the UnitVolt text at -1,
            // the other a signed double-long in the UnitAmpere text at -3.
            Add(0x2033, Dlt698Strings.Name2033(), 5, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitVolt(), -1), true));
            Add(0x2034, Dlt698Strings.Name2034(), 5, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitAmpere(), -3), true));
            // 0x2035 to 0x2038 are class 3. 0x2036 has a unit but no scaler, and 0x2037 and 0x2038
            // have a -4 scaler but no unit.
            Add(0x2035, Dlt698Strings.Name2035(), 3, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitPercent(), -4), true));
            Add(0x2036, Dlt698Strings.Name2036(), 3, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.Unit2036()), true));
            Add(0x2037, Dlt698Strings.Name2037(), 3, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), null, -4), true));
            Add(0x2038, Dlt698Strings.Name2038(), 3, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), null, -4), true));
            // 0x2040 names bits 0 to 5 and 8 to 11; bits 6 and 7 have no label.
            Add(0x2040, Dlt698Strings.Name2040(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.BitString(
                0, Dlt698Strings.Bit0Of2040(), 1, Dlt698Strings.Bit1Of2040(), 2, Dlt698Strings.Bit2Of2040(), 3, Dlt698Strings.Bit3Of2040(),
                4, Dlt698Strings.Bit4Of2040(), 5, Dlt698Strings.Bit5Of2040(), 8, Dlt698Strings.Bit8Of2040(), 9, Dlt698Strings.Bit9Of2040(),
                10, Dlt698Strings.Bit10Of2040(), 11, Dlt698Strings.Bit11Of2040()), true));
            // Bit 0 of 0x2041 is labelled with the DarName31 text from the DAR table; bits 1 and 4
            // have no label.
            Add(0x2041, Dlt698Strings.Name2041(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.BitString(
                0, Dlt698Strings.DarName31(), 2, Dlt698Strings.Bit2Of2041(), 3, Dlt698Strings.Bit3Of2041(), 5, Dlt698Strings.Bit5Of2041(),
                6, Dlt698Strings.Bit6Of2041(), 7, Dlt698Strings.Bit7Of2041(), 8, Dlt698Strings.Bit8Of2041()), true));
            // 0x2042 has a read-only three-bit string at attribute 2 and a writable attribute 4
            // that reuses the Type2015Attr4 text.
            Add(0x2042, Dlt698Strings.Name2042(), 6, cat).WithAttrs(
                At(2, Dlt698Strings.Attr2Of2042(), Dlt698TypeSpec.BitString(0, Dlt698Strings.Bit0Of2042(), 1, Dlt698Strings.Bit1Of2042(), 2, Dlt698Strings.Bit2Of2042()), true),
                At(4, Dlt698Strings.Attr4Of2042(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2015Attr4())));
            // 0x2043 is class 6 with the UnitCelsius text at -1; 0x2044 is class 4 with the
            // UnitPercent text at -2.
            Add(0x2043, Dlt698Strings.Name2043(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of2043(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2000Attr7(), Dlt698Strings.UnitCelsius(), -1), true));
            Add(0x2044, Dlt698Strings.Name2044(), 4, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2000Attr7(), Dlt698Strings.UnitPercent(), -2), true));
            // 0x2046 to 0x2048 are class 5 at -4. 0x2048 also has a writable attribute 7 with the
            // UnitWatt text.
            Add(0x2046, Dlt698Strings.Name2046(), 5, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitVolt(), -4), true));
            Add(0x2047, Dlt698Strings.Name2047(), 5, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitAmpere(), -4), true));
            Add(0x2048, Dlt698Strings.Name2048(), 5, cat).WithAttrs(
                At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitWatt(), -4), true),
                At(7, Dlt698Strings.Attr7Of2048(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2048Attr7(), Dlt698Strings.UnitWatt(), -4)));
            // 0x2049 and 0x204A share both the Note2049 entry note and the Attr2Of2049 label.
            Add(0x2049, Dlt698Strings.Name2049(), 5, cat, Dlt698Strings.Note2049()).WithAttrs(At(2, Dlt698Strings.Attr2Of2049(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2000Attr7(), Dlt698Strings.UnitPercent(), -2), true));
            Add(0x204A, Dlt698Strings.Name204A(), 5, cat, Dlt698Strings.Note2049()).WithAttrs(At(2, Dlt698Strings.Attr2Of2049(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2000Attr7(), Dlt698Strings.UnitPercent(), -2), true));
            // 0x2050's attribute 2 is a read-only enum with values 0 to 3.
            Add(0x2050, Dlt698Strings.Name2050(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Enum(
                0, Dlt698Strings.Enum0Of2050(), 1, Dlt698Strings.Enum1Of2050(), 2, Dlt698Strings.Enum2Of2050(), 3, Dlt698Strings.Enum3Of2050()), true));
            Add(0x2051, Dlt698Strings.Name2051(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of2051(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2051Attr2()), true));
            // 0x205E's attribute 2 has a type text only, with no unit or scaler.
            Add(0x205E, Dlt698Strings.Name205E(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.Type205EAttr2()), true));
            // 0x2060 to 0x2062 are class 5 at -4, in the UnitVolt, UnitAmpere and UnitWatt texts.
            Add(0x2060, Dlt698Strings.Name2060(), 5, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitVolt(), -4), true));
            Add(0x2061, Dlt698Strings.Name2061(), 5, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitAmpere(), -4), true));
            Add(0x2062, Dlt698Strings.Name2062(), 5, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitWatt(), -4), true));
            // From 0x2063 on, many entries are plain Add calls with just a class, so attribute and
            // method lookups for them depend entirely on the interface-class fallback.
            Add(0x2063, Dlt698Strings.Name2063(), 5, cat, Dlt698Strings.Note2063());
            Add(0x2064, Dlt698Strings.Name2064(), 5, cat, Dlt698Strings.Note2064());
            Add(0x2065, Dlt698Strings.Name2065(), 5, cat);
            Add(0x2066, Dlt698Strings.Name2066(), 5, cat);
            Add(0x2067, Dlt698Strings.Name2067(), 6, cat);
            // Runs of consecutive OIs share a class: 0x2100 to 0x2104 are class 14, 0x2110 to
            // 0x2114 class 15 and 0x2120 to 0x2124 class 16, none with members of its own.
            Add(0x2100, Dlt698Strings.Name2100(), 14, cat);
            Add(0x2101, Dlt698Strings.Name2101(), 14, cat);
            Add(0x2102, Dlt698Strings.Name2102(), 14, cat);
            Add(0x2103, Dlt698Strings.Name2103(), 14, cat);
            Add(0x2104, Dlt698Strings.Name2104(), 14, cat);
            Add(0x2110, Dlt698Strings.Name2110(), 15, cat);
            Add(0x2111, Dlt698Strings.Name2111(), 15, cat);
            Add(0x2112, Dlt698Strings.Name2112(), 15, cat);
            Add(0x2113, Dlt698Strings.Name2113(), 15, cat);
            Add(0x2114, Dlt698Strings.Name2114(), 15, cat);
            Add(0x2120, Dlt698Strings.Name2120(), 16, cat);
            Add(0x2121, Dlt698Strings.Name2121(), 16, cat);
            Add(0x2122, Dlt698Strings.Name2122(), 16, cat);
            Add(0x2123, Dlt698Strings.Name2123(), 16, cat);
            Add(0x2124, Dlt698Strings.Name2124(), 16, cat);
            // 0x2131 to 0x2133 are class 6; 0x2132 and 0x2133 share the Note2132 text.
            Add(0x2131, Dlt698Strings.Name2131(), 6, cat, Dlt698Strings.Note2131());
            Add(0x2132, Dlt698Strings.Name2132(), 6, cat, Dlt698Strings.Note2132());
            Add(0x2133, Dlt698Strings.Name2133(), 6, cat, Dlt698Strings.Note2132());
            // 0x2140 and 0x2141 are class 2, the class of the demand entries, but they carry none
            // of the attributes BuildDemand attaches.
            Add(0x2140, Dlt698Strings.Name2140(), 2, cat, Dlt698Strings.Note2140());
            Add(0x2141, Dlt698Strings.Name2141(), 2, cat, Dlt698Strings.Note2141());
            // 0x2200 to 0x2204 are class 6 entries with no members, some with notes.
            Add(0x2200, Dlt698Strings.Name2200(), 6, cat, Dlt698Strings.Note2200());
            Add(0x2201, Dlt698Strings.Name2201(), 6, cat);
            Add(0x2202, Dlt698Strings.Name2202(), 6, cat);
            Add(0x2203, Dlt698Strings.Name2203(), 6, cat, Dlt698Strings.Note2203());
            Add(0x2204, Dlt698Strings.Name2204(), 6, cat, Dlt698Strings.Note2204());
            // i runs from 1 to 8, creating 0x2301 to 0x2308 as class 23 and 0x2401 to 0x2408 as
            // class 12. Each name is the prefix followed by the decimal index, so 0x2303 becomes
            // prefix + "3"; 0x2300 and 0x2400 themselves get no entry.
            for (int i = 1; i <= 8; i++)
            {
                Add((ushort)(0x2300 + i), Dlt698Strings.Name2300Prefix() + i.ToString(), 23, cat);
                Add((ushort)(0x2400 + i), Dlt698Strings.Name2400Prefix() + i.ToString(), 12, cat);
            }
            // 0x2500 and 0x2501 use the UnitCubicMetre text at -4, 0x2502 UnitJoule at -2, 0x2503
            // UnitJoulePerHour at -2 and 0x2504 UnitHour with no scaler.
            Add(0x2500, Dlt698Strings.Name2500(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitCubicMetre(), -4), true));
            Add(0x2501, Dlt698Strings.Name2501(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitCubicMetre(), -4), true));
            Add(0x2502, Dlt698Strings.Name2502(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitJoule(), -2), true));
            Add(0x2503, Dlt698Strings.Name2503(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitJoulePerHour(), -2), true));
            Add(0x2504, Dlt698Strings.Name2504(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitHour()), true));
            Add(0x2505, Dlt698Strings.Name2505(), 6, cat, Dlt698Strings.Note2505());
            Add(0x2506, Dlt698Strings.Name2506(), 6, cat, Dlt698Strings.Note2506());
            // For 0x2600, attribute 2 is a read-only array of long values in the UnitCelsius text
            // at -1, and attribute 4 is a writable array of three-field structures. Methods 127
            // and 128 are defined on the entry itself.
            Add(0x2600, Dlt698Strings.Name2600(), 6, cat).WithAttrs(
                At(2, Dlt698Strings.Name2600(), Dlt698TypeSpec.Array(Dlt698TypeSpec.Simple(Dlt698Strings.TypeLong(), Dlt698Strings.UnitCelsius(), -1), Dlt698Strings.Note2600Array()), true),
                At(4, Dlt698Strings.Attr4Of2600(), Dlt698TypeSpec.Array(Dlt698TypeSpec.Structure(
                    F(Dlt698Strings.Field1Of2600(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned())),
                    F(Dlt698Strings.Field2Of2600(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString(), null, null, Dlt698Strings.Note2600Field2())),
                    F(Dlt698Strings.Field3Of2600(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeVisibleString(), null, null, Dlt698Strings.Note2600Field3()))), null))
            ).WithMethods(127, Dlt698Strings.Method127Of2600(), 128, Dlt698Strings.Method128Of2600());
            // 0x2601 reuses the Type2002Attr2 text with its own Unit2601 text at -1.
            Add(0x2601, Dlt698Strings.Name2601(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2002Attr2(), Dlt698Strings.Unit2601(), -1), true));
            Add(0x2602, Dlt698Strings.Name2602(), 6, cat, Dlt698Strings.Note2602());
            // 0x2603's attribute uses the OI name as its label and has its own note in addition to
            // the entry note.
            Add(0x2603, Dlt698Strings.Name2603(), 6, cat, Dlt698Strings.Note2603()).WithAttrs(At(2, Dlt698Strings.Name2603(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2603Attr2(), null, null, Dlt698Strings.Note2603Attr2()), true));
            Add(0x2604, Dlt698Strings.Name2604(), 6, cat);
            Add(0x2605, Dlt698Strings.Name2605(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitPercent(), -2), true));
            // 0x2606 to 0x2608 are read-only arrays of unsigned values with no unit and an
            // explicit scaler of 0.
            Add(0x2606, Dlt698Strings.Name2606(), 6, cat, Dlt698Strings.Note2606()).WithAttrs(At(2, Dlt698Strings.Name2606(), Dlt698TypeSpec.Array(Dlt698TypeSpec.Simple(Dlt698Strings.TypeUnsigned(), null, 0), null), true));
            Add(0x2607, Dlt698Strings.Name2607(), 6, cat, Dlt698Strings.Note2607()).WithAttrs(At(2, Dlt698Strings.Name2607(), Dlt698TypeSpec.Array(Dlt698TypeSpec.Simple(Dlt698Strings.TypeUnsigned(), null, 0), null), true));
            Add(0x2608, Dlt698Strings.Name2608(), 6, cat, Dlt698Strings.Note2608()).WithAttrs(At(2, Dlt698Strings.Name2608(), Dlt698TypeSpec.Array(Dlt698TypeSpec.Simple(Dlt698Strings.TypeUnsigned(), null, 0), null), true));
            // 0x2609 names bits 0, 1 and 2 with the PhaseA, PhaseB and PhaseC texts.
            Add(0x2609, Dlt698Strings.Name2609(), 6, cat, Dlt698Strings.Note2609()).WithAttrs(At(2, Dlt698Strings.Name2609(), Dlt698TypeSpec.BitString(0, Dlt698Strings.PhaseA(), 1, Dlt698Strings.PhaseB(), 2, Dlt698Strings.PhaseC()), true));
            // 0x260A to 0x260C are class 3 and read-only; 0x260D is class 6 and not flagged
            // read-only.
            Add(0x260A, Dlt698Strings.Name260A(), 3, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitAmpere(), -3), true));
            Add(0x260B, Dlt698Strings.Name260B(), 3, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitVar(), -1), true));
            Add(0x260C, Dlt698Strings.Name260C(), 3, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLong(), Dlt698Strings.UnitPercent(), -1), true));
            Add(0x260D, Dlt698Strings.Name260D(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLong(), Dlt698Strings.UnitPercent(), -1)));
            Add(0x260E, Dlt698Strings.Name260E(), 6, cat, Dlt698Strings.Note260E());
            // 0x2610 is a read-only long-unsigned in the UnitPercent text at -2.
            Add(0x2610, Dlt698Strings.Name2610(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitPercent(), -2), true));
            // A single structure of eleven long-unsigned fields, built once here and referenced by
            // the choice on 0x2611.
            var counters = Dlt698TypeSpec.Structure(
                F(Dlt698Strings.Field1Of2611(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned())),
                F(Dlt698Strings.Field2Of2611(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned())),
                F(Dlt698Strings.Field3Of2611(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned())),
                F(Dlt698Strings.Field4Of2611(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned())),
                F(Dlt698Strings.Field5Of2611(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned())),
                F(Dlt698Strings.Field6Of2611(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned())),
                F(Dlt698Strings.Field7Of2611(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned())),
                F(Dlt698Strings.Field8Of2611(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned())),
                F(Dlt698Strings.Field9Of2611(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned())),
                F(Dlt698Strings.Field10Of2611(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned())),
                F(Dlt698Strings.Field11Of2611(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned())));
            // The choice pairs tag 0 (null) with tag 2 (structure), so the attribute is either
            // empty or the whole eleven-field counter structure.
            Add(0x2611, Dlt698Strings.Name2611(), 6, cat, Dlt698Strings.Note2611()).WithAttrs(At(2, Dlt698Strings.Name2611(), Dlt698TypeSpec.Choice(
                0, Dlt698TypeSpec.Simple(Dlt698Strings.TypeNull()),
                2, counters), true));
            // 0x2612 is a read-only long-unsigned in the UnitAmpere text at -3; its Note2612 text
            // is reused later by 0x4921 to 0x4924.
            Add(0x2612, Dlt698Strings.Name2612(), 6, cat, Dlt698Strings.Note2612()).WithAttrs(At(2, Dlt698Strings.Name2612(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitAmpere(), -3), true));
            // 0x2613 names bits 0 to 2 with its own texts.
            Add(0x2613, Dlt698Strings.Name2613(), 6, cat, Dlt698Strings.Note2613()).WithAttrs(At(2, Dlt698Strings.Name2613(), Dlt698TypeSpec.BitString(0, Dlt698Strings.Bit0Of2613(), 1, Dlt698Strings.Bit1Of2613(), 2, Dlt698Strings.Bit2Of2613()), true));
            // 0x2700 and 0x2701 are class 3; 0x2702 to 0x2709 are class 6.
            Add(0x2700, Dlt698Strings.Name2700(), 3, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitVolt(), -1), true));
            Add(0x2701, Dlt698Strings.Name2701(), 3, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitAmpere(), -3), true));
            Add(0x2702, Dlt698Strings.Name2702(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitVolt(), -1), true));
            Add(0x2703, Dlt698Strings.Name2703(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitPercent(), -2), true));
            Add(0x2704, Dlt698Strings.Name2704(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2000Attr7(), Dlt698Strings.UnitCelsius(), -1), true));
            // 0x2705 has the UnitPercent text but no scaler, unlike the -2 on 0x2703.
            Add(0x2705, Dlt698Strings.Name2705(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitPercent()), true));
            // 0x2706, 0x2708 and 0x2709 carry only notes; their members come from class 6.
            Add(0x2706, Dlt698Strings.Name2706(), 6, cat, Dlt698Strings.Note2706());
            Add(0x2707, Dlt698Strings.Name2707(), 6, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLong(), Dlt698Strings.UnitCelsius(), -1), true));
            Add(0x2708, Dlt698Strings.Name2708(), 6, cat, Dlt698Strings.Note2708());
            Add(0x2709, Dlt698Strings.Name2709(), 6, cat, Dlt698Strings.Note2709());
        }

        // ---- Event objects at 0x3xxx ----
        private static void BuildEvents()
        {
            // The category text is needed only for OIs added with plain Add; AddEvent looks the
            // event category up itself.
            string cat = Dlt698Strings.CategoryEvent();
            // AddEvent attaches standard members only for classes 7 and 24, so the class passed
            // here decides which member set an OI gets.
            AddEvent(0x3000, Dlt698Strings.Name3000(), 24, Dlt698Strings.Note3000());
            AddEvent(0x3001, Dlt698Strings.Name3001(), 24, Dlt698Strings.Note3001());
            AddEvent(0x3002, Dlt698Strings.Name3002(), 24, Dlt698Strings.Note3002());
            AddEvent(0x3003, Dlt698Strings.Name3003(), 24, Dlt698Strings.Note3003());
            AddEvent(0x3004, Dlt698Strings.Name3004(), 24, Dlt698Strings.Note3004());
            AddEvent(0x3005, Dlt698Strings.Name3005(), 24, Dlt698Strings.Note3005());
            AddEvent(0x3006, Dlt698Strings.Name3006(), 24, Dlt698Strings.Note3006());
            AddEvent(0x3007, Dlt698Strings.Name3007(), 24, Dlt698Strings.Note3007());
            // 0x3007 and 0x3008 share one note; several later groups also share notes, such as
            // 0x300E to 0x3011 with 0x302F, and 0x301D, 0x301E and 0x302D.
            AddEvent(0x3008, Dlt698Strings.Name3008(), 24, Dlt698Strings.Note3007());
            // 0x3009 to 0x300A switch to class 7, the event-object set, after the class-24 run
            // from 0x3000.
            AddEvent(0x3009, Dlt698Strings.Name3009(), 7, Dlt698Strings.Note3009());
            AddEvent(0x300A, Dlt698Strings.Name300A(), 7, Dlt698Strings.Note3009());
            AddEvent(0x300B, Dlt698Strings.Name300B(), 24, Dlt698Strings.Note300B());
            AddEvent(0x300C, Dlt698Strings.Name300C(), 7, Dlt698Strings.Note300C());
            // With no note argument, the standard structure attribute's note is null as well.
            AddEvent(0x300D, Dlt698Strings.Name300D(), 7);
            AddEvent(0x300E, Dlt698Strings.Name300E(), 7, Dlt698Strings.Note300E());
            AddEvent(0x300F, Dlt698Strings.Name300F(), 7, Dlt698Strings.Note300E());
            AddEvent(0x3010, Dlt698Strings.Name3010(), 7, Dlt698Strings.Note300E());
            AddEvent(0x3011, Dlt698Strings.Name3011(), 7, Dlt698Strings.Note300E());
            AddEvent(0x3012, Dlt698Strings.Name3012(), 7);
            AddEvent(0x3013, Dlt698Strings.Name3013(), 7);
            AddEvent(0x3014, Dlt698Strings.Name3014(), 7);
            AddEvent(0x3015, Dlt698Strings.Name3015(), 7);
            AddEvent(0x3016, Dlt698Strings.Name3016(), 7);
            AddEvent(0x3017, Dlt698Strings.Name3017(), 7);
            AddEvent(0x3018, Dlt698Strings.Name3018(), 7);
            AddEvent(0x3019, Dlt698Strings.Name3019(), 7);
            AddEvent(0x301A, Dlt698Strings.Name301A(), 7);
            AddEvent(0x301B, Dlt698Strings.Name301B(), 7);
            AddEvent(0x301C, Dlt698Strings.Name301C(), 7);
            AddEvent(0x301D, Dlt698Strings.Name301D(), 7, Dlt698Strings.Note301D());
            AddEvent(0x301E, Dlt698Strings.Name301E(), 7, Dlt698Strings.Note301D());
            // 0x301F and 0x3020 use plain Add, so although they are class 7 they get no standard
            // event attributes and depend on the interface class.
            Add(0x301F, Dlt698Strings.Name301F(), 7, cat, Dlt698Strings.Note301F());
            Add(0x3020, Dlt698Strings.Name3020(), 7, cat, Dlt698Strings.Note3020());
            AddEvent(0x3021, Dlt698Strings.Name3021(), 7);
            AddEvent(0x3022, Dlt698Strings.Name3022(), 7);
            AddEvent(0x3023, Dlt698Strings.Name3023(), 7, Dlt698Strings.Note3023());
            AddEvent(0x3024, Dlt698Strings.Name3024(), 7);
            AddEvent(0x3025, Dlt698Strings.Name3025(), 7);
            AddEvent(0x3026, Dlt698Strings.Name3026(), 7);
            AddEvent(0x3027, Dlt698Strings.Name3027(), 7, Dlt698Strings.Note3027());
            AddEvent(0x3028, Dlt698Strings.Name3028(), 7);
            AddEvent(0x3029, Dlt698Strings.Name3029(), 7);
            AddEvent(0x302A, Dlt698Strings.Name302A(), 7);
            AddEvent(0x302B, Dlt698Strings.Name302B(), 7);
            AddEvent(0x302C, Dlt698Strings.Name302C(), 7);
            AddEvent(0x302D, Dlt698Strings.Name302D(), 7, Dlt698Strings.Note301D());
            AddEvent(0x302E, Dlt698Strings.Name302E(), 7);
            AddEvent(0x302F, Dlt698Strings.Name302F(), 7, Dlt698Strings.Note300E());
            AddEvent(0x3030, Dlt698Strings.Name3030(), 7, Dlt698Strings.Note3030());
            AddEvent(0x3031, Dlt698Strings.Name3031(), 7);
            AddEvent(0x3032, Dlt698Strings.Name3032(), 7, Dlt698Strings.Note3032());
            AddEvent(0x3033, Dlt698Strings.Name3033(), 7, Dlt698Strings.Note3033());
            AddEvent(0x3034, Dlt698Strings.Name3034(), 7, Dlt698Strings.Note3034());
            // 0x3035 returns to class 24 with its own note.
            AddEvent(0x3035, Dlt698Strings.Name3035(), 24, Dlt698Strings.Note3035());
            // 0x3036 is class 7 but goes through Add, so its only member of its own is method 127;
            // attributes come from the class.
            Add(0x3036, Dlt698Strings.Name3036(), 7, cat).WithMethods(127, Dlt698Strings.Method127Of3036());
            // 0x3039 to 0x304E are class 24 except 0x303C and 0x3040, which are class 7. OI 0x303D
            // has no entry.
            AddEvent(0x3039, Dlt698Strings.Name3039(), 24, Dlt698Strings.Note3039());
            AddEvent(0x303A, Dlt698Strings.Name303A(), 24, Dlt698Strings.Note3039());
            AddEvent(0x303B, Dlt698Strings.Name303B(), 24, Dlt698Strings.Note300C());
            AddEvent(0x303C, Dlt698Strings.Name303C(), 7);
            AddEvent(0x303E, Dlt698Strings.Name303E(), 24, Dlt698Strings.Note3039());
            AddEvent(0x303F, Dlt698Strings.Name303F(), 24, Dlt698Strings.Note3039());
            AddEvent(0x3040, Dlt698Strings.Name3040(), 7, Dlt698Strings.Note3040());
            AddEvent(0x3041, Dlt698Strings.Name3041(), 24, Dlt698Strings.Note3041());
            AddEvent(0x3042, Dlt698Strings.Name3042(), 24, Dlt698Strings.Note3042());
            AddEvent(0x3043, Dlt698Strings.Name3043(), 24, Dlt698Strings.Note3043());
            AddEvent(0x3044, Dlt698Strings.Name3044(), 24, Dlt698Strings.Note3044());
            AddEvent(0x3045, Dlt698Strings.Name3045(), 24, Dlt698Strings.Note3045());
            AddEvent(0x3046, Dlt698Strings.Name3046(), 24, Dlt698Strings.Note3046());
            AddEvent(0x3047, Dlt698Strings.Name3047(), 24, Dlt698Strings.Note3047());
            AddEvent(0x3048, Dlt698Strings.Name3048(), 24, Dlt698Strings.Note3048());
            AddEvent(0x3049, Dlt698Strings.Name3049(), 24, Dlt698Strings.Note3049());
            AddEvent(0x304A, Dlt698Strings.Name304A(), 24, Dlt698Strings.Note304A());
            AddEvent(0x304B, Dlt698Strings.Name304B(), 24, Dlt698Strings.Note304B());
            AddEvent(0x304C, Dlt698Strings.Name304C(), 24);
            AddEvent(0x304D, Dlt698Strings.Name304D(), 24, Dlt698Strings.Note304D());
            AddEvent(0x304E, Dlt698Strings.Name304E(), 24, Dlt698Strings.Note304E());
            // 0x3050 and 0x3051 are class 7 event objects.
            AddEvent(0x3050, Dlt698Strings.Name3050(), 7);
            AddEvent(0x3051, Dlt698Strings.Name3051(), 7, Dlt698Strings.Note3051());
            // The 0x31xx run is class 7 throughout; gaps such as 0x3102, 0x3103 and 0x3113 have no
            // entry.
            AddEvent(0x3100, Dlt698Strings.Name3100(), 7);
            AddEvent(0x3101, Dlt698Strings.Name3101(), 7);
            AddEvent(0x3104, Dlt698Strings.Name3104(), 7);
            AddEvent(0x3105, Dlt698Strings.Name3105(), 7, Dlt698Strings.Note3105());
            AddEvent(0x3106, Dlt698Strings.Name3106(), 7, Dlt698Strings.Note3106());
            AddEvent(0x3107, Dlt698Strings.Name3107(), 7, Dlt698Strings.Note3107());
            AddEvent(0x3108, Dlt698Strings.Name3108(), 7, Dlt698Strings.Note3108());
            AddEvent(0x3109, Dlt698Strings.Name3109(), 7);
            // 0x310A uses plain Add and so lacks the standard members its class-7 neighbours
            // receive.
            Add(0x310A, Dlt698Strings.Name310A(), 7, cat, Dlt698Strings.Note310A());
            AddEvent(0x310B, Dlt698Strings.Name310B(), 7, Dlt698Strings.Note310B());
            AddEvent(0x310C, Dlt698Strings.Name310C(), 7, Dlt698Strings.Note310C());
            AddEvent(0x310D, Dlt698Strings.Name310D(), 7, Dlt698Strings.Note310C());
            AddEvent(0x310E, Dlt698Strings.Name310E(), 7, Dlt698Strings.Note310E());
            AddEvent(0x310F, Dlt698Strings.Name310F(), 7, Dlt698Strings.Note310F());
            AddEvent(0x3110, Dlt698Strings.Name3110(), 7, Dlt698Strings.Note3110());
            AddEvent(0x3111, Dlt698Strings.Name3111(), 7);
            AddEvent(0x3112, Dlt698Strings.Name3112(), 7);
            AddEvent(0x3114, Dlt698Strings.Name3114(), 7);
            AddEvent(0x3115, Dlt698Strings.Name3115(), 7, Dlt698Strings.Note3115());
            AddEvent(0x3116, Dlt698Strings.Name3116(), 7);
            AddEvent(0x3117, Dlt698Strings.Name3117(), 7);
            AddEvent(0x3118, Dlt698Strings.Name3118(), 7);
            AddEvent(0x3119, Dlt698Strings.Name3119(), 7, Dlt698Strings.Note3119());
            AddEvent(0x311A, Dlt698Strings.Name311A(), 7, Dlt698Strings.Note311A());
            AddEvent(0x311B, Dlt698Strings.Name311B(), 7);
            AddEvent(0x311C, Dlt698Strings.Name311C(), 7, Dlt698Strings.Note311C());
            AddEvent(0x311D, Dlt698Strings.Name311D(), 7);
            AddEvent(0x311E, Dlt698Strings.Name311E(), 7, Dlt698Strings.Note311E());
            AddEvent(0x311F, Dlt698Strings.Name311F(), 7);
            AddEvent(0x3120, Dlt698Strings.Name3120(), 7);
            AddEvent(0x3121, Dlt698Strings.Name3121(), 7);
            AddEvent(0x3122, Dlt698Strings.Name3122(), 7);
            AddEvent(0x3123, Dlt698Strings.Name3123(), 7);
            AddEvent(0x3124, Dlt698Strings.Name3124(), 7);
            // 0x3140, 0x3141 and 0x3200 to 0x3203 are further class-7 event objects with the
            // standard set.
            AddEvent(0x3140, Dlt698Strings.Name3140(), 7);
            AddEvent(0x3141, Dlt698Strings.Name3141(), 7);
            AddEvent(0x3200, Dlt698Strings.Name3200(), 7);
            AddEvent(0x3201, Dlt698Strings.Name3201(), 7);
            AddEvent(0x3202, Dlt698Strings.Name3202(), 7);
            AddEvent(0x3203, Dlt698Strings.Name3203(), 7);
            // 0x3300 to 0x3352 are class 8 entries in the event category, added with plain Add;
            // only 0x3320 has an attribute of its own.
            Add(0x3300, Dlt698Strings.Name3300(), 8, cat, Dlt698Strings.Note3300());
            Add(0x3301, Dlt698Strings.Name3301(), 8, cat, Dlt698Strings.Note3301());
            Add(0x3302, Dlt698Strings.Name3302(), 8, cat);
            Add(0x3303, Dlt698Strings.Name3303(), 8, cat);
            Add(0x3304, Dlt698Strings.Name3304(), 8, cat);
            Add(0x3305, Dlt698Strings.Name3305(), 8, cat);
            Add(0x3306, Dlt698Strings.Name3306(), 8, cat);
            Add(0x3307, Dlt698Strings.Name3307(), 8, cat);
            Add(0x3308, Dlt698Strings.Name3308(), 8, cat);
            Add(0x3309, Dlt698Strings.Name3309(), 8, cat);
            Add(0x330A, Dlt698Strings.Name330A(), 8, cat);
            Add(0x330B, Dlt698Strings.Name330B(), 8, cat);
            Add(0x330C, Dlt698Strings.Name330C(), 8, cat);
            Add(0x330D, Dlt698Strings.Name330D(), 8, cat);
            Add(0x330E, Dlt698Strings.Name330E(), 8, cat);
            Add(0x330F, Dlt698Strings.Name330F(), 8, cat);
            Add(0x3310, Dlt698Strings.Name3310(), 8, cat);
            Add(0x3311, Dlt698Strings.Name3311(), 8, cat);
            Add(0x3312, Dlt698Strings.Name3312(), 8, cat);
            Add(0x3313, Dlt698Strings.Name3313(), 8, cat);
            Add(0x3314, Dlt698Strings.Name3314(), 8, cat);
            Add(0x3315, Dlt698Strings.Name3315(), 8, cat);
            Add(0x3316, Dlt698Strings.Name3316(), 8, cat);
            Add(0x3317, Dlt698Strings.Name3317(), 8, cat);
            Add(0x3318, Dlt698Strings.Name3318(), 8, cat);
            Add(0x3319, Dlt698Strings.Name3319(), 8, cat);
            Add(0x331A, Dlt698Strings.Name331A(), 8, cat);
            Add(0x331B, Dlt698Strings.Name331B(), 8, cat);
            Add(0x331C, Dlt698Strings.Name331C(), 8, cat);
            Add(0x331D, Dlt698Strings.Name331D(), 8, cat);
            // 0x3320's attribute 2 is a read-only array of OADs.
            Add(0x3320, Dlt698Strings.Name3320(), 8, cat, Dlt698Strings.Note3320()).WithAttrs(At(2, Dlt698Strings.Name3320(), Dlt698TypeSpec.Array(Dlt698TypeSpec.Simple(Dlt698Strings.TypeOad()), null), true));
            Add(0x3321, Dlt698Strings.Name3321(), 8, cat);
            Add(0x3322, Dlt698Strings.Name3322(), 8, cat);
            Add(0x3323, Dlt698Strings.Name3323(), 8, cat);
            Add(0x3324, Dlt698Strings.Name3324(), 8, cat);
            Add(0x3325, Dlt698Strings.Name3325(), 8, cat);
            Add(0x3326, Dlt698Strings.Name3326(), 8, cat, Dlt698Strings.Note3326());
            Add(0x3327, Dlt698Strings.Name3327(), 8, cat, Dlt698Strings.Note3327());
            // OIs 0x331E, 0x331F and 0x3328 to 0x332E have no entry, so GetOi returns null for
            // them.
            Add(0x332F, Dlt698Strings.Name332F(), 8, cat);
            Add(0x3330, Dlt698Strings.Name3330(), 8, cat);
            Add(0x3331, Dlt698Strings.Name3331(), 8, cat);
            Add(0x3332, Dlt698Strings.Name3332(), 8, cat);
            Add(0x3340, Dlt698Strings.Name3340(), 8, cat);
            Add(0x3341, Dlt698Strings.Name3341(), 8, cat, Dlt698Strings.Note3341());
            Add(0x3342, Dlt698Strings.Name3342(), 8, cat);
            Add(0x3344, Dlt698Strings.Name3344(), 8, cat);
            Add(0x3345, Dlt698Strings.Name3345(), 8, cat);
            Add(0x3350, Dlt698Strings.Name3350(), 8, cat, Dlt698Strings.Note3350());
            Add(0x3351, Dlt698Strings.Name3351(), 8, cat, Dlt698Strings.Note3351());
            Add(0x3352, Dlt698Strings.Name3352(), 8, cat, Dlt698Strings.Note3352());
            // 0x3401 to 0x3409, 0x3500 to 0x350B, 0x3600 to 0x3602 and 0x3701 are class 7 event
            // objects with the standard member set.
            AddEvent(0x3401, Dlt698Strings.Name3401(), 7);
            AddEvent(0x3402, Dlt698Strings.Name3402(), 7);
            AddEvent(0x3403, Dlt698Strings.Name3403(), 7);
            AddEvent(0x3404, Dlt698Strings.Name3404(), 7);
            AddEvent(0x3405, Dlt698Strings.Name3405(), 7);
            AddEvent(0x3406, Dlt698Strings.Name3406(), 7);
            AddEvent(0x3407, Dlt698Strings.Name3407(), 7);
            AddEvent(0x3408, Dlt698Strings.Name3408(), 7);
            AddEvent(0x3409, Dlt698Strings.Name3409(), 7);
            AddEvent(0x3500, Dlt698Strings.Name3500(), 7);
            AddEvent(0x3501, Dlt698Strings.Name3501(), 7);
            AddEvent(0x3502, Dlt698Strings.Name3502(), 7, Dlt698Strings.Note3502());
            AddEvent(0x3503, Dlt698Strings.Name3503(), 7);
            AddEvent(0x3504, Dlt698Strings.Name3504(), 7);
            AddEvent(0x3505, Dlt698Strings.Name3505(), 7);
            AddEvent(0x3506, Dlt698Strings.Name3506(), 7);
            AddEvent(0x3507, Dlt698Strings.Name3507(), 7, Dlt698Strings.Note3507());
            AddEvent(0x3508, Dlt698Strings.Name3508(), 7, Dlt698Strings.Note3508());
            AddEvent(0x3509, Dlt698Strings.Name3509(), 7);
            AddEvent(0x350A, Dlt698Strings.Name350A(), 7, Dlt698Strings.Note350A());
            // WithAttrs runs after AddEvent has attached the generic attribute 6, and because
            // attributes are keyed by id this structure replaces it for 0x350B only. Its fields
            // are a signed value in the UnitAmpere text at -3 and an unsigned value in the
            // UnitSecond text at scaler 0.
            AddEvent(0x350B, Dlt698Strings.Name350B(), 7, Dlt698Strings.Note350B()).WithAttrs(At(6, Dlt698Strings.EventAttr6(), Dlt698TypeSpec.Structure(
                F(Dlt698Strings.Field1Of350B(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitAmpere(), -3)),
                F(Dlt698Strings.Field2Of350B(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeUnsigned(), Dlt698Strings.UnitSecond(), 0)))));
            // 0x3600 to 0x3602 each pass their own note, which AddEvent also copies onto attribute
            // 6.
            AddEvent(0x3600, Dlt698Strings.Name3600(), 7, Dlt698Strings.Note3600());
            AddEvent(0x3601, Dlt698Strings.Name3601(), 7, Dlt698Strings.Note3601());
            AddEvent(0x3602, Dlt698Strings.Name3602(), 7, Dlt698Strings.Note3602());
            AddEvent(0x3701, Dlt698Strings.Name3701(), 7);
        }

        /// <summary>Adds an event object; event-object (class 7) and event-class (class 24)
        /// entries get their standard attributes and methods.</summary>
        private static Dlt698OiEntry AddEvent(ushort oi, string name, byte classId, string note = null)
        {
            // The category is always the event category, whatever the class passed in.
            var entry = Add(oi, name, classId, Dlt698Strings.CategoryEvent(), note);
            // Class 7 gets attributes 2 to 11 and methods 1, 2, 4 and 5.
            if (classId == 7)
            {
                // The note also goes on attribute 6's structure type, so an event's description
                // reaches both the entry and its structure attribute. Attributes 4 and 7 are
                // read-only, and attribute 8 is a four-value enum.
                entry.WithAttrs(
                    At(2, Dlt698Strings.EventAttr2(), Dlt698TypeSpec.Simple(Dlt698Strings.EventAttr2Type())),
                    At(3, Dlt698Strings.EventAttr3(), Dlt698TypeSpec.Simple(Dlt698Strings.EventAttr3Type())),
                    At(4, Dlt698Strings.EventAttr4(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned()), true),
                    At(5, Dlt698Strings.EventAttr5(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned())),
                    At(6, Dlt698Strings.EventAttr6(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeStructure(), null, null, note)),
                    At(7, Dlt698Strings.EventAttr7(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeArray()), true),
                    At(8, Dlt698Strings.EventAttr8(), Dlt698TypeSpec.Enum(0, Dlt698Strings.EventReportMode0(), 1, Dlt698Strings.EventReportMode1(), 2, Dlt698Strings.EventReportMode2(), 3, Dlt698Strings.EventReportMode3())),
                    At(9, Dlt698Strings.EventAttr9(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeBool())),
                    At(10, Dlt698Strings.EventAttr10(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeArray())),
                    At(11, Dlt698Strings.Attr5Of2015(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Enum0Of2015(), 1, Dlt698Strings.Enum1Of2015()))
                ).WithMethods(1, Dlt698Strings.Method1Name(), 2, Dlt698Strings.Method2Name(), 4, Dlt698Strings.EventMethod4(), 5, Dlt698Strings.EventMethod5());
            }
            else if (classId == 24)
            {
                // Class 24 numbers the same labels differently. The labels of class-7 attributes 3
                // to 6 sit at ids 2 to 5, so the note lands on attribute 5. Ids 6 to 9 hold
                // read-only arrays specific to class 24. The class-7 labels 7, 8, 9, 10 and 11
                // move to ids 10, 11, 12, 14 and 15, leaving id 13 unset. The method set matches
                // class 7.
                entry.WithAttrs(
                    At(2, Dlt698Strings.EventAttr3(), Dlt698TypeSpec.Simple(Dlt698Strings.EventAttr3Type())),
                    At(3, Dlt698Strings.EventAttr4(), Dlt698TypeSpec.Simple(Dlt698Strings.Class24Attr3Type()), true),
                    At(4, Dlt698Strings.EventAttr5(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned())),
                    At(5, Dlt698Strings.EventAttr6(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeStructure(), null, null, note)),
                    At(6, Dlt698Strings.Class24Attr6(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeArray()), true),
                    At(7, Dlt698Strings.Class24Attr7(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeArray()), true),
                    At(8, Dlt698Strings.Class24Attr8(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeArray()), true),
                    At(9, Dlt698Strings.Class24Attr9(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeArray()), true),
                    At(10, Dlt698Strings.EventAttr7(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeArray()), true),
                    At(11, Dlt698Strings.EventAttr8(), Dlt698TypeSpec.Enum(0, Dlt698Strings.EventReportMode0(), 1, Dlt698Strings.EventReportMode1(), 2, Dlt698Strings.EventReportMode2(), 3, Dlt698Strings.EventReportMode3())),
                    At(12, Dlt698Strings.EventAttr9(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeBool())),
                    At(14, Dlt698Strings.EventAttr10(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeArray())),
                    At(15, Dlt698Strings.Attr5Of2015(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Enum0Of2015(), 1, Dlt698Strings.Enum1Of2015()))
                ).WithMethods(1, Dlt698Strings.Method1Name(), 2, Dlt698Strings.Method2Name(), 4, Dlt698Strings.EventMethod4(), 5, Dlt698Strings.EventMethod5());
            }
            // Classes other than 7 and 24 get only the bare entry; callers can still chain members
            // onto the returned entry, as 0x350B does.
            return entry;
        }

        // ---- Parameter objects at 0x4xxx ----
        private static void BuildParameters()
        {
            // The category text is shared by every parameter entry in the 0x4xxx series.
            string cat = Dlt698Strings.CategoryParameter();
            // 0x4000's attribute 3 enum has values 0, 1, 2 and 255, and the 255 label is the
            // DarName255 text. Method 127 takes its name from the Bit17Of2015 text.
            Add(0x4000, Dlt698Strings.Name4000(), 8, cat).WithAttrs(
                At(2, Dlt698Strings.Name4000(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDateTimeS())),
                At(3, Dlt698Strings.Attr3Of4000(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Enum0Of4000(), 1, Dlt698Strings.Enum1Of4000(), 2, Dlt698Strings.Enum2Of4000(), 255, Dlt698Strings.DarName255())),
                At(4, Dlt698Strings.Attr4Of4000(), Dlt698TypeSpec.Simple(Dlt698Strings.Type4000Attr4(), null, null, Dlt698Strings.Note4000Attr4())),
                At(5, Dlt698Strings.Attr5Of4000(), Dlt698TypeSpec.Simple(Dlt698Strings.Type4000Attr5())),
                At(6, Dlt698Strings.Attr6Of4000(), Dlt698TypeSpec.Simple(Dlt698Strings.Type4000Attr6()))
            ).WithMethods(127, Dlt698Strings.Bit17Of2015());
            // 0x4001 to 0x4003 are octet strings labelled with their own OI names.
            Add(0x4001, Dlt698Strings.Name4001(), 8, cat).WithAttrs(At(2, Dlt698Strings.Name4001(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString())));
            Add(0x4002, Dlt698Strings.Name4002(), 8, cat).WithAttrs(At(2, Dlt698Strings.Name4002(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString())));
            Add(0x4003, Dlt698Strings.Name4003(), 8, cat).WithAttrs(At(2, Dlt698Strings.Name4003(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString())));
            Add(0x4004, Dlt698Strings.Name4004(), 8, cat, Dlt698Strings.Note4004());
            Add(0x4005, Dlt698Strings.Name4005(), 8, cat).WithAttrs(At(2, Dlt698Strings.Name4005(), Dlt698TypeSpec.Simple(Dlt698Strings.Type4005Attr2())));
            // 0x4006 has only methods 127 and 128 of its own, plus a note.
            Add(0x4006, Dlt698Strings.Name4006(), 8, cat, Dlt698Strings.Note4006()).WithMethods(127, Dlt698Strings.Method127Of4006(), 128, Dlt698Strings.Method128Of4006());
            Add(0x4007, Dlt698Strings.Name4007(), 8, cat, Dlt698Strings.Note4007());
            // 0x4008 to 0x400B share the Attr2Of4008 label and the date_time_s type.
            Add(0x4008, Dlt698Strings.Name4008(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4008(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDateTimeS())));
            Add(0x4009, Dlt698Strings.Name4009(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4008(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDateTimeS())));
            Add(0x400A, Dlt698Strings.Name400A(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4008(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDateTimeS())));
            Add(0x400B, Dlt698Strings.Name400B(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4008(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDateTimeS())));
            Add(0x400C, Dlt698Strings.Name400C(), 8, cat, Dlt698Strings.Note400C());
            // 0x400D to 0x400F are writable unsigned values; 0x4010 below is the read-only one of
            // this kind.
            Add(0x400D, Dlt698Strings.Name400D(), 8, cat).WithAttrs(At(2, Dlt698Strings.Name400D(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeUnsigned())));
            Add(0x400E, Dlt698Strings.Name400E(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of400E(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeUnsigned())));
            Add(0x400F, Dlt698Strings.Name400F(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of400F(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeUnsigned())));
            Add(0x4010, Dlt698Strings.Name4010(), 8, cat, Dlt698Strings.Note4010()).WithAttrs(At(2, Dlt698Strings.Attr2Of4010(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeUnsigned()), true));
            Add(0x4011, Dlt698Strings.Name4011(), 8, cat, Dlt698Strings.Note4011());
            // 0x4012 names bits 0 to 6.
            Add(0x4012, Dlt698Strings.Name4012(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4012(), Dlt698TypeSpec.BitString(
                0, Dlt698Strings.Bit0Of4012(), 1, Dlt698Strings.Bit1Of4012(), 2, Dlt698Strings.Bit2Of4012(), 3, Dlt698Strings.Bit3Of4012(),
                4, Dlt698Strings.Bit4Of4012(), 5, Dlt698Strings.Bit5Of4012(), 6, Dlt698Strings.Bit6Of4012())));
            // 0x4013's attribute 2 is labelled with the 0x4002 name text.
            Add(0x4013, Dlt698Strings.Name4013(), 8, cat).WithAttrs(At(2, Dlt698Strings.Name4002(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeUnsigned())));
            Add(0x4014, Dlt698Strings.Name4014(), 8, cat, Dlt698Strings.Note4014());
            Add(0x4015, Dlt698Strings.Name4015(), 8, cat, Dlt698Strings.Note4015());
            Add(0x4016, Dlt698Strings.Name4016(), 8, cat, Dlt698Strings.Note4016());
            Add(0x4017, Dlt698Strings.Name4017(), 8, cat, Dlt698Strings.Note4017());
            // 0x4018 and 0x4019 share label, type, unit and -4 scaler; only 0x4018's attribute is
            // read-only.
            Add(0x4018, Dlt698Strings.Name4018(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4018(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2000Attr4(), Dlt698Strings.UnitCurrencyPerKilowattHour(), -4), true));
            Add(0x4019, Dlt698Strings.Name4019(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4018(), Dlt698TypeSpec.Simple(Dlt698Strings.Type2000Attr4(), Dlt698Strings.UnitCurrencyPerKilowattHour(), -4)));
            Add(0x401A, Dlt698Strings.Name401A(), 8, cat, Dlt698Strings.Note401A());
            Add(0x401B, Dlt698Strings.Name401B(), 8, cat, Dlt698Strings.Note401B());
            // 0x401C and 0x401D share one label and the unsigned double-long type.
            Add(0x401C, Dlt698Strings.Name401C(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of401C(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned())));
            Add(0x401D, Dlt698Strings.Name401D(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of401C(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned())));
            Add(0x401E, Dlt698Strings.Name401E(), 8, cat, Dlt698Strings.Note401E());
            Add(0x401F, Dlt698Strings.Name401F(), 8, cat, Dlt698Strings.Note401F());
            Add(0x4020, Dlt698Strings.Name4020(), 8, cat, Dlt698Strings.Note4020());
            Add(0x4021, Dlt698Strings.Name4021(), 8, cat, Dlt698Strings.Note4021());
            // 0x4022 is the only class-6 entry in this series.
            Add(0x4022, Dlt698Strings.Name4022(), 6, cat, Dlt698Strings.Note4022());
            // 0x4024's enum starts at 1, so a raw 0 has no label.
            Add(0x4024, Dlt698Strings.Name4024(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4024(), Dlt698TypeSpec.Enum(1, Dlt698Strings.Enum1Of4024(), 2, Dlt698Strings.Enum2Of4024())));
            Add(0x4025, Dlt698Strings.Name4025(), 8, cat);
            Add(0x4026, Dlt698Strings.Name4026(), 8, cat, Dlt698Strings.Note4026());
            // 0x4027's attribute 2 enum covers 0 to 6, 20 to 27 and 255, leaving 7 to 19 without
            // labels. Attribute 3's enum has values 0 to 3 and 255, and attribute 4 has 0 and 1.
            // All three attributes are read-only.
            Add(0x4027, Dlt698Strings.Name4027(), 8, cat).WithAttrs(
                At(2, Dlt698Strings.Attr2Of4027(), Dlt698TypeSpec.Enum(
                    0, Dlt698Strings.Enum0Of4027(), 1, Dlt698Strings.Enum1Of4027(), 2, Dlt698Strings.Enum2Of4027(), 3, Dlt698Strings.Enum3Of4027(),
                    4, Dlt698Strings.Enum4Of4027(), 5, Dlt698Strings.Enum5Of4027(), 6, Dlt698Strings.Enum6Of4027(), 20, Dlt698Strings.Enum20Of4027(),
                    21, Dlt698Strings.Enum21Of4027(), 22, Dlt698Strings.Enum22Of4027(), 23, Dlt698Strings.Enum23Of4027(), 24, Dlt698Strings.Enum24Of4027(),
                    25, Dlt698Strings.Enum25Of4027(), 26, Dlt698Strings.Enum26Of4027(), 27, Dlt698Strings.Enum27Of4027(), 255, Dlt698Strings.Enum255Of4027()), true),
                At(3, Dlt698Strings.Attr3Of4027(), Dlt698TypeSpec.Enum(
                    0, Dlt698Strings.Enum0Of4027Attr3(), 1, Dlt698Strings.Enum1Of4027Attr3(), 2, Dlt698Strings.Enum2Of4027Attr3(),
                    3, Dlt698Strings.Enum3Of4027Attr3(), 255, Dlt698Strings.OtherText()), true),
                At(4, Dlt698Strings.Attr4Of4027(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Success(), 1, Dlt698Strings.Enum1Of4027Attr4()), true));
            // 0x4028 is a read-only octet string; 0x4029 and 0x402A carry values in the
            // UnitKilovoltAmpere text with no scaler.
            Add(0x4028, Dlt698Strings.Name4028(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4028(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString()), true));
            Add(0x4029, Dlt698Strings.Name4029(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4029(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitKilovoltAmpere())));
            Add(0x402A, Dlt698Strings.Name402A(), 8, cat).WithAttrs(
                At(2, Dlt698Strings.Attr2Of402A(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitKilovoltAmpere())),
                At(3, Dlt698Strings.Attr3Of402A(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitKilovoltAmpere())));
            Add(0x4030, Dlt698Strings.Name4030(), 8, cat, Dlt698Strings.Note4030());
            // 0x4031's attribute 2 is read-only and attribute 3 writable, each with its own type
            // text.
            Add(0x4031, Dlt698Strings.Name4031(), 8, cat).WithAttrs(
                At(2, Dlt698Strings.Attr2Of4031(), Dlt698TypeSpec.Simple(Dlt698Strings.Type4031Attr2()), true),
                At(3, Dlt698Strings.Attr3Of4031(), Dlt698TypeSpec.Simple(Dlt698Strings.Type4031Attr3())));
            Add(0x4032, Dlt698Strings.Name4032(), 8, cat);
            Add(0x4033, Dlt698Strings.Name4033(), 8, cat);
            Add(0x4036, Dlt698Strings.Name4036(), 8, cat, Dlt698Strings.Note4036());
            // 0x4037 repeats the three-field layout of 0x2600's attribute 4 as a single structure
            // rather than an array, built anew rather than shared.
            Add(0x4037, Dlt698Strings.Name4037(), 8, cat, Dlt698Strings.Note4037()).WithAttrs(At(2, Dlt698Strings.Name4037(), Dlt698TypeSpec.Structure(
                F(Dlt698Strings.Field1Of2600(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned())),
                F(Dlt698Strings.Field2Of2600(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString(), null, null, Dlt698Strings.Note2600Field2())),
                F(Dlt698Strings.Field3Of2600(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeVisibleString(), null, null, Dlt698Strings.Note2600Field3())))));
            Add(0x4040, Dlt698Strings.Name4040(), 8, cat, Dlt698Strings.Note4040());
            Add(0x4041, Dlt698Strings.Name4041(), 8, cat, Dlt698Strings.Note4041());
            Add(0x4042, Dlt698Strings.Name4042(), 8, cat, Dlt698Strings.Note4042());
            Add(0x4047, Dlt698Strings.Name4047(), 8, cat);
            // 0x4100 and 0x4101 are unsigned values in the UnitMinute text; 0x4102 is a read-only
            // unsigned in UnitMillisecond.
            Add(0x4100, Dlt698Strings.Name4100(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeUnsigned(), Dlt698Strings.UnitMinute())));
            Add(0x4101, Dlt698Strings.Name4101(), 8, cat).WithAttrs(At(2, Dlt698Strings.Name4101(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeUnsigned(), Dlt698Strings.UnitMinute())));
            Add(0x4102, Dlt698Strings.Name4102(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4102(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeUnsigned(), Dlt698Strings.UnitMillisecond()), true));
            // 0x4103's two visible-string attributes share the Note2600Field3 text as their note.
            Add(0x4103, Dlt698Strings.Name4103(), 8, cat).WithAttrs(
                At(2, Dlt698Strings.Name4103(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeVisibleString(), null, null, Dlt698Strings.Note2600Field3())),
                At(3, Dlt698Strings.Attr3Of4103(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeVisibleString(), null, null, Dlt698Strings.Note2600Field3())));
            // 0x4104 and 0x4105 share the Type4104Attr2 text and are read-only.
            Add(0x4104, Dlt698Strings.Name4104(), 8, cat).WithAttrs(At(2, Dlt698Strings.Name4104(), Dlt698TypeSpec.Simple(Dlt698Strings.Type4104Attr2()), true));
            Add(0x4105, Dlt698Strings.Name4105(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4105(), Dlt698TypeSpec.Simple(Dlt698Strings.Type4104Attr2()), true));
            // 0x4106 has three read-only visible strings at attributes 2 to 4.
            Add(0x4106, Dlt698Strings.Name4106(), 8, cat).WithAttrs(
                At(2, Dlt698Strings.Attr2Of4106(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeVisibleString()), true),
                At(3, Dlt698Strings.Attr3Of4106(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeVisibleString()), true),
                At(4, Dlt698Strings.Attr4Of4106(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeVisibleString()), true));
            Add(0x4107, Dlt698Strings.Name4107(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4107(), Dlt698TypeSpec.Simple(Dlt698Strings.Type4107Attr2()), true));
            Add(0x4108, Dlt698Strings.Name4108(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4107(), Dlt698TypeSpec.Simple(Dlt698Strings.Type4107Attr2()), true));
            // 0x4109 and 0x410A share a label but use different unit texts, Unit4109 and Unit410A.
            Add(0x4109, Dlt698Strings.Name4109(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4109(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.Unit4109()), true));
            Add(0x410A, Dlt698Strings.Name410A(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4109(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.Unit410A()), true));
            Add(0x410B, Dlt698Strings.Name410B(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of410B(), Dlt698TypeSpec.Simple(Dlt698Strings.Type410BAttr2()), true));
            Add(0x410C, Dlt698Strings.Name410C(), 8, cat, Dlt698Strings.Note410C());
            Add(0x410D, Dlt698Strings.Name410D(), 8, cat, Dlt698Strings.Note410D());
            Add(0x410E, Dlt698Strings.Name410E(), 8, cat, Dlt698Strings.Note410E());
            Add(0x410F, Dlt698Strings.Name410F(), 8, cat, Dlt698Strings.Note410F());
            // 0x4111 has read-only attributes 2 and 3; attribute 3's type has its own note.
            Add(0x4111, Dlt698Strings.Name4111(), 8, cat).WithAttrs(
                At(2, Dlt698Strings.Attr2Of4111(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeVisibleString()), true),
                At(3, Dlt698Strings.Attr3Of4111(), Dlt698TypeSpec.Simple(Dlt698Strings.Type4111Attr3(), null, null, Dlt698Strings.Note4111Attr3()), true));
            // 0x4112 and 0x4113 reuse 0x4012's attribute label with their own bit names: bits 0 to
            // 3 and 0 to 7 respectively.
            Add(0x4112, Dlt698Strings.Name4112(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4012(), Dlt698TypeSpec.BitString(
                0, Dlt698Strings.Bit0Of4112(), 1, Dlt698Strings.Bit1Of4112(), 2, Dlt698Strings.Bit2Of4112(), 3, Dlt698Strings.Bit3Of4112())));
            Add(0x4113, Dlt698Strings.Name4113(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4012(), Dlt698TypeSpec.BitString(
                0, Dlt698Strings.Bit0Of4113(), 1, Dlt698Strings.Bit1Of4113(), 2, Dlt698Strings.Bit2Of4113(), 3, Dlt698Strings.Bit3Of4113(),
                4, Dlt698Strings.Bit4Of4113(), 5, Dlt698Strings.Bit5Of4113(), 6, Dlt698Strings.Bit6Of4113(), 7, Dlt698Strings.Bit7Of4113())));
            Add(0x4114, Dlt698Strings.Name4114(), 8, cat, Dlt698Strings.Note4114());
            Add(0x4116, Dlt698Strings.Name4116(), 8, cat, Dlt698Strings.Note4116());
            Add(0x4117, Dlt698Strings.Name4117(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeTi())));
            // 0x4118 takes the Attr3Of4111 text as its entry name.
            Add(0x4118, Dlt698Strings.Attr3Of4111(), 8, cat);
            // 0x4204's attribute 2 uses the Attr5Of4000 text as its label.
            Add(0x4204, Dlt698Strings.Name4204(), 8, cat).WithAttrs(
                At(2, Dlt698Strings.Attr5Of4000(), Dlt698TypeSpec.Simple(Dlt698Strings.Type4204Attr2())),
                At(3, Dlt698Strings.Attr3Of4204(), Dlt698TypeSpec.Simple(Dlt698Strings.Type4204Attr3())));
            Add(0x4205, Dlt698Strings.Name4205(), 8, cat);
            Add(0x4207, Dlt698Strings.Name4207(), 8, cat, Dlt698Strings.Note4207());
            // 0x4208 defines methods 127 and 128 only.
            Add(0x4208, Dlt698Strings.Name4208(), 8, cat).WithMethods(127, Dlt698Strings.Method127Of4208(), 128, Dlt698Strings.Method128Of4208());
            // 0x4209 defines method 129 and 0x420B method 130, both named with the Method129Of4209
            // text.
            Add(0x4209, Dlt698Strings.Name4209(), 8, cat).WithMethods(129, Dlt698Strings.Method129Of4209());
            Add(0x420A, Dlt698Strings.Name420A(), 8, cat);
            Add(0x420B, Dlt698Strings.Name420B(), 8, cat, Dlt698Strings.Note420B()).WithMethods(130, Dlt698Strings.Method129Of4209());
            // 0x4300 and 0x4307 to 0x4309 are class 19; the last three share one set of method
            // names for 127 to 129.
            Add(0x4300, Dlt698Strings.Name4300(), 19, cat).WithMethods(127, Dlt698Strings.Method127Of4300());
            Add(0x4307, Dlt698Strings.Name4307(), 19, cat).WithMethods(127, Dlt698Strings.Method127Of4307(), 128, Dlt698Strings.Method128Of4307(), 129, Dlt698Strings.Method129Of4307());
            Add(0x4308, Dlt698Strings.Name4308(), 19, cat).WithMethods(127, Dlt698Strings.Method127Of4307(), 128, Dlt698Strings.Method128Of4307(), 129, Dlt698Strings.Method129Of4307());
            Add(0x4309, Dlt698Strings.Name4309(), 19, cat).WithMethods(127, Dlt698Strings.Method127Of4307(), 128, Dlt698Strings.Method128Of4307(), 129, Dlt698Strings.Method129Of4307());
            // 0x4310 defines only attributes 11 to 20, so any lower id comes from class 8's
            // defaults. Attributes 13, 14 and 15 share one three-value enum, and only 12, 17, 19
            // and 20 are writable.
            Add(0x4310, Dlt698Strings.Name4310(), 8, cat).WithAttrs(
                At(11, Dlt698Strings.Attr11Of4310(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Enum0Of4310Attr11(), 1, Dlt698Strings.Enum1Of4310Attr11()), true),
                At(12, Dlt698Strings.Attr12Of4310(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString())),
                At(13, Dlt698Strings.Attr13Of4310(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Enum0Of4310(), 1, Dlt698Strings.Enum1Of4310(), 2, Dlt698Strings.Enum2Of4310()), true),
                At(14, Dlt698Strings.Attr14Of4310(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Enum0Of4310(), 1, Dlt698Strings.Enum1Of4310(), 2, Dlt698Strings.Enum2Of4310()), true),
                At(15, Dlt698Strings.Attr15Of4310(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Enum0Of4310(), 1, Dlt698Strings.Enum1Of4310(), 2, Dlt698Strings.Enum2Of4310()), true),
                At(16, Dlt698Strings.Attr16Of4310(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Enum0Of4310Attr16(), 1, Dlt698Strings.Enum1Of4310Attr16()), true),
                At(17, Dlt698Strings.Attr17Of4310(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Enum0Of4310Attr17(), 1, Dlt698Strings.Enum1Of4310Attr17())),
                At(18, Dlt698Strings.Attr18Of4310(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDateTimeS()), true),
                At(19, Dlt698Strings.Attr19Of4310(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString())),
                At(20, Dlt698Strings.Attr20Of4310(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitSecond()))
            ).WithMethods(127, Dlt698Strings.Method127Of4310(), 128, Dlt698Strings.Method128Of4310());
            // 0x4311 to 0x4314 are class 28 with no members of their own.
            Add(0x4311, Dlt698Strings.Name4311(), 28, cat);
            Add(0x4312, Dlt698Strings.Name4312(), 28, cat);
            Add(0x4313, Dlt698Strings.Name4313(), 28, cat);
            Add(0x4314, Dlt698Strings.Name4314(), 28, cat);
            // 0x4315 defines methods 127 to 130.
            Add(0x4315, Dlt698Strings.Name4315(), 8, cat).WithMethods(127, Dlt698Strings.Method127Of4315(), 128, Dlt698Strings.Method128Of4315(), 129, Dlt698Strings.Method129Of4315(), 130, Dlt698Strings.Method130Of4315());
            // 0x4400 is class 20 with its own attributes 4 to 6; 4 and 6 are read-only and 5 is a
            // five-value enum.
            Add(0x4400, Dlt698Strings.Name4400(), 20, cat).WithAttrs(
                At(4, Dlt698Strings.Attr4Of4400(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeUnsigned()), true),
                At(5, Dlt698Strings.Attr5Of4400(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Enum0Of4400(), 1, Dlt698Strings.Enum1Of4400(), 2, Dlt698Strings.Enum2Of4400(), 3, Dlt698Strings.Enum3Of4400(), 4, Dlt698Strings.Enum4Of4400())),
                At(6, Dlt698Strings.Attr6Of4400(), Dlt698TypeSpec.Simple(Dlt698Strings.Type4400Attr6()), true));
            Add(0x4401, Dlt698Strings.Name4401(), 8, cat, Dlt698Strings.Note4401());
            // 0x4500 and 0x4501 are class 25.
            Add(0x4500, Dlt698Strings.Name4500(), 25, cat, Dlt698Strings.Note4500());
            Add(0x4501, Dlt698Strings.Name4501(), 25, cat);
            // j runs from 0 to 7, giving 0x4510 to 0x4517 with names suffixed 1 to 8, so 0x4510 is
            // named prefix + "1"; all eight are class 26.
            for (int j = 0; j <= 7; j++)
            {
                Add((ushort)(0x4510 + j), Dlt698Strings.Name4510Prefix() + (j + 1).ToString(), 26, cat);
            }
            // 0x4600 defines methods 127 to 134.
            Add(0x4600, Dlt698Strings.Name4600(), 8, cat).WithMethods(
                127, Dlt698Strings.Method127Of4600(), 128, Dlt698Strings.Method128Of4600(), 129, Dlt698Strings.Method129Of4600(), 130, Dlt698Strings.Method130Of4600(),
                131, Dlt698Strings.Method131Of4600(), 132, Dlt698Strings.Method132Of4600(), 133, Dlt698Strings.Method133Of4600(), 134, Dlt698Strings.Method134Of4600());
            // 0x4602 and 0x4603 share a label and use the UnitKilowatt text without a scaler.
            Add(0x4601, Dlt698Strings.Name4601(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4601(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeUnsigned())));
            Add(0x4602, Dlt698Strings.Name4602(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4602(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitKilowatt())));
            Add(0x4603, Dlt698Strings.Name4603(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4602(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitKilowatt())));
            Add(0x4700, Dlt698Strings.Name4700(), 8, cat).WithMethods(127, Dlt698Strings.Method127Of4700(), 128, Dlt698Strings.Method128Of4700(), 129, Dlt698Strings.Method129Of4700(), 130, Dlt698Strings.Method130Of4700());
            Add(0x4701, Dlt698Strings.Name4701(), 8, cat, Dlt698Strings.Note4701());
            // 0x4702 names methods 127 and 128 with texts from 0x4027's attribute-3 enum.
            Add(0x4702, Dlt698Strings.Name4702(), 8, cat).WithMethods(127, Dlt698Strings.Enum1Of4027Attr3(), 128, Dlt698Strings.Enum2Of4027Attr3(), 129, Dlt698Strings.Method129Of4702());
            Add(0x4703, Dlt698Strings.Name4703(), 8, cat);
            Add(0x4704, Dlt698Strings.Name4704(), 8, cat);
            Add(0x4705, Dlt698Strings.Name4705(), 8, cat).WithMethods(127, Dlt698Strings.Method127Of4705(), 128, Dlt698Strings.Method128Of4705());
            Add(0x4706, Dlt698Strings.Name4706(), 8, cat);
            Add(0x4707, Dlt698Strings.Name4707(), 8, cat, Dlt698Strings.Note4707());
            Add(0x4708, Dlt698Strings.Name4708(), 8, cat);
            Add(0x4709, Dlt698Strings.Name4709(), 8, cat);
            Add(0x470A, Dlt698Strings.Name470A(), 8, cat);
            Add(0x4800, Dlt698Strings.Name4800(), 8, cat);
            Add(0x4801, Dlt698Strings.Name4801(), 8, cat, Dlt698Strings.Note4801());
            Add(0x4802, Dlt698Strings.Name4802(), 8, cat);
            Add(0x4803, Dlt698Strings.Name4803(), 8, cat);
            Add(0x4804, Dlt698Strings.Name4804(), 8, cat).WithMethods(127, Dlt698Strings.Method127Of4804(), 128, Dlt698Strings.Method128Of4804(), 129, Dlt698Strings.Method129Of4804());
            // 0x4900 is class 11 among class-8 neighbours.
            Add(0x4900, Dlt698Strings.Name4900(), 11, cat, Dlt698Strings.Note4900());
            Add(0x4902, Dlt698Strings.Name4902(), 8, cat, Dlt698Strings.Note4902());
            Add(0x4903, Dlt698Strings.Name4903(), 8, cat, Dlt698Strings.Note4903());
            // A single structure instance given to both 0x4904 and 0x4905; At stores the
            // reference, so both attributes share it.
            var threshold = Dlt698TypeSpec.Structure(
                F(Dlt698Strings.Field1Of4904(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitVolt(), -2)),
                F(Dlt698Strings.Field2Of4904(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitSecond())));
            Add(0x4904, Dlt698Strings.Name4904(), 8, cat, Dlt698Strings.Note4904()).WithAttrs(At(2, Dlt698Strings.Attr2Of4904(), threshold));
            Add(0x4905, Dlt698Strings.Name4905(), 8, cat, Dlt698Strings.Note4905()).WithAttrs(At(2, Dlt698Strings.Attr2Of4905(), threshold));
            Add(0x4906, Dlt698Strings.Name4906(), 8, cat, Dlt698Strings.Note4906());
            Add(0x4907, Dlt698Strings.Name4907(), 8, cat, Dlt698Strings.Note4906());
            // 0x4908 is an unsigned double-long in the UnitSecond text at -2.
            Add(0x4908, Dlt698Strings.Name4908(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of4908(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitSecond(), -2)));
            Add(0x4909, Dlt698Strings.Name4909(), 8, cat, Dlt698Strings.Note4909());
            Add(0x490A, Dlt698Strings.Name490A(), 8, cat, Dlt698Strings.Note490A());
            // The Attr2Of490B label is reused by 0x4910 to 0x4912 with different types:
            // long-unsigned in UnitVolt at -1, or signed double-long in UnitAmpere at -3.
            Add(0x490B, Dlt698Strings.Name490B(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of490B(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitVolt(), -1)));
            Add(0x490C, Dlt698Strings.Name490C(), 8, cat, Dlt698Strings.Note490C());
            Add(0x490E, Dlt698Strings.Name490E(), 8, cat);
            Add(0x490F, Dlt698Strings.Name490F(), 8, cat);
            Add(0x4910, Dlt698Strings.Name4910(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of490B(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitAmpere(), -3)));
            Add(0x4911, Dlt698Strings.Name4911(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of490B(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitAmpere(), -3)));
            Add(0x4912, Dlt698Strings.Name4912(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of490B(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitVolt(), -1)));
            Add(0x4913, Dlt698Strings.Name4913(), 8, cat);
            Add(0x4914, Dlt698Strings.Name4914(), 8, cat);
            Add(0x4915, Dlt698Strings.Name4915(), 8, cat);
            // One structure pairing a signed value in the UnitAmpere text at -1 with an array of
            // unsigned values in UnitSecond at -3; the same instance serves all four attributes of
            // 0x4916.
            var curve = Dlt698TypeSpec.Structure(
                F(Dlt698Strings.Field1Of4916(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLong(), Dlt698Strings.UnitAmpere(), -1)),
                F(Dlt698Strings.Field2Of4916(), Dlt698TypeSpec.Array(Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitSecond(), -3), null)));
            Add(0x4916, Dlt698Strings.Name4916(), 8, cat, Dlt698Strings.Note4916()).WithAttrs(
                At(2, Dlt698Strings.Attr2Of4916(), curve),
                At(3, Dlt698Strings.Attr3Of4916(), curve),
                At(4, Dlt698Strings.Attr4Of4916(), curve),
                At(5, Dlt698Strings.Attr5Of4916(), curve));
            Add(0x4917, Dlt698Strings.Name4917(), 8, cat);
            Add(0x4918, Dlt698Strings.Name4918(), 8, cat);
            Add(0x4919, Dlt698Strings.Name4919(), 8, cat);
            // 0x491A's attribute is labelled with the OI name and has a note separate from the
            // entry note.
            Add(0x491A, Dlt698Strings.Name491A(), 8, cat, Dlt698Strings.Note491A()).WithAttrs(At(2, Dlt698Strings.Name491A(), Dlt698TypeSpec.Simple(Dlt698Strings.Type491AAttr2(), null, null, Dlt698Strings.Note491AAttr2())));
            // 0x491B's read-only structure borrows field labels from the 0x4105, 0x4001 and 0x4103
            // texts as well as its own.
            Add(0x491B, Dlt698Strings.Name491B(), 8, cat, Dlt698Strings.Note491B()).WithAttrs(At(2, Dlt698Strings.Name491B(), Dlt698TypeSpec.Structure(
                F(Dlt698Strings.Field1Of491B(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeVisibleString())),
                F(Dlt698Strings.Attr2Of4105(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeUnsigned())),
                F(Dlt698Strings.Field3Of491B(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDate())),
                F(Dlt698Strings.Name4001(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString())),
                F(Dlt698Strings.Name4103(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeVisibleString(), null, null, Dlt698Strings.Note2600Field3()))), true));
            Add(0x491C, Dlt698Strings.Name491C(), 8, cat, Dlt698Strings.Note491C()).WithAttrs(At(2, Dlt698Strings.Name491C(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeVisibleString(), null, null, Dlt698Strings.Note491CAttr2())));
            // 0x4920 builds its own two-field structure instead of reusing the shared threshold
            // structure, because its second field carries a -1 scaler that the shared one lacks.
            Add(0x4920, Dlt698Strings.Name4920(), 8, cat, Dlt698Strings.Note4920()).WithAttrs(At(2, Dlt698Strings.Attr2Of4920(), Dlt698TypeSpec.Structure(
                F(Dlt698Strings.Field1Of4904(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitVolt(), -2)),
                F(Dlt698Strings.Field2Of4904(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitSecond(), -1)))));
            // 0x4921 to 0x4924 all share the Note2612 entry note; 0x4921, 0x4922 and 0x4924 are
            // two-value enums.
            Add(0x4921, Dlt698Strings.Name4921(), 8, cat, Dlt698Strings.Note2612()).WithAttrs(At(2, Dlt698Strings.Attr2Of4921(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Enum0Of4921(), 1, Dlt698Strings.Enum1Of4921())));
            Add(0x4922, Dlt698Strings.Name4922(), 8, cat, Dlt698Strings.Note2612()).WithAttrs(At(2, Dlt698Strings.Attr2Of4922(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Enum0Of4922(), 1, Dlt698Strings.Enum1Of4922())));
            // 0x4923's attribute 2 has no unit, while attribute 3 uses the UnitOhm text; both have
            // scaler 0.
            Add(0x4923, Dlt698Strings.Name4923(), 8, cat, Dlt698Strings.Note2612()).WithAttrs(
                At(2, Dlt698Strings.Attr2Of4923(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), null, 0)),
                At(3, Dlt698Strings.Attr3Of4923(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitOhm(), 0)));
            Add(0x4924, Dlt698Strings.Name4924(), 8, cat, Dlt698Strings.Note2612()).WithAttrs(At(2, Dlt698Strings.Attr2Of4924(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Enum0Of4924(), 1, Dlt698Strings.Enum1Of4924())));
        }

        /// <summary>
        /// Groups the builders for the freeze and the 0x6xxx, 0x7xxx, 0x8xxx and 0xFxxx series so
        /// EnsureInitialized stays short.
        /// </summary>
        private static void BuildRemainingSeries()
        {
            // Order matters only where OIs repeat, since Add lets a later call replace an earlier
            // entry.
            BuildFreezes();
            BuildCollection();
            BuildSeries7000();
            BuildControl();
            BuildSeriesF000();
        }

        // ---- Freeze objects (class 9) ----
        private static void BuildFreezes()
        {
            // Each row pairs an OI given as hexadecimal text with its name; the loop below parses
            // the text.
            var freezes = new[]
            {
                new[] { Dlt698Strings.FreezeOi1(), Dlt698Strings.FreezeName1() },
                new[] { Dlt698Strings.FreezeOi2(), Dlt698Strings.FreezeName2() },
                new[] { Dlt698Strings.FreezeOi3(), Dlt698Strings.FreezeName3() },
                new[] { Dlt698Strings.FreezeOi4(), Dlt698Strings.FreezeName4() },
                new[] { Dlt698Strings.FreezeOi5(), Dlt698Strings.FreezeName5() },
                new[] { Dlt698Strings.FreezeOi6(), Dlt698Strings.FreezeName6() },
                new[] { Dlt698Strings.FreezeOi7(), Dlt698Strings.FreezeName7() },
                new[] { Dlt698Strings.FreezeOi8(), Dlt698Strings.FreezeName8() },
                new[] { Dlt698Strings.FreezeOi9(), Dlt698Strings.FreezeName9() },
                new[] { Dlt698Strings.FreezeOi10(), Dlt698Strings.FreezeName10() },
                new[] { Dlt698Strings.FreezeOi11(), Dlt698Strings.FreezeName11() },
                new[] { Dlt698Strings.FreezeOi12(), Dlt698Strings.FreezeName12() },
                new[] { Dlt698Strings.FreezeOi13(), Dlt698Strings.FreezeName13() },
            };
            foreach (var freeze in freezes)
            {
                // Convert.ToUInt16 with base 16 parses the OI text; text that does not parse
                // throws, which aborts the build and leaves _initialized false. Each freeze entry
                // is class 9 with a read-only attribute 2, attribute 3, and methods 1 to 5, 7 and
                // 8, with no method 6.
                Add(Convert.ToUInt16(freeze[0], 16), freeze[1], 9, Dlt698Strings.CategoryFreeze()).WithAttrs(
                    At(2, Dlt698Strings.FreezeAttr2(), Dlt698TypeSpec.Simple(Dlt698Strings.FreezeAttr2Type(), null, null, Dlt698Strings.FreezeAttr2Note()), true),
                    At(3, Dlt698Strings.EventAttr3(), Dlt698TypeSpec.Simple(Dlt698Strings.FreezeAttr3Type()))
                ).WithMethods(1, Dlt698Strings.Method1Name(), 2, Dlt698Strings.Method2Name(), 3, Dlt698Strings.FreezeMethod3(), 4, Dlt698Strings.FreezeMethod4(),
                    5, Dlt698Strings.FreezeMethod5(), 7, Dlt698Strings.FreezeMethod7(), 8, Dlt698Strings.FreezeMethod8());
            }
        }

        // ---- Collection objects at 0x6xxx ----
        private static void BuildCollection()
        {
            // The category text is shared by every 0x6xxx entry.
            string cat = Dlt698Strings.CategoryCollection();
            // 0x6000 defines methods 127 to 135, each with a matching note; apart from 0x8000, it
            // is the only entry with method notes.
            Add(0x6000, Dlt698Strings.Name6000(), 11, cat)
                .WithMethods(127, Dlt698Strings.Method127Of6000(), 128, Dlt698Strings.Method128Of6000(), 129, Dlt698Strings.Method129Of6000(),
                    130, Dlt698Strings.Method130Of6000(), 131, Dlt698Strings.Method131Of6000(), 132, Dlt698Strings.Method132Of6000(),
                    133, Dlt698Strings.Method133Of6000(), 134, Dlt698Strings.Method134Of6000(), 135, Dlt698Strings.Method135Of6000())
                .WithMethodNotes(127, Dlt698Strings.MethodNote127Of6000(), 128, Dlt698Strings.MethodNote128Of6000(), 129, Dlt698Strings.MethodNote129Of6000(),
                    130, Dlt698Strings.MethodNote130Of6000(), 131, Dlt698Strings.MethodNote131Of6000(), 132, Dlt698Strings.MethodNote132Of6000(),
                    133, Dlt698Strings.MethodNote133Of6000(), 134, Dlt698Strings.MethodNote134Of6000(), 135, Dlt698Strings.MethodNote135Of6000());
            // Class-11 entries here mostly alternate with class-8 neighbours, such as 0x6000 and
            // 0x6001, or 0x6014 and 0x6015.
            Add(0x6001, Dlt698Strings.Name6001(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of6001(), Dlt698TypeSpec.Simple(Dlt698Strings.Type6001Attr2())));
            Add(0x6002, Dlt698Strings.Name6002(), 11, cat, Dlt698Strings.Note6002()).WithMethods(127, Dlt698Strings.Method127Of6002(), 128, Dlt698Strings.Method128Of6002(), 129, Dlt698Strings.Method129Of6002());
            Add(0x6003, Dlt698Strings.Name6003(), 8, cat, Dlt698Strings.Note6003());
            Add(0x6004, Dlt698Strings.Name6004(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of6004(), Dlt698TypeSpec.Simple(Dlt698Strings.Type6004Attr2())));
            Add(0x6005, Dlt698Strings.Name6005(), 8, cat, Dlt698Strings.Note6005());
            // 0x6012 is the only class-10 entry in this series.
            Add(0x6012, Dlt698Strings.Name6012(), 10, cat).WithMethods(127, Dlt698Strings.Method127Of6012(), 128, Dlt698Strings.Method128Of6012(), 129, Dlt698Strings.Method129Of6012(), 130, Dlt698Strings.Method130Of6012());
            Add(0x6013, Dlt698Strings.Name6013(), 8, cat, Dlt698Strings.Note6013());
            Add(0x6014, Dlt698Strings.Name6014(), 11, cat).WithMethods(127, Dlt698Strings.Method127Of6014(), 128, Dlt698Strings.Method128Of6014(), 129, Dlt698Strings.Method129Of6014(), 130, Dlt698Strings.Method130Of6014());
            Add(0x6015, Dlt698Strings.Name6015(), 8, cat, Dlt698Strings.Note6015());
            // 0x6016 repeats 0x6014's names for methods 127 to 129 and adds its own 130 and 131.
            Add(0x6016, Dlt698Strings.Name6016(), 11, cat).WithMethods(127, Dlt698Strings.Method127Of6014(), 128, Dlt698Strings.Method128Of6014(), 129, Dlt698Strings.Method129Of6014(), 130, Dlt698Strings.Method130Of6016(), 131, Dlt698Strings.Method131Of6016());
            Add(0x6017, Dlt698Strings.Name6017(), 8, cat, Dlt698Strings.Note6017());
            // 0x6018 uses 0x6014's method-128 and method-129 texts for ids 130 and 131, and its
            // own texts for 128 and 129.
            Add(0x6018, Dlt698Strings.Name6018(), 11, cat).WithMethods(127, Dlt698Strings.Method127Of6014(), 128, Dlt698Strings.Method128Of6018(), 129, Dlt698Strings.Method129Of6018(), 130, Dlt698Strings.Method128Of6014(), 131, Dlt698Strings.Method129Of6014());
            Add(0x6019, Dlt698Strings.Name6019(), 8, cat);
            Add(0x601A, Dlt698Strings.Name601A(), 11, cat);
            Add(0x601B, Dlt698Strings.Name601B(), 8, cat);
            // 0x601C and 0x601E reuse 0x6014's three method names for 127 to 129.
            Add(0x601C, Dlt698Strings.Name601C(), 11, cat).WithMethods(127, Dlt698Strings.Method127Of6014(), 128, Dlt698Strings.Method128Of6014(), 129, Dlt698Strings.Method129Of6014());
            Add(0x601D, Dlt698Strings.Name601D(), 8, cat, Dlt698Strings.Note601D());
            Add(0x601E, Dlt698Strings.Name601E(), 11, cat).WithMethods(127, Dlt698Strings.Method127Of6014(), 128, Dlt698Strings.Method128Of6014(), 129, Dlt698Strings.Method129Of6014());
            Add(0x601F, Dlt698Strings.Name601F(), 8, cat).WithAttrs(At(2, Dlt698Strings.Name601F(), Dlt698TypeSpec.Simple(Dlt698Strings.Type601FAttr2())));
            Add(0x6020, Dlt698Strings.Name6020(), 11, cat);
            Add(0x6021, Dlt698Strings.Name6021(), 8, cat);
            Add(0x6032, Dlt698Strings.Name6032(), 11, cat);
            Add(0x6033, Dlt698Strings.Name6033(), 8, cat, Dlt698Strings.Note6033());
            Add(0x6034, Dlt698Strings.Name6034(), 11, cat);
            Add(0x6035, Dlt698Strings.Name6035(), 8, cat, Dlt698Strings.Note6035());
            // 0x6040 to 0x6042 share one label and the date_time_s type.
            Add(0x6040, Dlt698Strings.Name6040(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of6040(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDateTimeS())));
            Add(0x6041, Dlt698Strings.Name6041(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of6040(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDateTimeS())));
            Add(0x6042, Dlt698Strings.Name6042(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of6040(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDateTimeS())));
            Add(0x6050, Dlt698Strings.Name6050(), 8, cat, Dlt698Strings.Note6050());
            // 0x6051 is class 6 and reuses the 0x2004 attribute label; attribute 4 is a TI.
            Add(0x6051, Dlt698Strings.Name6051(), 6, cat).WithAttrs(
                At(2, Dlt698Strings.Attr2Of2004(), Dlt698TypeSpec.Simple(Dlt698Strings.Type6051Attr2(), null, null, Dlt698Strings.Note6051Attr2())),
                At(4, Dlt698Strings.Attr4Of6051(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeTi())));
        }

        // ---- Objects at 0x7xxx ----
        private static void BuildSeries7000()
        {
            // The category text is shared by every 0x7xxx entry.
            string cat = Dlt698Strings.Category7000();
            // In this series every entry is class 11 except 0x7001, 0x7011, 0x7013 and 0x7015,
            // which are class 8.
            Add(0x7000, Dlt698Strings.Name7000(), 11, cat).WithMethods(127, Dlt698Strings.Method127Of7000(), 128, Dlt698Strings.Method128Of7000(), 129, Dlt698Strings.Method129Of7000(), 130, Dlt698Strings.Method130Of7000());
            Add(0x7001, Dlt698Strings.Name7001(), 8, cat, Dlt698Strings.Note7001());
            Add(0x7010, Dlt698Strings.Name7010(), 11, cat).WithMethods(127, Dlt698Strings.Method127Of7010(), 128, Dlt698Strings.Method128Of7010(), 129, Dlt698Strings.Method129Of7010(), 130, Dlt698Strings.Method130Of7010());
            Add(0x7011, Dlt698Strings.Name7011(), 8, cat, Dlt698Strings.Note7011());
            Add(0x7012, Dlt698Strings.Name7012(), 11, cat);
            Add(0x7013, Dlt698Strings.Name7013(), 8, cat);
            Add(0x7014, Dlt698Strings.Name7014(), 11, cat).WithMethods(127, Dlt698Strings.Method127Of7014(), 128, Dlt698Strings.Method128Of7014());
            Add(0x7015, Dlt698Strings.Name7015(), 8, cat);
            Add(0x7100, Dlt698Strings.Name7100(), 11, cat);
            Add(0x7101, Dlt698Strings.Name7101(), 11, cat);
            Add(0x7200, Dlt698Strings.Name7200(), 11, cat).WithMethods(127, Dlt698Strings.Method127Of7200());
            Add(0x7201, Dlt698Strings.Name7201(), 11, cat).WithMethods(127, Dlt698Strings.Method127Of7201(), 128, Dlt698Strings.Method128Of7201());
            Add(0x7202, Dlt698Strings.Name7202(), 11, cat).WithMethods(127, Dlt698Strings.Method127Of7202(), 128, Dlt698Strings.Method128Of7202(), 129, Dlt698Strings.Method129Of7202());
            // 0x7300 takes method texts from 0x4027's attribute-3 enum for 129 and 130, and from
            // 0x7202's method 128 for 131.
            Add(0x7300, Dlt698Strings.Name7300(), 11, cat).WithMethods(
                127, Dlt698Strings.Method127Of7300(), 128, Dlt698Strings.Method128Of7300(), 129, Dlt698Strings.Enum1Of4027Attr3(), 130, Dlt698Strings.Enum2Of4027Attr3(),
                131, Dlt698Strings.Method128Of7202(), 132, Dlt698Strings.Method132Of7300(), 133, Dlt698Strings.Method133Of7300(), 134, Dlt698Strings.Method134Of7300());
            // 0x7301 names methods 127 to 130 with 0x4027's attribute-3 enum texts and method 133
            // with 0x7300's method-132 text.
            Add(0x7301, Dlt698Strings.Name7301(), 11, cat).WithMethods(
                127, Dlt698Strings.Enum0Of4027Attr3(), 128, Dlt698Strings.Enum1Of4027Attr3(), 129, Dlt698Strings.Enum2Of4027Attr3(), 130, Dlt698Strings.Enum3Of4027Attr3(),
                131, Dlt698Strings.Method131Of7301(), 132, Dlt698Strings.Method132Of7301(), 133, Dlt698Strings.Method132Of7300(), 134, Dlt698Strings.Method134Of7301(),
                135, Dlt698Strings.Method135Of7301());
            // 0x7302 uses its own name text for method 127.
            Add(0x7302, Dlt698Strings.Name7302(), 11, cat).WithMethods(127, Dlt698Strings.Name7302(), 128, Dlt698Strings.Method128Of7302(), 129, Dlt698Strings.Method129Of7302());
        }

        // ---- Control objects at 0x8xxx ----
        private static void BuildControl()
        {
            // The category text is shared by every 0x8xxx entry.
            string cat = Dlt698Strings.CategoryControl();
            // In 0x8000, attributes 4 and 5 share one type text but carry different notes. Methods
            // 127 to 135 are defined, and only 134 and 135 have notes.
            Add(0x8000, Dlt698Strings.Name8000(), 8, cat).WithAttrs(
                At(2, Dlt698Strings.EventAttr6(), Dlt698TypeSpec.Simple(Dlt698Strings.Type8000Attr2())),
                At(4, Dlt698Strings.Attr4Of8000(), Dlt698TypeSpec.Simple(Dlt698Strings.Type8000Attr4(), null, null, Dlt698Strings.Note8000Attr4()), true),
                At(5, Dlt698Strings.Attr5Of8000(), Dlt698TypeSpec.Simple(Dlt698Strings.Type8000Attr4(), null, null, Dlt698Strings.Note8000Attr5()), true),
                At(6, Dlt698Strings.Attr6Of8000(), Dlt698TypeSpec.BitString(0, Dlt698Strings.Bit0Of8000(), 1, Dlt698Strings.Bit1Of8000())),
                At(8, Dlt698Strings.Attr8Of8000(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeBitString()))
            ).WithMethods(127, Dlt698Strings.Method127Of8000(), 128, Dlt698Strings.Method128Of8000(), 129, Dlt698Strings.Method129Of8000(),
                130, Dlt698Strings.Method130Of8000(), 131, Dlt698Strings.Method131Of8000(), 132, Dlt698Strings.Method132Of8000(),
                133, Dlt698Strings.Method133Of8000(), 134, Dlt698Strings.Method134Of8000(), 135, Dlt698Strings.Method135Of8000())
             .WithMethodNotes(134, Dlt698Strings.MethodNote134Of8000(), 135, Dlt698Strings.MethodNote135Of8000());
            // 0x8001's entry name and its enum value 1 both use the Bit8Of2040 text; attribute 2
            // is read-only.
            Add(0x8001, Dlt698Strings.Bit8Of2040(), 8, cat).WithAttrs(
                At(2, Dlt698Strings.Attr2Of8001(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Enum0Of8001(), 1, Dlt698Strings.Bit8Of2040(), 2, Dlt698Strings.Enum2Of8001()), true),
                At(3, Dlt698Strings.Attr3Of8001(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitMinute(), null, Dlt698Strings.Note8001Attr3())),
                At(4, Dlt698Strings.Attr4Of8001(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned(), Dlt698Strings.UnitMinute())),
                At(5, Dlt698Strings.Attr5Of8001(), Dlt698TypeSpec.Simple(Dlt698Strings.Type8001Attr5()))
            ).WithMethods(127, Dlt698Strings.Method127Of8001(), 128, Dlt698Strings.Method128Of8001(), 129, Dlt698Strings.Method129Of8001());
            // 0x8002 has a read-only two-value enum and a read-only attribute 3.
            Add(0x8002, Dlt698Strings.Name8002(), 8, cat).WithAttrs(
                At(2, Dlt698Strings.Attr2Of8002(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Enum0Of8002(), 1, Dlt698Strings.Enum1Of8002()), true),
                At(3, Dlt698Strings.Attr3Of8002(), Dlt698TypeSpec.Simple(Dlt698Strings.Type8002Attr3()), true)
            ).WithMethods(127, Dlt698Strings.Method127Of8002(), 128, Dlt698Strings.Method128Of8002());
            // 0x8003 and 0x8004 are class 11 with the same two method names.
            Add(0x8003, Dlt698Strings.Name8003(), 11, cat).WithMethods(127, Dlt698Strings.Method127Of8003(), 128, Dlt698Strings.Method128Of8003());
            Add(0x8004, Dlt698Strings.Name8004(), 11, cat).WithMethods(127, Dlt698Strings.Method127Of8003(), 128, Dlt698Strings.Method128Of8003());
            // 0x8100's attribute 2 is a long64 in the UnitWatt text at -1.
            Add(0x8100, Dlt698Strings.Name8100(), 8, cat).WithAttrs(
                At(2, Dlt698Strings.Name8100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLong64(), Dlt698Strings.UnitWatt(), -1)),
                At(3, Dlt698Strings.Attr3Of8100(), Dlt698TypeSpec.Simple(Dlt698Strings.Type8100Attr3())));
            Add(0x8101, Dlt698Strings.Name8101(), 8, cat, Dlt698Strings.Note8101());
            Add(0x8102, Dlt698Strings.Name8102(), 8, cat, Dlt698Strings.Note8102());
            // 0x8103 to 0x8108 are class 13; only 0x8103 and 0x8106 carry a method of their own.
            Add(0x8103, Dlt698Strings.Name8103(), 13, cat).WithMethods(127, Dlt698Strings.Method127Of8103());
            Add(0x8104, Dlt698Strings.Name8104(), 13, cat);
            Add(0x8105, Dlt698Strings.Name8105(), 13, cat);
            Add(0x8106, Dlt698Strings.Name8106(), 13, cat).WithMethods(127, Dlt698Strings.Method127Of8106());
            Add(0x8107, Dlt698Strings.Name8107(), 13, cat);
            Add(0x8108, Dlt698Strings.Name8108(), 13, cat);
            // 0x8109 to 0x8110 are class 8 with no members of their own.
            Add(0x8109, Dlt698Strings.Name8109(), 8, cat);
            Add(0x810A, Dlt698Strings.Name810A(), 8, cat);
            Add(0x810B, Dlt698Strings.Name810B(), 8, cat);
            Add(0x810C, Dlt698Strings.Name810C(), 8, cat, Dlt698Strings.Note810C());
            Add(0x810D, Dlt698Strings.Name810D(), 8, cat);
            Add(0x810E, Dlt698Strings.Name810E(), 8, cat);
            Add(0x810F, Dlt698Strings.Name810F(), 8, cat);
            Add(0x8110, Dlt698Strings.Name8110(), 8, cat);
            // 0x8200 to 0x8204 share a two-value enum whose values start at 1.
            Add(0x8200, Dlt698Strings.Name8200(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Enum(1, Dlt698Strings.Enum1Of8200(), 2, Dlt698Strings.Enum2Of8200())));
            Add(0x8201, Dlt698Strings.Name8201(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Enum(1, Dlt698Strings.Enum1Of8200(), 2, Dlt698Strings.Enum2Of8200())));
            Add(0x8202, Dlt698Strings.Name8202(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Enum(1, Dlt698Strings.Enum1Of8200(), 2, Dlt698Strings.Enum2Of8200())));
            Add(0x8203, Dlt698Strings.Name8203(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Enum(1, Dlt698Strings.Enum1Of8200(), 2, Dlt698Strings.Enum2Of8200())));
            Add(0x8204, Dlt698Strings.Name8204(), 8, cat).WithAttrs(At(2, Dlt698Strings.Attr2Of200F(), Dlt698TypeSpec.Enum(1, Dlt698Strings.Enum1Of8200(), 2, Dlt698Strings.Enum2Of8200())));
            // 0x8205 defines only method 127.
            Add(0x8205, Dlt698Strings.Name8205(), 8, cat).WithMethods(127, Dlt698Strings.Method127Of8205());
        }

        // ---- Objects at 0xFxxx ----
        private static void BuildSeriesF000()
        {
            // This series uses the OtherText string as its category, the same text that unit code
            // 254 maps to in UnitNames.
            string cat = Dlt698Strings.OtherText();
            // 0xF000 to 0xF002 are class 18. None defines methods 1 or 2, so GetMethodName answers
            // those ids through the class or the generic fallback.
            Add(0xF000, Dlt698Strings.NameF000(), 18, cat).WithAttrs(
                At(4, Dlt698Strings.Attr4OfF000(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString())),
                At(5, Dlt698Strings.Attr5OfF000(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitByte()))
            ).WithMethods(127, Dlt698Strings.Method127OfF000());
            // 0xF001's attributes 4 to 7 are read-only; method 10 is named with the Name7302 text.
            Add(0xF001, Dlt698Strings.NameF001(), 18, cat).WithAttrs(
                At(4, Dlt698Strings.Attr4OfF001(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeBitString(), null, null, Dlt698Strings.NoteF001Attr4()), true),
                At(5, Dlt698Strings.Attr5OfF001(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeVisibleString()), true),
                At(6, Dlt698Strings.Attr6OfF001(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeLongUnsigned()), true),
                At(7, Dlt698Strings.Attr7OfF001(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDateTimeS()), true)
            ).WithMethods(7, Dlt698Strings.Method7OfF001(), 8, Dlt698Strings.Method8OfF001(), 9, Dlt698Strings.Method9OfF001(), 10, Dlt698Strings.Name7302(), 13, Dlt698Strings.Method13OfF001(), 14, Dlt698Strings.Method14OfF001());
            Add(0xF002, Dlt698Strings.NameF002(), 18, cat, Dlt698Strings.NoteF002()).WithMethods(7, Dlt698Strings.Method7OfF002(), 8, Dlt698Strings.Method8OfF002());
            // 0xF100 is class 21 with attributes 2 to 23, all read-only except 5 and 14. Methods 3
            // to 14 are defined on the entry.
            Add(0xF100, Dlt698Strings.NameF100(), 21, cat).WithAttrs(
                At(2, Dlt698Strings.Attr2OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString()), true),
                At(3, Dlt698Strings.Attr3OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString()), true),
                At(4, Dlt698Strings.Attr4OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString()), true),
                At(5, Dlt698Strings.Attr5OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitMinute())),
                At(6, Dlt698Strings.Attr6OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitMinute()), true),
                At(7, Dlt698Strings.Attr7OfF100(), Dlt698TypeSpec.Structure(
                    F(Dlt698Strings.Field1OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned())),
                    F(Dlt698Strings.Field2OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned())),
                    F(Dlt698Strings.Field3OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned()))), true),
                At(8, Dlt698Strings.Attr8OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeF100Attr8()), true),
                At(9, Dlt698Strings.Attr9OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString()), true),
                At(10, Dlt698Strings.Attr10OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString()), true),
                At(11, Dlt698Strings.Attr11OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString()), true),
                At(12, Dlt698Strings.Attr12OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString()), true),
                At(13, Dlt698Strings.Attr13OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.EventAttr3Type()), true),
                At(14, Dlt698Strings.Attr14OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitMinute())),
                At(15, Dlt698Strings.Attr15OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned(), Dlt698Strings.UnitMinute()), true),
                At(16, Dlt698Strings.Attr16OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.Type4005Attr2(), null, null, Dlt698Strings.NoteF100Attr16()), true),
                At(17, Dlt698Strings.Attr17OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeUnsigned()), true),
                At(18, Dlt698Strings.Attr18OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeOctetString()), true),
                At(19, Dlt698Strings.Attr19OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned()), true),
                At(20, Dlt698Strings.Attr20OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned()), true),
                At(21, Dlt698Strings.Attr21OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeF100Attr21()), true),
                At(22, Dlt698Strings.Attr22OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.Type4005Attr2(), null, null, Dlt698Strings.NoteF100Attr16()), true),
                At(23, Dlt698Strings.Attr23OfF100(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeDoubleLongUnsigned()), true)
            ).WithMethods(3, Dlt698Strings.Method3OfF100(), 4, Dlt698Strings.Method4OfF100(), 5, Dlt698Strings.Method5OfF100(), 6, Dlt698Strings.Method6OfF100(),
                7, Dlt698Strings.Method7OfF100(), 8, Dlt698Strings.Method8OfF100(), 9, Dlt698Strings.Method9OfF100(), 10, Dlt698Strings.Method10OfF100(),
                11, Dlt698Strings.Method11OfF100(), 12, Dlt698Strings.Method12OfF100(), 13, Dlt698Strings.Method13OfF100(), 14, Dlt698Strings.Method14OfF100());
            // 0xF101 is class 8 with two enums and methods 127 to 129.
            Add(0xF101, Dlt698Strings.NameF101(), 8, cat).WithAttrs(
                At(2, Dlt698Strings.Attr2OfF101(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Enum0OfF101Attr2(), 1, Dlt698Strings.Enum1OfF101Attr2())),
                At(3, Dlt698Strings.Attr3OfF101(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeF101Attr3())),
                At(4, Dlt698Strings.Attr4OfF101(), Dlt698TypeSpec.Enum(0, Dlt698Strings.Enum0OfF101Attr4(), 1, Dlt698Strings.Enum1OfF101Attr4()))
            ).WithMethods(127, Dlt698Strings.Method127OfF101(), 128, Dlt698Strings.Method128OfF101(), 129, Dlt698Strings.Method129OfF101());
            // 0xF200 to 0xF221 are class 22 except 0xF210 to 0xF212, which are class 8. Several of
            // them name method 127 with the Method127OfF200 text.
            Add(0xF200, Dlt698Strings.NameF200(), 22, cat, Dlt698Strings.NoteF200()).WithMethods(127, Dlt698Strings.Method127OfF200());
            Add(0xF201, Dlt698Strings.NameF201(), 22, cat, Dlt698Strings.NoteF201()).WithMethods(127, Dlt698Strings.Method127OfF200());
            Add(0xF202, Dlt698Strings.NameF202(), 22, cat).WithMethods(127, Dlt698Strings.Method127OfF200());
            Add(0xF203, Dlt698Strings.NameF203(), 22, cat, Dlt698Strings.NoteF203());
            Add(0xF204, Dlt698Strings.NameF204(), 22, cat);
            Add(0xF205, Dlt698Strings.NameF205(), 22, cat, Dlt698Strings.NoteF205()).WithMethods(127, Dlt698Strings.Method127OfF205());
            Add(0xF206, Dlt698Strings.NameF206(), 22, cat);
            Add(0xF207, Dlt698Strings.NameF207(), 22, cat, Dlt698Strings.NoteF207()).WithMethods(127, Dlt698Strings.Method127OfF207());
            Add(0xF208, Dlt698Strings.NameF208(), 22, cat);
            // 0xF209's method ids jump from 128 to 140 and 141.
            Add(0xF209, Dlt698Strings.NameF209(), 22, cat).WithMethods(127, Dlt698Strings.Method127OfF209(), 128, Dlt698Strings.Method128OfF209(), 140, Dlt698Strings.Method140OfF209(), 141, Dlt698Strings.Method141OfF209());
            Add(0xF20A, Dlt698Strings.NameF20A(), 22, cat);
            // 0xF20B defines method 1 itself, so the explicit name wins over the generic method-1
            // fallback.
            Add(0xF20B, Dlt698Strings.NameF20B(), 22, cat).WithAttrs(
                At(2, Dlt698Strings.Attr2OfF20B(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeF20BAttr2()), true),
                At(4, Dlt698Strings.Attr4OfF20B(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeF20BAttr4())),
                At(5, Dlt698Strings.Attr5OfF20B(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeF20BAttr5()), true),
                At(6, Dlt698Strings.Attr6OfF20B(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeF20BAttr6(), null, null, Dlt698Strings.NoteF20BAttr6())),
                At(7, Dlt698Strings.Attr7OfF20B(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeF20BAttr4()))
            ).WithMethods(1, Dlt698Strings.Method1Name(), 127, Dlt698Strings.Method127OfF200(), 128, Dlt698Strings.Method128OfF20B(), 129, Dlt698Strings.Method129OfF20B());
            Add(0xF20C, Dlt698Strings.NameF20C(), 22, cat);
            // 0xF20D has two read-only attributes and reuses 0xF209's method-128 name.
            Add(0xF20D, Dlt698Strings.NameF20D(), 22, cat).WithAttrs(
                At(2, Dlt698Strings.Attr2OfF20D(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeF20DAttr2(), null, null, Dlt698Strings.NoteF20DAttr2()), true),
                At(3, Dlt698Strings.Attr3OfF20D(), Dlt698TypeSpec.Simple(Dlt698Strings.TypeF20DAttr3()), true)
            ).WithMethods(128, Dlt698Strings.Method128OfF209());
            Add(0xF20E, Dlt698Strings.NameF20E(), 22, cat);
            Add(0xF20F, Dlt698Strings.NameF20F(), 22, cat);
            Add(0xF210, Dlt698Strings.NameF210(), 8, cat, Dlt698Strings.NoteF210());
            Add(0xF211, Dlt698Strings.NameF211(), 8, cat, Dlt698Strings.NoteF211());
            Add(0xF212, Dlt698Strings.NameF212(), 8, cat, Dlt698Strings.NoteF212());
            // 0xF213 reuses 0x7202's method-128 text for its own method 128.
            Add(0xF213, Dlt698Strings.NameF213(), 22, cat).WithMethods(127, Dlt698Strings.Method127OfF213(), 128, Dlt698Strings.Method128Of7202(), 129, Dlt698Strings.Method129OfF213());
            Add(0xF220, Dlt698Strings.NameF220(), 22, cat).WithMethods(127, Dlt698Strings.Method127OfF200());
            Add(0xF221, Dlt698Strings.NameF221(), 22, cat, Dlt698Strings.NoteF221()).WithMethods(127, Dlt698Strings.Method127OfF200());
            // 0xF300 and 0xF301 are class 17.
            Add(0xF300, Dlt698Strings.NameF300(), 17, cat);
            Add(0xF301, Dlt698Strings.NameF301(), 17, cat);
            // 0xF302 defines method 1 with its own name text.
            Add(0xF302, Dlt698Strings.NameF302(), 8, cat).WithMethods(1, Dlt698Strings.Method1OfF302());
            // 0xF400 defines methods 127 to 130; 0xF401 to 0xF405 follow, with no 0xF404.
            Add(0xF400, Dlt698Strings.NameF400(), 8, cat, Dlt698Strings.NoteF400()).WithMethods(127, Dlt698Strings.Method127OfF400(), 128, Dlt698Strings.Method128OfF400(), 129, Dlt698Strings.Method129OfF400(), 130, Dlt698Strings.Method130OfF400());
            Add(0xF401, Dlt698Strings.NameF401(), 8, cat);
            Add(0xF402, Dlt698Strings.NameF402(), 8, cat);
            Add(0xF403, Dlt698Strings.NameF403(), 8, cat, Dlt698Strings.NoteF403());
            Add(0xF405, Dlt698Strings.NameF405(), 8, cat);
        }

        // ------------------------------------------------------------------------
        // Name tables
        // ------------------------------------------------------------------------

        public static readonly Dictionary<byte, string> DataTypeNames = new Dictionary<byte, string>
        {
            { 0, Dlt698Strings.TypeNull() }, { 1, Dlt698Strings.TypeArray() }, { 2, Dlt698Strings.TypeStructure() }, { 3, Dlt698Strings.TypeBool() },
            { 4, Dlt698Strings.TypeBitString() }, { 5, Dlt698Strings.TypeDoubleLong() }, { 6, Dlt698Strings.TypeDoubleLongUnsigned() },
            { 9, Dlt698Strings.TypeOctetString() }, { 10, Dlt698Strings.TypeVisibleString() }, { 12, Dlt698Strings.TypeUtf8String() },
            { 15, Dlt698Strings.TypeInteger() }, { 16, Dlt698Strings.TypeLong() }, { 17, Dlt698Strings.TypeUnsigned() }, { 18, Dlt698Strings.TypeLongUnsigned() },
            { 20, Dlt698Strings.TypeLong64() }, { 21, Dlt698Strings.TypeLong64Unsigned() }, { 22, Dlt698Strings.TypeEnum() }, { 23, Dlt698Strings.TypeFloat32() },
            { 24, Dlt698Strings.TypeFloat64() }, { 25, Dlt698Strings.TypeDateTime() }, { 26, Dlt698Strings.TypeDate() }, { 27, Dlt698Strings.TypeTime() },
            { 28, Dlt698Strings.TypeDateTimeS() }, { 80, Dlt698Strings.TypeOi() }, { 81, Dlt698Strings.TypeOad() }, { 82, Dlt698Strings.TypeRoad() },
            { 83, Dlt698Strings.TypeOmd() }, { 84, Dlt698Strings.TypeTi() }, { 85, Dlt698Strings.TypeTsa() }, { 86, Dlt698Strings.TypeMac() },
            { 87, Dlt698Strings.TypeRn() }, { 88, Dlt698Strings.TypeRegion() }, { 89, Dlt698Strings.TypeScalerUnit() }, { 90, Dlt698Strings.TypeRsd() },
            { 91, Dlt698Strings.TypeCsd() }, { 92, Dlt698Strings.TypeMs() }, { 93, Dlt698Strings.TypeSid() }, { 94, Dlt698Strings.TypeSidMac() },
            { 95, Dlt698Strings.TypeComdcb() }, { 96, Dlt698Strings.TypeRcsd() }, { 97, Dlt698Strings.TypeTag97() },
        };

        /// <summary>
        /// Has the same tags as DataTypeNames except 97, which has no detail text. No Get method
        /// wraps this table or DataTypeDefinitions; callers read the dictionaries directly.
        /// </summary>
        public static readonly Dictionary<byte, string> DataTypeDetails = new Dictionary<byte, string>
        {
            { 0, Dlt698Strings.TypeDetail0() }, { 1, Dlt698Strings.TypeDetail1() }, { 2, Dlt698Strings.TypeDetail2() }, { 3, Dlt698Strings.TypeDetail3() },
            { 4, Dlt698Strings.TypeDetail4() }, { 5, Dlt698Strings.TypeDetail5() }, { 6, Dlt698Strings.TypeDetail6() }, { 9, Dlt698Strings.TypeDetail9() },
            { 10, Dlt698Strings.TypeDetail10() }, { 12, Dlt698Strings.TypeDetail12() }, { 15, Dlt698Strings.TypeDetail15() }, { 16, Dlt698Strings.TypeDetail16() },
            { 17, Dlt698Strings.TypeDetail17() }, { 18, Dlt698Strings.TypeDetail18() }, { 20, Dlt698Strings.TypeDetail20() }, { 21, Dlt698Strings.TypeDetail21() },
            { 22, Dlt698Strings.TypeDetail22() }, { 23, Dlt698Strings.TypeDetail23() }, { 24, Dlt698Strings.TypeDetail24() }, { 25, Dlt698Strings.TypeDetail25() },
            { 26, Dlt698Strings.TypeDetail26() }, { 27, Dlt698Strings.TypeDetail27() }, { 28, Dlt698Strings.TypeDetail28() }, { 80, Dlt698Strings.TypeDetail80() },
            { 81, Dlt698Strings.TypeDetail81() }, { 82, Dlt698Strings.TypeDetail82() }, { 83, Dlt698Strings.TypeDetail83() }, { 84, Dlt698Strings.TypeDetail84() },
            { 85, Dlt698Strings.TypeDetail85() }, { 86, Dlt698Strings.TypeDetail86() }, { 87, Dlt698Strings.TypeDetail87() }, { 88, Dlt698Strings.TypeDetail88() },
            { 89, Dlt698Strings.TypeDetail89() }, { 90, Dlt698Strings.TypeDetail90() }, { 91, Dlt698Strings.TypeDetail91() }, { 92, Dlt698Strings.TypeDetail92() },
            { 93, Dlt698Strings.TypeDetail93() }, { 94, Dlt698Strings.TypeDetail94() }, { 95, Dlt698Strings.TypeDetail95() }, { 96, Dlt698Strings.TypeDetail96() },
        };

        /// <summary>
        /// Definitions exist only for tags 1, 2, 4, 25 to 28 and 80 to 96; every other tag has
        /// none.
        /// </summary>
        public static readonly Dictionary<byte, string> DataTypeDefinitions = new Dictionary<byte, string>
        {
            { 1, Dlt698Strings.TypeDefinition1() }, { 2, Dlt698Strings.TypeDefinition2() }, { 4, Dlt698Strings.TypeDefinition4() },
            { 25, Dlt698Strings.TypeDefinition25() }, { 26, Dlt698Strings.TypeDefinition26() }, { 27, Dlt698Strings.TypeDefinition27() },
            { 28, Dlt698Strings.TypeDefinition28() }, { 80, Dlt698Strings.TypeDefinition80() }, { 81, Dlt698Strings.TypeDefinition81() },
            { 82, Dlt698Strings.TypeDefinition82() }, { 83, Dlt698Strings.TypeDefinition83() }, { 84, Dlt698Strings.TypeDefinition84() },
            { 85, Dlt698Strings.TypeDefinition85() }, { 86, Dlt698Strings.TypeDefinition86() }, { 87, Dlt698Strings.TypeDefinition87() },
            { 88, Dlt698Strings.TypeDefinition88() }, { 89, Dlt698Strings.TypeDefinition89() }, { 90, Dlt698Strings.TypeDefinition90() },
            { 91, Dlt698Strings.TypeDefinition91() }, { 92, Dlt698Strings.TypeDefinition92() }, { 93, Dlt698Strings.TypeDefinition93() },
            { 94, Dlt698Strings.TypeDefinition94() }, { 95, Dlt698Strings.TypeDefinition95() }, { 96, Dlt698Strings.TypeDefinition96() },
        };

        /// <summary>
        /// Codes 13 and 14, 15 and 16, and 17 and 18 map pairwise to the same text, and 254 maps to
        /// the OtherText string that also serves as the 0xFxxx category.
        /// </summary>
        public static readonly Dictionary<byte, string> UnitNames = new Dictionary<byte, string>
        {
            { 1, Dlt698Strings.UnitYear() }, { 2, Dlt698Strings.UnitMonth() }, { 3, Dlt698Strings.UnitWeek() }, { 4, Dlt698Strings.UnitDay() },
            { 5, Dlt698Strings.UnitHour() }, { 6, Dlt698Strings.UnitMinute() }, { 7, Dlt698Strings.UnitSecond() }, { 8, Dlt698Strings.UnitDegree() },
            { 9, Dlt698Strings.UnitCelsius() }, { 10, Dlt698Strings.UnitCurrency() }, { 11, Dlt698Strings.UnitMetre() }, { 12, Dlt698Strings.UnitMetrePerSecond() },
            { 13, Dlt698Strings.UnitCubicMetre() }, { 14, Dlt698Strings.UnitCubicMetre() }, { 15, Dlt698Strings.UnitCubicMetrePerHour() },
            { 16, Dlt698Strings.UnitCubicMetrePerHour() }, { 17, Dlt698Strings.UnitCubicMetrePerDay() }, { 18, Dlt698Strings.UnitCubicMetrePerDay() },
            { 19, Dlt698Strings.UnitLitre() }, { 20, Dlt698Strings.UnitKilogram() }, { 21, Dlt698Strings.UnitNewton() }, { 22, Dlt698Strings.UnitNewtonMetre() },
            { 23, Dlt698Strings.UnitPascal() }, { 24, Dlt698Strings.UnitBar() }, { 25, Dlt698Strings.UnitJoule() }, { 26, Dlt698Strings.UnitJoulePerHour() },
            { 27, Dlt698Strings.UnitWatt() }, { 28, Dlt698Strings.UnitKilowatt() }, { 29, Dlt698Strings.UnitVoltAmpere() }, { 30, Dlt698Strings.UnitKilovoltAmpere() },
            { 31, Dlt698Strings.UnitVar() }, { 32, Dlt698Strings.UnitKilovar() }, { 33, Dlt698Strings.UnitKilowattHour() }, { 34, Dlt698Strings.UnitKilovoltAmpereHour() },
            { 35, Dlt698Strings.UnitKilovarHour() }, { 36, Dlt698Strings.UnitAmpere() }, { 37, Dlt698Strings.UnitCoulomb() }, { 38, Dlt698Strings.UnitVolt() },
            { 39, Dlt698Strings.UnitVoltPerMetre() }, { 40, Dlt698Strings.UnitFarad() }, { 41, Dlt698Strings.UnitOhm() }, { 42, Dlt698Strings.UnitOhmSquareMetrePerMetre() },
            { 43, Dlt698Strings.UnitWeber() }, { 44, Dlt698Strings.UnitTesla() }, { 45, Dlt698Strings.UnitAmperePerMetre() }, { 46, Dlt698Strings.UnitHenry() },
            { 47, Dlt698Strings.UnitHertz() }, { 48, Dlt698Strings.UnitPerWattHour() }, { 49, Dlt698Strings.UnitPerVarHour() }, { 50, Dlt698Strings.UnitPerVoltAmpereHour() },
            { 51, Dlt698Strings.UnitPercent() }, { 52, Dlt698Strings.UnitByte() }, { 53, Dlt698Strings.UnitDecibelMilliwatt() },
            { 54, Dlt698Strings.UnitCurrencyPerKilowattHour() }, { 55, Dlt698Strings.UnitAmpereHour() }, { 56, Dlt698Strings.UnitMillisecond() },
            { 57, Dlt698Strings.UnitCode57() }, { 254, Dlt698Strings.OtherText() }, { 255, Dlt698Strings.UnitNone() },
        };

        /// <summary>
        /// Keys 0 to 36 and 255. Key 0 uses the Success text, which is also the value for ESAM
        /// status 0x9000.
        /// </summary>
        public static readonly Dictionary<byte, string> DarNames = new Dictionary<byte, string>
        {
            { 0, Dlt698Strings.Success() }, { 1, Dlt698Strings.DarName1() }, { 2, Dlt698Strings.DarName2() }, { 3, Dlt698Strings.DarName3() },
            { 4, Dlt698Strings.DarName4() }, { 5, Dlt698Strings.DarName5() }, { 6, Dlt698Strings.DarName6() }, { 7, Dlt698Strings.DarName7() },
            { 8, Dlt698Strings.DarName8() }, { 9, Dlt698Strings.DarName9() }, { 10, Dlt698Strings.DarName10() }, { 11, Dlt698Strings.DarName11() },
            { 12, Dlt698Strings.DarName12() }, { 13, Dlt698Strings.DarName13() }, { 14, Dlt698Strings.DarName14() }, { 15, Dlt698Strings.DarName15() },
            { 16, Dlt698Strings.DarName16() }, { 17, Dlt698Strings.DarName17() }, { 18, Dlt698Strings.DarName18() }, { 19, Dlt698Strings.DarName19() },
            { 20, Dlt698Strings.DarName20() }, { 21, Dlt698Strings.DarName21() }, { 22, Dlt698Strings.DarName22() }, { 23, Dlt698Strings.DarName23() },
            { 24, Dlt698Strings.DarName24() }, { 25, Dlt698Strings.DarName25() }, { 26, Dlt698Strings.DarName26() }, { 27, Dlt698Strings.DarName27() },
            { 28, Dlt698Strings.DarName28() }, { 29, Dlt698Strings.DarName29() }, { 30, Dlt698Strings.DarName30() }, { 31, Dlt698Strings.DarName31() },
            { 32, Dlt698Strings.DarName32() }, { 33, Dlt698Strings.DarName33() }, { 34, Dlt698Strings.DarName34() }, { 35, Dlt698Strings.DarName35() },
            { 36, Dlt698Strings.DarName36() }, { 255, Dlt698Strings.DarName255() },
        };

        /// <summary>
        /// Keys are SW1 &lt;&lt; 8 | SW2, as GetEsamStatusName builds them.
        /// </summary>
        public static readonly Dictionary<ushort, string> EsamStatusWords = new Dictionary<ushort, string>
        {
            { 0x9000, Dlt698Strings.Success() }, { 0x6700, Dlt698Strings.EsamStatus6700() }, { 0x6901, Dlt698Strings.EsamStatus6901() },
            { 0x6903, Dlt698Strings.EsamStatus6903() }, { 0x6904, Dlt698Strings.EsamStatus6904() }, { 0x6905, Dlt698Strings.EsamStatus6905() },
            { 0x6907, Dlt698Strings.EsamStatus6907() }, { 0x6982, Dlt698Strings.EsamStatus6982() }, { 0x6984, Dlt698Strings.EsamStatus6984() },
            { 0x6985, Dlt698Strings.EsamStatus6985() }, { 0x6988, Dlt698Strings.EsamStatus6988() }, { 0x6989, Dlt698Strings.EsamStatus6989() },
            { 0x6A80, Dlt698Strings.EsamStatus6A80() }, { 0x6A82, Dlt698Strings.EsamStatus6A82() }, { 0x6A84, Dlt698Strings.EsamStatus6A84() },
            { 0x6A86, Dlt698Strings.EsamStatus6A86() }, { 0x6A87, Dlt698Strings.EsamStatus6A87() }, { 0x6A88, Dlt698Strings.EsamStatus6A88() },
            { 0x6A8B, Dlt698Strings.EsamStatus6A8B() }, { 0x6A90, Dlt698Strings.EsamStatus6A90() }, { 0x6B00, Dlt698Strings.EsamStatus6B00() },
            { 0x6D00, Dlt698Strings.EsamStatus6D00() }, { 0x6E00, Dlt698Strings.EsamStatus6E00() },
        };

        /// <summary>
        /// Declared after the fields and methods that use it, but the build runs lazily after type
        /// initialisation has filled every static field, so it is ready when BuildEnergy reads it.
        /// Keys must stay below 16, since they are shifted into bits 4 to 7 of the OI.
        /// </summary>
        private static readonly Dictionary<int, string> EnergyKinds = new Dictionary<int, string>
        {
            { 0, Dlt698Strings.EnergyKind0() }, { 1, Dlt698Strings.EnergyKind1() }, { 2, Dlt698Strings.EnergyKind2() }, { 3, Dlt698Strings.EnergyKind3() },
            { 4, Dlt698Strings.EnergyKind4() }, { 5, Dlt698Strings.EnergyKind5() }, { 6, Dlt698Strings.EnergyKind6() }, { 7, Dlt698Strings.EnergyKind7() },
            { 8, Dlt698Strings.EnergyKind8() }, { 9, Dlt698Strings.EnergyKind9() }, { 10, Dlt698Strings.EnergyKind10() },
        };

        /// <summary>
        /// Keys 0 to 3 fill the OI's low nibble. Key 0 is the all-phase entry, which both
        /// BuildEnergy and the remainder loop name differently from the phased ones.
        /// </summary>
        private static readonly Dictionary<int, string> Phases = new Dictionary<int, string>
        {
            { 0, Dlt698Strings.PhaseAll() }, { 1, Dlt698Strings.PhaseA() }, { 2, Dlt698Strings.PhaseB() }, { 3, Dlt698Strings.PhaseC() },
        };
    }
}
