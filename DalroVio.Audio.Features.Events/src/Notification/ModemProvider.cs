using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace DalroVio.Audio.Features.Events.Notification
{
	/// <summary>
	/// The GSM modem shared by the notifications: SMS messages are queued and sent one by one, in text mode with
	/// AT commands, on the serial port the current <see cref="ModemSettings"/> name. A message leaves the queue
	/// only once the modem has accepted it; when the modem cannot be reached the queue keeps it until the next
	/// message is queued or the pending messages are discarded.
	/// </summary>
	public sealed class ModemProvider
	{
		private static readonly ModemProvider m_Instance = new ModemProvider();

		private static readonly TimeSpan m_CommandTimeout = TimeSpan.FromSeconds(5);
		private static readonly TimeSpan m_SendTimeout = TimeSpan.FromSeconds(30);

		private readonly object m_SyncRoot = new object();
		private readonly Queue<KeyValuePair<string, string>> m_PendingMessages = new Queue<KeyValuePair<string, string>>();
		private readonly ManualResetEvent m_QueueEmpty = new ManualResetEvent(true);
		private ModemSettings m_Settings;
		private bool m_IsSending;

		private ModemProvider()
		{
		}

		public static ModemProvider Instance
		{
			get { return m_Instance; }
		}

		/// <summary>
		/// Sets the settings the next messages are sent with.
		/// </summary>
		public void ConfigureModem(ModemSettings settings)
		{
			lock (m_SyncRoot)
				m_Settings = settings;
		}

		/// <summary>
		/// Queues an SMS message for the given phone number and starts sending when nothing is being sent.
		/// </summary>
		public void SendMessage(string number, string text)
		{
			lock (m_SyncRoot)
			{
				m_PendingMessages.Enqueue(new KeyValuePair<string, string>(number, text));
				m_QueueEmpty.Reset();
				if (m_IsSending)
					return;
				m_IsSending = true;
			}
			ThreadPool.QueueUserWorkItem(obj => SendPendingMessages());
		}

		/// <summary>
		/// Waits until every queued message has been sent; false when the timeout passes first.
		/// </summary>
		public bool WaitUntilPendingMessagesSent(TimeSpan timeout)
		{
			return m_QueueEmpty.WaitOne(timeout);
		}

		public int GetPendingQueueCount()
		{
			lock (m_SyncRoot)
				return m_PendingMessages.Count;
		}

		public void DiscardPendingMessages()
		{
			lock (m_SyncRoot)
			{
				m_PendingMessages.Clear();
				m_QueueEmpty.Set();
			}
		}

		/// <summary>
		/// Opens the port of the given settings and sets the modem up with them; true when the modem answers.
		/// </summary>
		public bool CheckSettings(ModemSettings settings)
		{
			try
			{
				using (SerialPort port = OpenPort(settings))
					return Initialize(port, settings);
			}
			catch (Exception)
			{
				return false;
			}
		}

		private void SendPendingMessages()
		{
			while (true)
			{
				KeyValuePair<string, string> message;
				ModemSettings settings;
				lock (m_SyncRoot)
				{
					if (m_PendingMessages.Count == 0 || m_Settings == null)
					{
						m_IsSending = false;
						return;
					}
					message = m_PendingMessages.Peek();
					settings = m_Settings;
				}

				bool sent;
				try
				{
					using (SerialPort port = OpenPort(settings))
						sent = Initialize(port, settings) && SendSms(port, message.Key, message.Value);
				}
				catch (Exception)
				{
					sent = false;
				}

				lock (m_SyncRoot)
				{
					if (!sent)
					{
						m_IsSending = false;
						return;
					}
					if (m_PendingMessages.Count > 0 && m_PendingMessages.Peek().Equals(message))
						m_PendingMessages.Dequeue();
					if (m_PendingMessages.Count == 0)
						m_QueueEmpty.Set();
				}
			}
		}

		private static SerialPort OpenPort(ModemSettings settings)
		{
			SerialPort port = new SerialPort(settings.PortName, settings.BaudRate, settings.Parity, 8, settings.StopBits);
			if (settings.BufferSize > 0)
			{
				port.ReadBufferSize = settings.BufferSize;
				port.WriteBufferSize = settings.BufferSize;
			}
			port.Encoding = Encoding.ASCII;
			port.Open();
			return port;
		}

		/// <summary>
		/// Checks the modem answers, runs the set-up commands, enters the SIM PIN when the modem asks for it and
		/// selects the SMS text mode.
		/// </summary>
		private static bool Initialize(SerialPort port, ModemSettings settings)
		{
			if (!Command(port, "AT"))
				return false;
			if (settings.InitCommands != null)
			{
				foreach (string command in settings.InitCommands)
				{
					if (!String.IsNullOrWhiteSpace(command) && !Command(port, command.Trim()))
						return false;
				}
			}
			if (!String.IsNullOrEmpty(settings.Pin))
			{
				string answer;
				if (!Command(port, "AT+CPIN?", out answer))
					return false;
				if (answer.Contains("SIM PIN") && !Command(port, "AT+CPIN=" + settings.Pin))
					return false;
			}
			return Command(port, "AT+CMGF=1");
		}

		private static bool SendSms(SerialPort port, string number, string text)
		{
			port.DiscardInBuffer();
			port.Write("AT+CMGS=\"" + number + "\"\r");
			if (!ReadAnswer(port, m_CommandTimeout, ">").Contains(">"))
				return false;
			port.Write(text + (char)26);
			return ReadAnswer(port, m_SendTimeout, "OK", "ERROR").Contains("OK");
		}

		private static bool Command(SerialPort port, string command)
		{
			string answer;
			return Command(port, command, out answer);
		}

		private static bool Command(SerialPort port, string command, out string answer)
		{
			port.DiscardInBuffer();
			port.Write(command + "\r");
			answer = ReadAnswer(port, m_CommandTimeout, "OK", "ERROR");
			return answer.Contains("OK") && !answer.Contains("ERROR");
		}

		/// <summary>
		/// Reads what the modem answers until one of the given marks arrives or the timeout passes.
		/// </summary>
		private static string ReadAnswer(SerialPort port, TimeSpan timeout, params string[] marks)
		{
			StringBuilder answer = new StringBuilder();
			DateTime deadline = DateTime.UtcNow + timeout;
			while (DateTime.UtcNow < deadline)
			{
				answer.Append(port.ReadExisting());
				string text = answer.ToString();
				foreach (string mark in marks)
				{
					if (text.Contains(mark))
						return text;
				}
				Thread.Sleep(50);
			}
			return answer.ToString();
		}
	}
}
