/*
 * Attribute carrying one hardware sensitivity value, stored as the double Gain and publicly
 * writable after construction.
 */
namespace DalroVio.ArmoniaProMan.Common.CustomAttribute
{
    public class HardwareSensitivityAttribute : System.Attribute
    {
        public double Gain { get; set; }
        public HardwareSensitivityAttribute(double gain)
        {
            Gain = gain;
        }

    }
}
