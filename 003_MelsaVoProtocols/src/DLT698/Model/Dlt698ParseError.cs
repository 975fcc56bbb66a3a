/*
 * Lists each outcome a frame parse can report, from no error to an invalid APDU.
 */
namespace MelsaVo.Protocols.DLT698.Model
{
    public enum Dlt698ParseError
    {
        None,
        EmptyInput,
        InvalidStartChar,
        InvalidEndChar,
        IncompleteFrame,
        InvalidHeaderChecksum,
        InvalidFrameChecksum,
        InvalidApdu
    }
}
