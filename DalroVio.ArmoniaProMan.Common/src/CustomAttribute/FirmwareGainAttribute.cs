/*
 * Attribute carrying one gain value as a double, set by the constructor and still publicly
 * writable.
 */
using System;

namespace DalroVio.ArmoniaProMan.Common.CustomAttribute
{
    public class FirmwareGainAttribute : System.Attribute
    {
        public double Gain { get; set; }
        
        public FirmwareGainAttribute(double gain)
        {
            Gain = gain;
        }
    }
}
