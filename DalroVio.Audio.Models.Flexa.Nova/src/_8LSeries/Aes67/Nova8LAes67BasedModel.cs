using System.Collections.Generic;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Models.Flexa.Nova._8LSeries.Aes67
{
    /// <summary>
    /// The 8L models with AES67 network audio: eight inputs and outputs, the version marked "_P" as the other
    /// Flexa AES67 variants.
    /// </summary>
    public abstract class Nova8LAes67BasedModel : NovaBasedModel, ISupportAes67Source, ISupportAES67Settings
    {
        public int NumberOfAes67Sources => 8;

        public bool SupportsGatewaySet => true;

        public override int NumberOfInputChannels => 8;

        public override int NumberOfOutputChannels => 8;

        public override string Category => "8L Series";

        public override string Description => "An 8L AES67 device";

        protected Nova8LAes67BasedModel(string power)
            : base($"8L-{power}_P")
        {
        }

        public IEnumerable<int> GetAES67Latencies()
        {
            yield return 2000;
            yield return 4000;
            yield return 5000;
            yield return 6000;
            yield return 10000;
        }
    }
}
