/*
 * Exposes the sample values of another ISampleParameters as a read-only operation. It is a
 * separate type from the UpdateFrequency in the Output namespace.
 */
namespace DalroVio.Audio.Common.DSP4.Operations
{
    using System;    
    using DalroVio.Audio.Common.DSP4.ParameterClasses;
    using DalroVio.Entities;
    
    public class UpdateFrequency : Operation, ISampleParameters
    {
        private readonly ISampleParameters _message;

        #region ISampleParameters Members

        /// <summary>
        /// Samples values
        /// </summary>
        public double[] SamplesValues
        {
            get
            {
                // Delegates on every read rather than copying at construction, so a null message
                // passed to the constructor fails here.
                return _message.SamplesValues;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        /// <summary>
        /// Creates the update from the sample parameters
        /// </summary>
        public UpdateFrequency(ISampleParameters message)
        {
            _message = message;
        }
    }
}
