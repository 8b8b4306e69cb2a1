namespace DalroVio.Network.Abstraction.Infos
{
	/// <summary>
	///     Class that represent the serial communication interface listing information.
	/// </summary>
	public class SerialInterfaceInfo : InterfaceInfo
	{
		/// <summary>
		///     Constructor of the class.
		/// </summary>
		/// <param name="portName">Name of the serial port.</param>
		public SerialInterfaceInfo(string portName)
		{
			// This name is compared to the reconnector's UniqueId when a serial interface is
			// matched.
			PortName = portName;
		}

		/// <summary>
		///     Serial port name.
		/// </summary>
		public string PortName { get; }
	}
}
