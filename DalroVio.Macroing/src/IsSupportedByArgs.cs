namespace DalroVio.Macroing
{
	/// <summary>
	/// Provides additional information for the <see cref="MacroActionIsSupportedByCallback"/> callback.
	/// </summary>
	public class IsSupportedByArgs
	{
		/// <summary>
		/// Read-only, so the shared Empty instance cannot be changed by any caller.
		/// </summary>
		private readonly object m_Parameter;

		/// <summary>
		/// Gets the optional parameter provided at the time of verifying if the <see cref="MacroAction"/> is supported by the current target.
		/// </summary>
		public object Parameter
		{
			get
			{
				return m_Parameter;
			}
		}

		/// <summary>
		/// An static readonly instance of the <see cref="IsSupportedByArgs"/>, that returns null when accessing <see cref="Parameter"/>.
		/// </summary>
		public static readonly IsSupportedByArgs Empty = new IsSupportedByArgs();

		/// <summary>
		/// Creates a new instance of the <see cref="IsSupportedByArgs"/> class.
		/// </summary>
		public IsSupportedByArgs()
			: this(null)
		{

		}

		/// <summary>
		/// Creates a new instance of the <see cref="IsSupportedByArgs"/> class.
		/// </summary>
		/// <param name="parameter">An optional parameter to supply with the instance.</param>
		public IsSupportedByArgs(object parameter)
		{
			m_Parameter = parameter;
		}
	}
}
