using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Audio.Windows;
using DalroVio.Extensions;
using DalroVio.Utilities;
using DalroVio.WebSDK.SpeakerMate;
using DalroVio.WebSDK.SpeakerMate.Enums;
using DalroVio.WebSDK.SpeakerMate.Responses;
using System.Threading;
using System.Threading.Tasks;

namespace DalroVio.Audio.Models.Flexa
{
    public partial class SpeakerMate
    {
        #region Constructor

        /// <summary>
        /// A SpeakerMate just found by a discovery on <paramref name="way"/>. The discovery gives
        /// only its id and the line voltages: the serial is made from the id (as for statuses saved
        /// without one), the model is the default SpeakerMate model, and no speaker preset is known.
        /// </summary>
        public SpeakerMate(Way way, DiscoveryResponseItemInfo discoveryItem)
            : this((FlexaRackAmplifier)way.RootEntity, way, discoveryItem.Id, getDefaultModel(), discoveryItem.Id.ToHexString(), string.Empty)
        {
            VoltageCarrier = discoveryItem.VoltageCarrier;
            VoltageMeasured = discoveryItem.VoltageMeasured;
        }

        private static ISpeakerMateModel getDefaultModel()
        {
            var manager = PIoC.Get<IAudioPluginHost>().AudioSystem.SpeakerMateModelManager;
            return manager.TryGet(SpeakerMateModel.UNIQUE_ID, out var model) ? model : new SpeakerMateModel();
        }

        #endregion Constructor

        #region Async methods

        /// <summary>
        /// Reads the module's stored name, notes and position, then its meters. The module counts as
        /// initialised only when every reading succeeded.
        /// </summary>
        public async Task<bool> Initialize(CancellationToken cancellationToken)
        {
            if (IsInitializing)
                return false;

            IsInitializing = true;
            try
            {
                var reading = await tryReadValues(true, cancellationToken,
                    SpeakerMateKeyId.Name,
                    SpeakerMateKeyId.Note,
                    SpeakerMateKeyId.Position);
                if (!reading.Success)
                    return false;

                Name = reading.Values.GetValue<string>(SpeakerMateKeyId.Name);
                Notes = reading.Values.GetValue<string>(SpeakerMateKeyId.Note);
                Position = reading.Values.GetValue<uint>(SpeakerMateKeyId.Position);

                if (!await UpdateMeters(cancellationToken))
                    return false;

                IsInitialized = true;
                return true;
            }
            finally
            {
                IsInitializing = false;
            }
        }

        #endregion Async methods
    }
}
