using System.Collections.Generic;

namespace MelsaVo.Core.Models
{
    public sealed class InverterManufacturerTemplate
    {
        public string Name { get; set; }
        public string FilePath { get; set; }
        /// <summary>
        /// Slave address 1 is used unless the template sets another.
        /// </summary>
        public byte DefaultSlaveAddress { get; set; } = 1;
        public List<RegisterDefinition> Registers { get; set; } = new List<RegisterDefinition>();
    }
}
