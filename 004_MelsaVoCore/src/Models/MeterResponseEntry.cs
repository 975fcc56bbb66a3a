namespace MelsaVo.Core.Models
{
    /// <summary>
    /// One stored exchange of a meter template: request and response as normalised hex.
    /// </summary>
    public sealed class MeterResponseEntry
    {
        public string RequestApdu { get; set; }
        public string ResponseApdu { get; set; }
        public string Description { get; set; }
    }
}
