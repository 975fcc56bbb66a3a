/*
 * Picks the type spec that fits a concrete data tag before a value is described. Resolve first
 * selects the branch of a choice spec keyed by the tag. For tag 0x01, it may then replace a spec
 * whose type name is a known prefix plus an element name with a wrapper that carries an explicit
 * element spec. Element names are matched case-insensitively against a fixed set of lookup
 * strings.
 */
using System;
using System.Collections.Generic;

namespace MelsaVo.Protocols.DLT698.Catalog
{
    public static partial class Dlt698TypeSpecResolver
    {
        private static readonly HashSet<string> OctetStringElementTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            GetString(79), GetString(2165), GetString(3021), GetString(2232), GetString(1879), GetString(3046),
            GetString(2272), GetString(2198), GetString(3283), GetString(2247), GetString(2801), GetString(2399),
            GetString(1227), GetString(1077), GetString(1315), GetString(2819), GetString(1763), GetString(1080),
            GetString(2132), GetString(2392), GetString(1060), GetString(1088), GetString(1333), GetString(1633),
            GetString(2824), GetString(1219), GetString(2852), GetString(1766), GetString(1094), GetString(2309),
            GetString(1100), GetString(2856), GetString(2151), GetString(1390), GetString(2330), GetString(3074),
            GetString(1106), GetString(2334),
        };

        /// <summary>
        /// Returns null when the spec is null, or when it has choices but none for dataType. A spec
        /// without choices passes through unchanged for any tag other than 0x01.
        /// </summary>
        public static Dlt698TypeSpec Resolve(Dlt698TypeSpec spec, byte dataType)
        {
            if (spec == null)
            {
                return null;
            }

            Dlt698TypeSpec resolved = spec;
            if (spec.Choices != null && spec.Choices.Count > 0 && !spec.Choices.TryGetValue(dataType, out resolved))
            {
                return null;
            }

            return dataType == 0x01
                ? CreateOctetStringSpec(resolved)
                : resolved;
        }

        /// <summary>
        /// Leaves the spec as it is when it already has an element type, has no name, lacks the
        /// prefix, or names an element outside the set. The wrapper copies only name, unit, scale
        /// and note, so enum values, bits and choices on the input are not carried over.
        /// </summary>
        private static Dlt698TypeSpec CreateOctetStringSpec(Dlt698TypeSpec spec)
        {
            if (spec == null || spec.ElementType != null || string.IsNullOrWhiteSpace(spec.TypeName))
            {
                return spec;
            }

            string typeName = spec.TypeName.Trim();
            if (!typeName.StartsWith(GetString(19), StringComparison.OrdinalIgnoreCase))
            {
                return spec;
            }

            // The element name is the trimmed remainder after the prefix, so spaces around it
            // still match.
            string elementTypeName = typeName.Substring(GetString(19).Length).Trim();
            if (!OctetStringElementTypes.Contains(elementTypeName))
            {
                return spec;
            }

            // The element spec repeats the unit, scale and note, so each element carries the same
            // settings as the whole.
            Dlt698TypeSpec elementType = new Dlt698TypeSpec
            {
                TypeName = spec.TypeName,
                Unit = spec.Unit,
                Scale = spec.Scale,
                Note = spec.Note,
                ElementType = Dlt698TypeSpec.Simple(elementTypeName, spec.Unit, spec.Scale, spec.Note)
            };

            return elementType;
        }
    }
}
