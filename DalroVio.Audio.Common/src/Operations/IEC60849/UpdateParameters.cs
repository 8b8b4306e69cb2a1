/*
 * Carries an IEC 60849 parameter collection for one DSP channel as an operation fixed at
 * construction.
 */
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.IEC60849
{
    public class UpdateParameters : Operation
    {
        public IEC60849ParametersCollection Parameters { get; private set; }

        public DSPChannelIdentifier Channel { get; private set; }

        public UpdateParameters(DSPChannelIdentifier channel, IEC60849ParametersCollection parameters)
        {
            // Unlike the channel, the collection is checked first, so a null argument fails before
            // any property is set.
            if (parameters == null)
            {
                throw new System.ArgumentNullException("parameters");
            }

            Channel = channel;
            Parameters = parameters;
        }
    }
}
