namespace DalroVio.Network.Abstraction.Infos
{
	/// <summary>
	///     Abstract class that represents interface listing information.
	/// </summary>
	public abstract class InterfaceInfo
	{
		/// <summary>
		///     Constructor of the class.
		/// </summary>
		protected InterfaceInfo()
		{
		}
	}
}
