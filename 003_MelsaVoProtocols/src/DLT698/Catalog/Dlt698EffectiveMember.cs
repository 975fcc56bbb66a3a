/*
 * Holds one resolved attribute or method of an object, with its type specs and where it came from.
 * The two computed flags read only SourceKind, so changing SourceKind changes both.
 */
using MelsaVo.Core.Utilities;

namespace MelsaVo.Protocols.DLT698.Catalog
{
    public sealed class Dlt698EffectiveMember
    {
        public Dlt698EffectiveMemberKind MemberKind { get; set; }
        public byte MemberId { get; set; }
        public string Name { get; set; }
        public Dlt698TypeSpec Type { get; set; }
        public Dlt698TypeSpec ParameterType { get; set; }
        public string Note { get; set; }
        public Dlt698MemberSourceKind SourceKind { get; set; }
        public string SourceName { get; set; }
        public byte ClassId { get; set; }
        public bool IsInherited => SourceKind == Dlt698MemberSourceKind.InterfaceClass;
        /// <summary>
        /// True for members supplied by the object itself or by a province extension. A member
        /// can't be both inherited and an extension, since the two flags test different SourceKind
        /// values.
        /// </summary>
        public bool IsExtension => SourceKind == Dlt698MemberSourceKind.OiObject || SourceKind == Dlt698MemberSourceKind.ProvinceExtension;
    }
}
