/*
 * Mutable outcome of handling an operation: Handled and Result both start false, and Message
 * starts as an empty string rather than null.
 */
namespace DalroVio.Entities
{
	public class OperationHandlingResult
	{
		private bool m_Handled;
		private bool m_Result;

		public bool Handled
		{
			get
			{
				return m_Handled;
			}
			set
			{
				m_Handled = value;
			}
		}

		public bool Result
		{
			get
			{
				return m_Result;
			}
			set
			{
				m_Result = value;
			}
		}

		private string m_message = string.Empty;
		public string Message
		{
			get
			{
				return m_message;
			}
			set
			{
				m_message = value;
			}
		}

		public OperationHandlingResult()
		{
		}
	}
}
