/*
 * Extends the status parse with the contents of a measurement data reply. After the base
 * constructor has validated the message and read the status fields, this constructor turns a
 * millisecond timestamp into a UTC DateTime and collects each buffer of the message's data block
 * into a dictionary keyed by data type. For live transfer measurements it also requires the
 * resolution and invalid-bin value. Any missing piece sets IsValid to false and stops parsing,
 * leaving later properties at their defaults.
 */
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Enums;
using System;
using System.Collections.Generic;

namespace DalroVio.SmaartProtocol.Operations
{
    public class MeasurementGetDataOperation : MesurementGetStatusOperation
    {
        #region @Common props
        // timestamp
        public DateTime TimeStamp { get; private set; }
        #endregion

        #region @Xfer Measure props
        // resolution
        public SAPI_RESOLUTION Resolution { get; private set; }
        // invalid bin value
        public float InvalidBinValue { get; private set; }
        // data buffer 
        public Dictionary<SAPI_DATA_TYPE, List<float>> Data { get; private set; }

        #endregion

        public MeasurementGetDataOperation(byte[] message, BaseSapiCommand command) 
            : base(message, command)
        {
            // IsValid may already have been cleared by the status parse, in which case the
            // parameters this constructor needs cannot be relied on.
            if (!this.IsValid) return;

            if (!ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_TIMESTAMP))
            {
                this.IsValid = false;
                return;
            }

            var millisec = (long)ParmetersDictionary[SAPIConstants.SAPI_PARAM_TIMESTAMP];
            // The timestamp counts milliseconds from the Unix epoch in UTC, so a value of 1500
            // gives the epoch plus 1.5 seconds with Kind Utc.
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            this.TimeStamp = dt.AddMilliseconds(millisec);

            if (this.Message.DataBlock == null)
            {
                this.IsValid = false;
                return;
            }

            // Data is created only after the timestamp and data block checks pass, so it stays
            // null when either is missing.
            this.Data = new Dictionary<SAPI_DATA_TYPE, List<float>>();

            foreach (var item in this.Message.DataBlock.Buffers)
            {
                // A single buffer without data invalidates the whole reply, and Data is left
                // holding only the buffers read before it.
                if (item.Data == null)
                {
                    this.IsValid = false;
                    return;
                }

                // Only the first buffer of each data type is kept; a later buffer with the same
                // type is ignored rather than replacing it.
                if (!this.Data.ContainsKey(item.DataType))
                {
                    this.Data.Add(item.DataType, item.Data);
                }
            }

            // Only the live transfer type needs these two values; the averaged transfer type 12 is
            // not matched, so its Resolution stays 0 (SapiResolutionNb) and InvalidBinValue stays
            // 0.
            if (this.MeasurementType == SAPI_MEAS_TYPE.SapiMeasXfer)
            {
                if (!ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_INVALID) ||
                    !ParmetersDictionary.ContainsKey(SAPIConstants.SAPI_PARAM_RESOLUTION))
                {
                    this.IsValid = false;
                    return;
                }
                this.Resolution = (SAPI_RESOLUTION)ParmetersDictionary[SAPIConstants.SAPI_PARAM_RESOLUTION];
                this.InvalidBinValue = (float)ParmetersDictionary[SAPIConstants.SAPI_PARAM_INVALID];
            }
        }
    }
}
