using DalroVio.Wrapper.Audinate.Models;
using GarroTo.Communication.Enums;
using Newtonsoft.Json;

namespace GarroTo.Communication.Event.Dante
{
    /// <summary>
    /// Published when discovery adds or removes an AES67 flow; the flow's stream data travels with it.
    /// </summary>
    public class Aes67FlowEvent : BaseServiceCommand<Aes67FlowEvent.Params>
    {
        public const string CODE = "FE";

        public Aes67FlowEvent() : base(CODE)
        {
        }

        public class Params
        {
            [JsonProperty] public string Name { get; private set; }
            [JsonProperty] public string IpAddress { get; private set; }
            [JsonProperty] public uint Port { get; private set; }
            [JsonProperty] public uint Channels { get; private set; }
            [JsonProperty] public uint SampleRate { get; private set; }
            [JsonProperty] public uint Encoding { get; private set; }
            [JsonProperty] public bool IsReachable { get; private set; }
            [JsonProperty] public DanteChangeStatusEnum ChangeStatus { get; private set; }

            [JsonConstructor]
            private Params()
            {
            }

            public Params(AES67Flow flow, DanteChangeStatusEnum changeStatus)
            {
                Name = flow.Name;
                IpAddress = flow.IpAddress?.ToString();
                Port = flow.Port;
                Channels = flow.Channels;
                SampleRate = flow.SampleRate;
                Encoding = flow.Encoding;
                IsReachable = flow.IsReachable;
                ChangeStatus = changeStatus;
            }

            public override string ToString() => $"{Name} {ChangeStatus}";
        }
    }
}
