using System.Collections.Generic;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Models.Flexa.Nova._4XLSeries.Aes67
{
    /// <summary>
    /// The 4XL models with AES67 network audio: four inputs and outputs, the version marked "_P" as the other
    /// Flexa AES67 variants.
    /// </summary>
    public abstract class Nova4XLAes67BasedModel : NovaBasedModel, ISupportAes67Source, ISupportAES67Settings
    {
        public int NumberOfAes67Sources => 4;

        public bool SupportsGatewaySet => true;

        public override int NumberOfInputChannels => 4;

        public override int NumberOfOutputChannels => 4;

        public override string Category => "4XL Series";

        public override string Description => "An 4XL AES67 device";

        protected Nova4XLAes67BasedModel(string power)
            : base($"4XL-{power}_P")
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
