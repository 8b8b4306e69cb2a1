/*
 * Holds thirteen float values whose names and order match the members of
 * IPALParameters.VirtualSpeaker and IPALParameters.PhysicalSpeaker. The parameterless constructor
 * leaves them all at 0. The copy constructor reproduces another instance, and ToString renders
 * name-value lines separated by CR LF.
 */
namespace IPALCommon.ProtocolData
{
    public class BaseSpeakerParams
    {
        public float SoundSpeed { get; set; }
        
        public float RoMedium { get; set; }
        
        public float SPL { get; set; }

        public float Re { get; set; }

        public float Sd { get; set; }

        public float RefEff { get; set; }

        public float EmCMS { get; set; }

        public float EmMMS { get; set; }

        public float EmRMS { get; set; }

        public float EmBL { get; set; }
        
        public float ElCMES { get; set; }
        
        public float ElLCES { get; set; }

        public float ElRe { get; set; }

        public BaseSpeakerParams()
        {
        }

        /// <summary>
        /// Copies each of the thirteen properties. Since they are all floats, the new object shares
        /// no state with other, which must not be null.
        /// </summary>
        public BaseSpeakerParams(BaseSpeakerParams other)
        {
            SoundSpeed = other.SoundSpeed;
            RoMedium = other.RoMedium;
            SPL = other.SPL;
            Re = other.Re;
            Sd = other.Sd;
            RefEff = other.RefEff;
            EmCMS = other.EmCMS;
            EmMMS = other.EmMMS;
            EmRMS = other.EmRMS;
            EmBL = other.EmBL;
            ElCMES = other.ElCMES;
            ElLCES = other.ElLCES;
            ElRe = other.ElRe;
        }

        /// <summary>
        /// Builds one "Name: value" line per property with the current culture's float formatting,
        /// so 1.5 prints as 1,5 under a culture that uses a comma as its decimal separator.
        /// </summary>
        public override string ToString()
        {
            return
                    "SoundSpeed: " + SoundSpeed.ToString() +  "\r\n" +
                    "RoMedium: " + RoMedium.ToString() + "\r\n" +
                    "SPL: " + SPL.ToString() + "\r\n" +
                    "Re: " + Re.ToString() + "\r\n" +
                    "Sd: " + Sd.ToString() + "\r\n" +
                    "EmCMS: " + EmCMS.ToString() + "\r\n" +
                    "EmMMS: " + EmMMS.ToString() + "\r\n" +
                    "EmRMS: " + EmRMS.ToString() + "\r\n" +
                    "EmBL: " + EmBL.ToString() + "\r\n" +
                    "ElCMES: " + ElCMES.ToString() + "\r\n" +
                    "ElLCES: " + ElLCES.ToString() + "\r\n" +
                    "ElRe: " + ElRe.ToString() + "\r\n";
        }
    }
}
