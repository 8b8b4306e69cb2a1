/*
 * Device family that every L-series model reports. It passes a fixed id string and a null second
 * argument to DeviceFamily and sets the description L Series.
 */
#region #description

#endregion

#region #using Directives

using DalroVio.Entities;

#endregion

namespace DalroVio.Audio.Models.LSeries
{
    public class LModelFamily : DeviceFamily
    {
        #region Public Constructors

        public LModelFamily() : base("{AA37516E-76EC-42E2-A5BA-2EA7FF0A5366}", null)
        {
            Description = "L Series";
        }

        #endregion
    }
}
