using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace DalroVio.Audio.Features.Events.Notification
{
	/// <summary>
	/// A person notified of events by e-mail and/or SMS, in the language of his culture. It is kept in the
	/// notification settings as a RecipientData element.
	/// </summary>
	public class Recipient : INotifyPropertyChanged, IXmlSerializable
	{
		/// <summary>
		/// Culture of a recipient that names none.
		/// </summary>
		public static readonly CultureInfo DefaultCulture = CultureInfo.GetCultureInfo("en-GB");

		private string m_Name = String.Empty;
		private string m_Email = String.Empty;
		private string m_PhoneNumber = String.Empty;
		private bool m_NotifyByEmail;
		private bool m_NotifyBySMS;
		private CultureInfo m_Culture = DefaultCulture;

		public event PropertyChangedEventHandler PropertyChanged;

		public string Name
		{
			get { return m_Name; }
			set { Set(ref m_Name, value ?? String.Empty, "Name"); }
		}

		public string Email
		{
			get { return m_Email; }
			set { Set(ref m_Email, value ?? String.Empty, "Email"); }
		}

		public string PhoneNumber
		{
			get { return m_PhoneNumber; }
			set { Set(ref m_PhoneNumber, value ?? String.Empty, "PhoneNumber"); }
		}

		public bool NotifyByEmail
		{
			get { return m_NotifyByEmail; }
			set { Set(ref m_NotifyByEmail, value, "NotifyByEmail"); }
		}

		public bool NotifyBySMS
		{
			get { return m_NotifyBySMS; }
			set { Set(ref m_NotifyBySMS, value, "NotifyBySMS"); }
		}

		/// <summary>
		/// Language of the messages sent to this recipient; null falls back to <see cref="DefaultCulture"/>.
		/// </summary>
		public CultureInfo Culture
		{
			get { return m_Culture; }
			set { Set(ref m_Culture, value ?? DefaultCulture, "Culture"); }
		}

		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Reads the wrapper element and the RecipientData element inside it. A missing flag keeps its value; a
		/// missing or unknown culture gives <see cref="DefaultCulture"/>.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();
			bool isEmpty = reader.IsEmptyElement;
			reader.ReadStartElement();
			if (isEmpty)
				return;

			while (reader.MoveToContent() == XmlNodeType.Element)
			{
				if (reader.Name == "RecipientData")
				{
					Name = reader["Name"];
					Email = reader["Email"];
					PhoneNumber = reader["Phone"];
					bool notify;
					if (bool.TryParse(reader["NotifyByEmail"], out notify))
						NotifyByEmail = notify;
					if (bool.TryParse(reader["NotifyBySMS"], out notify))
						NotifyBySMS = notify;
					Culture = ParseCulture(reader["Culture"]);
				}
				reader.Skip();
			}
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("RecipientData");
			writer.WriteAttributeString("Name", m_Name);
			writer.WriteAttributeString("Email", m_Email);
			writer.WriteAttributeString("Phone", m_PhoneNumber);
			writer.WriteAttributeString("NotifyByEmail", m_NotifyByEmail.ToString());
			writer.WriteAttributeString("NotifyBySMS", m_NotifyBySMS.ToString());
			writer.WriteAttributeString("Culture", m_Culture.Name);
			writer.WriteEndElement();
		}

		private static CultureInfo ParseCulture(string name)
		{
			if (String.IsNullOrEmpty(name))
				return DefaultCulture;
			try
			{
				return CultureInfo.GetCultureInfo(name);
			}
			catch (CultureNotFoundException)
			{
				return DefaultCulture;
			}
		}

		private void Set<T>(ref T field, T value, string propertyName)
		{
			if (Equals(field, value))
				return;
			field = value;
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
