using DalroVio.Network.Messages;
using System;

namespace DalroVio.Network
{
	/// <summary>
	/// Represent 2 association between 1 request and it's response.
	/// </summary>
	public class ConversionEntry
	{
		#region Members

		/// <summary>
		/// incoming message variable
		/// </summary>
		private readonly IncomingMessage m_IncomingMessage = null;

		/// <summary>
		/// outgoing message variable
		/// </summary>
		private readonly OutgoingMessage m_OutgoingMessage = null;

		#endregion Members

		#region Properties

		/// <inheritdoc cref="DalroVio.Network.Messages.OutgoingMessage"/>
		public OutgoingMessage OutgoingMessage
		{
			get
			{
				return m_OutgoingMessage;
			}
		}

		/// <inheritdoc cref="DalroVio.Network.Messages.IncomingMessage"/>
		public IncomingMessage IncomingMessage
		{
			get
			{
				return m_IncomingMessage;
			}
		}

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ConversionEntry"/> class.
		/// </summary>
		/// <param name="outgoingMessage">The outgoing message.</param>
		/// <param name="incomingMessage">The incoming message.</param>
		/// <exception cref="System.ArgumentNullException"></exception>
		public ConversionEntry(OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
		{
			// Only the reply is required; a null outgoing message is accepted, so an entry can
			// hold an incoming message with no matching request.
			if (incomingMessage == null)
			{
				throw new ArgumentNullException("incomingMessage");
			}

			// Both references are kept as given and the fields are readonly, so the pairing cannot
			// change after construction.
			m_OutgoingMessage = outgoingMessage;
			m_IncomingMessage = incomingMessage;
		}

		#endregion Constructors
	}
}
