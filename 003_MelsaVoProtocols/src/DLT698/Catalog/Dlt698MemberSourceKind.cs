namespace MelsaVo.Protocols.DLT698.Catalog;

/// <summary>
/// Sources of a catalog member; the default value is Uncatalogued.
/// </summary>
public enum Dlt698MemberSourceKind
{
    Uncatalogued,
    StandardGeneric,
    InterfaceClass,
    OiObject,
    ProvinceExtension
}
