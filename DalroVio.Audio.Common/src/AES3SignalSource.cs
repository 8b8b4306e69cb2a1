/*
 * Extends the generic signal source with one remote double component for the AES3 carrier. Its
 * state details are fetched under the AesCarrier key, and AES3SourceGroup holds an entry for that
 * key.
 */
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;

namespace DalroVio.Audio.Common
{
    public class AES3SignalSource : GenericSignalSource
    {
        public enum StateDetailsEnum
        {
            AesCarrier
        }

        public RemoteComponent<double> Aes3Carrier
        {
            get;
            private set;
        }

        public AES3SignalSource(string blockId, IComponentContainer parent, int offset = 0)
            : base(blockId, parent, offset)
        {
            LocalizationId = "aes3signalsource";

            Aes3Carrier = new RemoteComponent<double>(this, GetStateDetails<double>(StateDetailsEnum.AesCarrier));
        }
    }

}
