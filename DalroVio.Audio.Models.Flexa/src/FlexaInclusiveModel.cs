using System;
using System.Threading;
using DalroVio.Audio.Models.Flexa.Interfaces;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// The Flexa model that includes every block a Flexa speaker preset can address (8 inputs, 16
    /// outputs, speaker layout, tone generation, advanced matrix, speaker note, user EQ and block,
    /// dynamic EQ). The families whose own devices hold fewer blocks create the entity a speaker
    /// preset's default values are read from on it. No plug-in registers it: it is no device.
    /// </summary>
    public sealed class FlexaInclusiveModel : FlexaBasedModel, DalroVio.Entities.ICanChangeSpeakerLayout, ISupportToneGeneration,
        ISupportAdvancedMatrix, ISupportSpeakerNote, ISupportUserEQ, ISupportUserBlock, ISupportDynamicEq
    {
        private static readonly Lazy<FlexaInclusiveModel> s_instance =
            new Lazy<FlexaInclusiveModel>(() => new FlexaInclusiveModel(), LazyThreadSafetyMode.ExecutionAndPublication);

        private FlexaInclusiveModel()
            : base("FLEXA-INCLUSIVE")
        {
        }

        /// <summary>
        /// The one instance of the model.
        /// </summary>
        public static FlexaBasedModel GetModelIstance() => s_instance.Value;

        public override string Category => "Flexa";

        public override string Description => "The Flexa model including every block of a speaker preset";

        public override string Name => "Flexa inclusive";

        public override string ShortName => "FLEXAINC";

        public override int NumberOfInputChannels => 8;

        public override int NumberOfOutputChannels => 16;
    }
}
