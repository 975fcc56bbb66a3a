/*
 * Immutable description of one data item: a display name, an OAD written as a hex string, a float
 * scale and a unit. All four are fixed in the constructor and only exposed through read-only
 * properties, with no validation or interpretation here.
 */
namespace MelsaVo.Business.Application.Protocol
{
    public sealed class Dlt698DataViewDefinition
    {
        private readonly string name;
        private readonly string oadHex;
        private readonly float scale;
        private readonly string unit;

        /// <summary>
        /// Arguments are stored exactly as given, so null strings are kept and returned unchanged.
        /// </summary>
        public Dlt698DataViewDefinition(string name, string oadHex, float scale, string unit)
        {
            this.name = name;
            this.oadHex = oadHex;
            this.scale = scale;
            this.unit = unit;
        }

        public string Name
        {
            get { return name; }
        }

        public string OadHex
        {
            get { return oadHex; }
        }

        public float Scale
        {
            get { return scale; }
        }

        public string Unit
        {
            get { return unit; }
        }
    }
}
