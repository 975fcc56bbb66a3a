/*
 * Byte codes for APDU service types; each response is its request code plus 0x80.
 */
namespace MelsaVo.Protocols.DLT698;

public enum ApduServiceType : byte
{
    GetRequest = 0x01,
    SetRequest = 0x02,
    ActionRequest = 0x03,
    GetResponse = 0x81,
    SetResponse = 0x82,
    ActionResponse = 0x83,
    ErrorResponse = 0x84
}
