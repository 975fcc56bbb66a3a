namespace MelsaVo.Protocols.DLT698.Catalog;

/// <summary>
/// Two member kinds; Attribute has implicit value 0, so it is the default.
/// </summary>
public enum Dlt698EffectiveMemberKind
{
    Attribute,
    Method
}
