using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace DalroVio.Audio.Extensions.Events.Notification
{
	/// <summary>
	/// Recipient for notification.
	/// </summary>
	public class Recipient : INotifyPropertyChanged, IXmlSerializable
	{
		/// <summary>
		/// Default culture for notifications.
		/// </summary>
		public static readonly CultureInfo DefaultCulture = CultureInfo.GetCultureInfo("en-GB");
		//////////////////////////////////////////////////////////////////////
		#region Public Events

		/// <summary>
		/// Occurs when property value is changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
		//////////////////////////////////////////////////////////////////////
		#region Public Properties

		/// <summary>
		/// Recipient name.
		/// </summary>
		public string Name
		{
			get { return m_Name; }
			set { SetName(value); }
		}

		/// <summary>
		/// Recipient email.
		/// </summary>
		public string Email
		{
			get { return m_Email; }
			set { SetEmail(value); }
		}

		/// <summary>
		/// Recipient phone number (for SMS notification).
		/// </summary>
		public string PhoneNumber
		{
			get { return m_PhoneNumber; }
			set { SetPhoneNumber(value); }
		}

		/// <summary>
		/// Flag indicating if notify by email.
		/// </summary>
		public bool NotifyByEmail
		{
			get { return m_NotifyByEmail; }
			set { SetNotifyByEmail(value); }
		}

		/// <summary>
		/// Flag indicating if notify by SMS.
		/// </summary>
		public bool NotifyBySMS
		{
			get { return m_NotifyBySMS; }
			set { SetNotifyBySMS(value); }
		}

		/// <summary>
		/// Culture for notification (language of messages).
		/// </summary>
		public CultureInfo NotificationCulture
		{
			get { return m_NotificationCulture; }
			set { SetNotificationCulture(value); }
		}
		
		#endregion
		//////////////////////////////////////////////////////////////////////
		#region Constructors

		/// <summary>
		/// Initialize class instance.
		/// </summary>
		public Recipient()
		{
			// Fields are set directly so that construction raises no PropertyChanged events.
			// Starting from empty strings keeps the getters non-null.
			m_Name = string.Empty;
			m_Email = string.Empty;
			m_PhoneNumber = string.Empty;

			m_NotifyByEmail = false;
			m_NotifyBySMS = false;

			m_NotificationCulture = DefaultCulture;
		}

		#endregion
		//////////////////////////////////////////////////////////////////////
		#region Public Methods

		/// <summary>
		/// Gets xml schema for <see cref="ReadXml"/> and <see cref="WriteXml"/> methods.
		/// </summary>
		/// <returns>Always returns null reference.</returns>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Reads state from specified <see cref="XmlReader"/>.
		/// </summary>
		/// <param name="reader">Xml reader.</param>
		public void ReadXml(XmlReader reader)
		{
			// Scans forward from the reader's current position until the RecipientData element is
			// found. If none is found, it stops at the end of input and the current values stay as
			// they are.
			bool wrapped = reader.NodeType == XmlNodeType.Element && !reader.Name.Equals("RecipientData");
			int depth = reader.Depth;

			while (true)
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name.Equals("RecipientData"))
					{
						// A missing attribute comes back as null, which the setters store as an
						// empty string.
						SetName(reader["Name"]);
						SetEmail(reader["Email"]);
						SetPhoneNumber(reader["Phone"]);

						bool value;

						// An absent or unparsable flag leaves the current value unchanged rather
						// than resetting it to false. Parsing ignores case, so the "True"/"False"
						// text written by WriteXml reads back.
						if (bool.TryParse(reader["NotifyByEmail"], out value))
							SetNotifyByEmail(value);

						if (bool.TryParse(reader["NotifyBySMS"], out value))
							SetNotifyBySMS(value);

						CultureInfo culture;

						try
						{
							string name = reader["Culture"];

							// A missing or empty name falls back to DefaultCulture. An unknown
							// name makes GetCultureInfo throw, and the catch maps that to
							// DefaultCulture too, so a bad culture never stops the load.
							culture = (!string.IsNullOrEmpty(name)) ? CultureInfo.GetCultureInfo(name) : DefaultCulture;
						}
						catch
						{
							culture = DefaultCulture;
						}

						SetNotificationCulture(culture);

						// A self-closing element has no end tag to wait for. The reader is left on
						// the element itself.
						if (reader.IsEmptyElement)
							break;
					}
				}
				else if (reader.NodeType == XmlNodeType.EndElement)
				{
					// Any child content is skipped until the matching end tag.
					if (reader.Name.Equals("RecipientData"))
						break;
				}

				if (!reader.Read())
					break;
			}

			// When started on an enclosing element, move past its end tag as well.
			if (wrapped)
			{
				while (reader.Depth > depth && reader.Read())
				{
				}

				if (reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth)
					reader.Read();
			}
		}

		/// <summary>
		/// Writes state to specified <see cref="XmlWriter"/>.
		/// </summary>
		/// <param name="writer">Xml writer.</param>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("RecipientData");

			writer.WriteAttributeString("Name", m_Name ?? string.Empty);
			writer.WriteAttributeString("Email", m_Email ?? string.Empty);
			writer.WriteAttributeString("Phone", m_PhoneNumber ?? string.Empty);
			writer.WriteAttributeString("NotifyByEmail", m_NotifyByEmail.ToString());
			writer.WriteAttributeString("NotifyBySMS", m_NotifyBySMS.ToString());
			// The invariant culture has an empty Name, so it reads back as DefaultCulture.
			writer.WriteAttributeString("Culture", m_NotificationCulture.Name);

			writer.WriteEndElement();
		}

		#endregion
		//////////////////////////////////////////////////////////////////////
		#region Protected Methods

		/// <summary>
		/// Sets recipient name.
		/// </summary>
		/// <param name="value">Recipient name.</param>
		/// <returns>Flag indicating if value is changed.</returns>
		protected bool SetName(string value)
		{
			// Null is stored as an empty string, so the getter never returns null and null and ""
			// count as the same value.
			if (value == null) value = string.Empty;

			// Ordinal comparison. The event fires only on a real change, and the return value
			// reports whether it did.
			if (!string.Equals(m_Name, value))
			{
				m_Name = value;

				OnPropertyChanged("Name");

				return true;
			}

			return false;
		}

		/// <summary>
		/// Sets recipient email.
		/// </summary>
		/// <param name="value">Recipient email.</param>
		/// <returns>Flag indicating if value is changed.</returns>
		protected bool SetEmail(string value)
		{
			if (value == null) value = string.Empty;

			if (!string.Equals(m_Email, value))
			{
				m_Email = value;

				OnPropertyChanged("Email");

				return true;
			}

			return false;
		}

		/// <summary>
		/// Sets recipient phone number (for SMS notification).
		/// </summary>
		/// <param name="value">Recipient phone number.</param>
		/// <returns>Flag indicating if value is changed.</returns>
		protected bool SetPhoneNumber(string value)
		{
			if (value == null) value = string.Empty;

			if (!string.Equals(m_PhoneNumber, value))
			{
				m_PhoneNumber = value;

				OnPropertyChanged("PhoneNumber");

				return true;
			}

			return false;
		}

		/// <summary>
		/// Sets flag indicating if notify by email.
		/// </summary>
		/// <param name="value">Flag value.</param>
		/// <returns>Flag indicating if value is changed.</returns>
		protected bool SetNotifyByEmail(bool value)
		{
			if (!object.Equals(m_NotifyByEmail, value))
			{
				m_NotifyByEmail = value;

				OnPropertyChanged("NotifyByEmail");

				return true;
			}

			return false;
		}

		/// <summary>
		/// Sets flag indicating if notify by SMS.
		/// </summary>
		/// <param name="value">Flag value.</param>
		/// <returns>Flag indicating if value is changed.</returns>
		protected bool SetNotifyBySMS(bool value)
		{
			if (!object.Equals(m_NotifyBySMS, value))
			{
				m_NotifyBySMS = value;

				OnPropertyChanged("NotifyBySMS");

				return true;
			}

			return false;
		}

		/// <summary>
		/// Sets culture for notification (language of messages).
		/// </summary>
		/// <param name="value">Culture.</param>
		/// <returns>Flag indicating if value is changed.</returns>
		protected bool SetNotificationCulture(CultureInfo value)
		{
			// Null falls back to DefaultCulture, so the culture is never null when WriteXml reads
			// its Name.
			if (value == null) value = DefaultCulture;

			if (!object.Equals(m_NotificationCulture, value))
			{
				m_NotificationCulture = value;

				OnPropertyChanged("NotificationCulture");

				return true;
			}

			return false;
		}

		/// <summary>
		/// Called when property of object is changed.
		/// </summary>
		/// <param name="propertyName">Property name.</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Called when property of object is changed.
		/// </summary>
		/// <param name="args">Event args.</param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
		{
			// The local copy keeps a handler that unsubscribes between the null check and the call
			// from causing a null dereference.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) handler(this, args);
		}

		#endregion
		//////////////////////////////////////////////////////////////////////
		#region Private Fields

		private string m_Email;
		private string m_Name;

		private CultureInfo m_NotificationCulture;

		private bool m_NotifyByEmail;
		private bool m_NotifyBySMS;

		private string m_PhoneNumber;

		#endregion
		//////////////////////////////////////////////////////////////////////
	}
}
