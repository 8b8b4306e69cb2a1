using System.Collections.Generic;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    /// <summary>
    /// Names the keys whose values a metering event brought, so they are handed on; SendDirect
    /// hands them on at once instead of with the next update.
    /// </summary>
    public class SendValueOperation : BaseOperation
    {
        public IReadOnlyList<string> Keys { get; }

        public bool SendDirect { get; set; }

        public SendValueOperation(string[] keys) : base()
        {
            Keys = keys;
        }
    }
}
