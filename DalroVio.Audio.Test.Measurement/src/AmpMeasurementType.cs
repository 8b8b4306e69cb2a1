/*
 * Serializable MeasurementType subclass adding only a parameterless constructor that calls the
 * base.
 */
using System;


namespace DalroVio.Audio.Test.Measurement
{
    [Serializable]
    public class AmpMeasurementType : MeasurementType
    {
        public AmpMeasurementType() : base()
        {
        }


    }
}
