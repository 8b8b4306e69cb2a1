using GarroTo.Communication.Enums;

namespace GarroTo.Communication.Event.Dante
{
    /// <summary>
    /// Published when discovery adds or removes a Dante device.
    /// </summary>
    public class DanteNetworkChanged : BaseServiceCommand<DanteNetworkChanged.Params>
    {
        public const string CODE = "DC";

        public DanteNetworkChanged() : base(CODE)
        {
        }

        public class Params
        {
            public string Name { get; }

            public DanteChangeStatusEnum ChangeStatus { get; }

            public string ManufacturerId { get; }

            public Params(string name, DanteChangeStatusEnum changeStatus, string manufacturerId)
            {
                Name = name;
                ChangeStatus = changeStatus;
                ManufacturerId = manufacturerId;
            }

            public override string ToString() => $"{Name} {ChangeStatus}";
        }
    }
}
