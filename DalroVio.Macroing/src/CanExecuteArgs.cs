namespace DalroVio.Macroing
{
	/// <summary>
	/// Provides additional information for the <see cref="MacroActionCanExecuteCallback"/> callback.
	/// </summary>
	public class CanExecuteArgs
	{
		/// <summary>
		/// Read-only, so the shared Empty instance cannot be changed by any caller.
		/// </summary>
		private readonly object m_Parameter;

		/// <summary>
		/// Gets the optional parameter provided at the time of verifying if the <see cref="MacroAction"/> can be executed.
		/// </summary>
		public object Parameter
		{
			get
			{
				return m_Parameter;
			}
		}

		/// <summary>
		/// An static readonly instance of the <see cref="CanExecuteArgs"/>, that returns null when accessing <see cref="Parameter"/>.
		/// </summary>
		public static readonly CanExecuteArgs Empty = new CanExecuteArgs();

		/// <summary>
		/// Creates a new instance of the <see cref="CanExecuteArgs"/> class.
		/// </summary>
		public CanExecuteArgs()
			: this(null)
		{

		}

		/// <summary>
		/// Creates a new instance of the <see cref="CanExecuteArgs"/> class.
		/// </summary>
		/// <param name="parameter">An optional parameter to supply with the instance.</param>
		public CanExecuteArgs(object parameter)
		{
			m_Parameter = parameter;
		}
	}
}
