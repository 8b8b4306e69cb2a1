namespace GarroTo.Communication.Command.Dante
{
    /// <summary>
    /// Starts the Dante discovery of the service on the given network interfaces.
    /// </summary>
    public class StartDanteDiscovery : BaseServiceCommand<StartDanteDiscovery.Params>
    {
        public const string CODE = "DD";

        public StartDanteDiscovery() : base(CODE)
        {
        }

        public class Params
        {
            public string[] InterfacesNames { get; }

            /// <summary>
            /// How many of <see cref="InterfacesNames"/> are used.
            /// </summary>
            public int InterfacesNumber { get; }

            public Params(string[] interfacesNames, int interfacesNumber)
            {
                InterfacesNames = interfacesNames;
                InterfacesNumber = interfacesNumber;
            }

            public override string ToString() => string.Join(",", InterfacesNames ?? new string[0]);
        }
    }
}
