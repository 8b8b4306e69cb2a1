using DalroVio.Services.Enums;

namespace GarroTo.Communication.Event.Server
{
    /// <summary>
    /// Published every cycle: whether the supervised server runs.
    /// </summary>
    public class ServerStatus : BaseServiceCommand<EnableStatus>
    {
        public const string CODE = "SS";

        public ServerStatus() : base(CODE)
        {
        }
    }
}
