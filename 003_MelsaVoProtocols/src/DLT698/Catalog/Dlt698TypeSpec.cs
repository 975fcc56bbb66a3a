/*
 * Describes protocol data types as a tree of type descriptions, built through static factory
 * methods that each set TypeName and at most one of the nested collections. Choice, Enum and
 * BitString fill dictionaries from alternating key/value arguments. Array and Structure nest other
 * descriptions through ElementType or Members, so any depth of nesting is possible. Properties a
 * factory does not set stay null.
 */
using System;
using System.Collections.Generic;

namespace MelsaVo.Protocols.DLT698.Catalog
{
    public sealed class Dlt698TypeSpec
    {
        public string TypeName { get; set; }
        public string Unit { get; set; }
        public int? Scale { get; set; }

        // Key = choice tag
        public Dictionary<byte, Dlt698TypeSpec> Choices { get; set; }

        // Key = enum value (0–255)
        public Dictionary<byte, string> EnumValues { get; set; }

        // Key = bit index
        public Dictionary<int, string> Bits { get; set; }

        // Array element type
        public Dlt698TypeSpec ElementType { get; set; }

        // Structure members
        public List<Dlt698MemberSpec> Members { get; set; }

        public string Note { get; set; }
        public bool ResolveFromPreviousOad { get; set; }

        public static Dlt698TypeSpec Simple(string typeName, string unit = null, int? scale = null, string note = null)
        {
            return new Dlt698TypeSpec
            {
                TypeName = typeName,
                Unit = unit,
                Scale = scale,
                Note = note
            };
        }

        /// <summary>
        /// Arguments alternate tag then spec, for example Choice(0, a, 1, b) gives tags 0 and 1.
        /// Tags must be boxed int, since the (int) unbox of a boxed byte throws
        /// InvalidCastException. A trailing unpaired argument is skipped by the i + 1 bound, and a
        /// repeated tag keeps its last spec.
        /// </summary>
        public static Dlt698TypeSpec Choice(params object[] tagSpecPairs)
        {
            Dlt698TypeSpec t = new Dlt698TypeSpec
            {
                TypeName = "CHOICE",
                Choices = new Dictionary<byte, Dlt698TypeSpec>()
            };

            for (int i = 0; i + 1 < tagSpecPairs.Length; i += 2)
            {
                t.Choices[(byte)(int)tagSpecPairs[i]] = (Dlt698TypeSpec)tagSpecPairs[i + 1];
            }

            return t;
        }

        /// <summary>
        /// Uses the same pairing as Choice, with values as boxed int and names as string. A
        /// repeated value keeps its last name.
        /// </summary>
        public static Dlt698TypeSpec Enum(params object[] valueNamePairs)
        {
            Dlt698TypeSpec t = new Dlt698TypeSpec
            {
                TypeName = "enum",
                EnumValues = new Dictionary<byte, string>()
            };

            for (int i = 0; i + 1 < valueNamePairs.Length; i += 2)
            {
                t.EnumValues[(byte)(int)valueNamePairs[i]] = (string)valueNamePairs[i + 1];
            }

            return t;
        }

        /// <summary>
        /// Bit indexes stay int with no narrowing to byte. An odd final argument is dropped.
        /// </summary>
        public static Dlt698TypeSpec BitString(params object[] bitNamePairs)
        {
            Dlt698TypeSpec t = new Dlt698TypeSpec
            {
                TypeName = "bit-string",
                Bits = new Dictionary<int, string>()
            };

            for (int i = 0; i + 1 < bitNamePairs.Length; i += 2)
            {
                t.Bits[(int)bitNamePairs[i]] = (string)bitNamePairs[i + 1];
            }

            return t;
        }

        public static Dlt698TypeSpec Array(Dlt698TypeSpec elementType, string note = null)
        {
            return new Dlt698TypeSpec
            {
                TypeName = "SEQUENCE OF",
                ElementType = elementType,
                Note = note
            };
        }

        /// <summary>
        /// Copies the members into a fresh list so later changes to the argument array do not reach
        /// the spec. Passing null yields an empty list.
        /// </summary>
        public static Dlt698TypeSpec Structure(params Dlt698MemberSpec[] members)
        {
            return new Dlt698TypeSpec
            {
                TypeName = "SEQUENCE",
                Members = members == null
                    ? new List<Dlt698MemberSpec>()
                    : new List<Dlt698MemberSpec>(members)
            };
        }
    }
}
