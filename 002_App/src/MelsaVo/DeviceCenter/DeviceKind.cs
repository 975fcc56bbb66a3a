/*
 * Names four device categories: a standard source and three simulator kinds.
 */
namespace MelsaVo.DeviceCenter
{
    public enum DeviceKind
    {
        StandardSource,
        MeterSimulator,
        BreakerSimulator,
        InverterSimulator
    }
}
