/*
 * Plain data holders that describe an interface class by its numeric id. Its attribute and method
 * definitions keep type, access and parameter as text rather than parsed type specs.
 */
using System.Collections.Generic;

namespace MelsaVo.Protocols.DLT698.Catalog
{
    public sealed class Dlt698InterfaceClass
    {
        public byte ClassId { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// Both lists start empty rather than null, so callers can add to them without a check. A
        /// setter can still replace either list with null.
        /// </summary>
        public List<Dlt698InterfaceAttribute> Attributes { get; set; } = new List<Dlt698InterfaceAttribute>();
        public List<Dlt698InterfaceMethod> Methods { get; set; } = new List<Dlt698InterfaceMethod>();
    }

    public sealed class Dlt698InterfaceAttribute
    {
        public byte Id { get; set; }
        public string Name { get; set; }
        public string TypeName { get; set; }
        public string Access { get; set; }
        public string Note { get; set; }
    }

    public sealed class Dlt698InterfaceMethod
    {
        public byte Id { get; set; }
        public string Name { get; set; }
        public string Parameter { get; set; }
        public string Note { get; set; }
    }
}
