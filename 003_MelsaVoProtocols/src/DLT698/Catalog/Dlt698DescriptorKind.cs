/*
 * Kinds of catalog descriptor: object, attribute, method or record attribute.
 */
namespace MelsaVo.Protocols.DLT698.Catalog;

public enum Dlt698DescriptorKind
{
    Object,
    Attribute,
    Method,
    RecordAttribute
}
