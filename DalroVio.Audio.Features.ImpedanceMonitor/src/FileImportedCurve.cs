/*
 * Holds one imported response curve as two point sets over the same X values, magnitude and phase,
 * each kept in a nested InnerPointGenerator. Text input supplies three numbers per line and is
 * split into both sets; text output joins them again by index. XML output nests a Curve element
 * holding the name, visibility and colour attributes, with Magnitude and Phase children that each
 * hold a Points list. Reading that XML hands each child to its generator's reader. Both the curve
 * and each generator raise PropertyChanged when a value really changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DalroVio.Audio.Windows;
using DalroVio.Graphics;
using DalroVio.Serialization;
using DalroVio.Windows.Globalization;
using Point = DalroVio.Graphics.Point;

namespace DalroVio.Audio.Features.ImpedanceMonitor
{
	public class FileImportedCurve : IFilterCurve , INotifyPropertyChanged , IXmlSerializable , ITextSerializable
	{
		/// <summary>
		/// A fixed en-US culture makes '.' the decimal point and ',' the thousands separator in
		/// text and XML, whatever the machine culture is.
		/// </summary>
		private static readonly CultureInfo m_CultureInfo = new CultureInfo("en-US");

		/// <summary>
		/// Accepts a sign, a decimal point, thousands separators, an exponent and surrounding
		/// blanks, so "1.5e3" reads as 1500 and "1,000.5" as 1000.5.
		/// </summary>
		private static NumberStyles m_NumberStyle = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent;

		/// <summary>
		/// Stores raw points and an offset, and applies both lazily in Points rather than changing
		/// the stored list.
		/// </summary>
		public class InnerPointGenerator : IPointGenerator , INotifyPropertyChanged , IXmlSerializable
		{
			private double m_Offset;

			private List<Point> m_Points;

			/// <summary>
			/// A change raises Points as well as Offset because every Y that Points returns moves
			/// with the offset.
			/// </summary>
			public double Offset
			{
				get
				{
					return m_Offset;
				}
				set
				{
					if (m_Offset != value)
					{
						m_Offset = value;
						OnPropertyChanged("Offset");
						OnPropertyChanged("Points");
					}
				}
			}

			/// <summary>
			/// The iterator reads m_Points and m_Offset afresh on each enumeration, so callers see
			/// later changes. Example: with offset 6, (1000, -3) comes out as (1000, 3), and (5, 2)
			/// is skipped.
			/// </summary>
			public IEnumerable<Point> Points
			{
				get
				{
					foreach (Point point in m_Points)
					{
						if (point.X >= 10.0 && point.X <= 25000.0)
						{
							yield return new Point(point.X, m_Offset + point.Y);
						}
					}
				}
				// Copies the sequence, then resets a nonzero offset through the Offset setter;
				// either way Points is raised exactly once.
				set
				{
					m_Points = new List<Point>(value);
					if (m_Offset != 0.0)
					{
						Offset = 0.0;
					}
					else
					{
						OnPropertyChanged("Points");
					}
				}
			}
			public InnerPointGenerator()
			{
				m_Points = new List<Point>();
			}

			public XmlSchema GetSchema()
			{
				return null;
			}

			/// <summary>
			/// Expects the reader positioned before or on a Points element and stops on its end
			/// tag, so a caller's read loop resumes after it.
			/// </summary>
			public void ReadXml(XmlReader reader)
			{
				List<Point> points = new List<Point>();
				double offset = 0.0;
				try
				{
					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
							if (reader.Name == "Points")
							{
								// An empty Points element returns at once, leaving the current
								// points and offset in place.
								if (reader.IsEmptyElement)
								{
									return;
								}
								// Offset, x and y are all written with the fixed en-US culture; an
								// offset that en-US cannot read is from an older file written with
								// the current culture.
								if (!double.TryParse(reader["Offset"], NumberStyles.Float, m_CultureInfo, out offset) &&
									!double.TryParse(reader["Offset"], out offset))
								{
									offset = 0.0;
								}
							}
							else if (reader.Name.Equals("Point"))
							{
								// A missing or unreadable x or y becomes 0, because TryParse
								// yields 0 on failure and the result is not checked.
								double.TryParse(reader["x"], m_NumberStyle, m_CultureInfo, out var x);
								double.TryParse(reader["y"], m_NumberStyle, m_CultureInfo, out var y);
								points.Add(new Point(x, y));
							}
						}
						else if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("Points"))
						{
							break;
						}
					}
				}
				catch (Exception)
				{
				}
				// A differing offset lets the list be stored directly; the Offset setter then
				// raises both Offset and Points.
				if (m_Offset != offset)
				{
					m_Points = points;
					Offset = offset;
				}
				else
				{
					m_Offset = offset;
					Points = points;
				}
			}

			public void WriteXml(XmlWriter writer)
			{
				writer.WriteStartElement("Points");
				// Count is informational; ReadXml ignores it and keeps every Point element it
				// finds.
				writer.WriteAttributeString("Count", m_Points.Count.ToString());
				writer.WriteAttributeString("Offset", m_Offset.ToString(m_CultureInfo));
				foreach (Point m_Point in m_Points)
				{
					writer.WriteStartElement("Point");
					writer.WriteAttributeString("x", m_Point.X.ToString(m_CultureInfo));
					writer.WriteAttributeString("y", m_Point.Y.ToString(m_CultureInfo));
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}

			/// <summary>
			/// Always reports false and recomputes nothing.
			/// </summary>
			public bool Update()
			{
				return false;
			}

			public event PropertyChangedEventHandler PropertyChanged;

			protected virtual void OnPropertyChanged(string propertyName)
			{
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private readonly InnerPointGenerator m_MagnitudeGenerator;

		private readonly InnerPointGenerator m_PhaseGenerator;

		private bool m_IsMagnitudeVisible;

		private bool m_IsPhaseVisible;

		private Color m_MagnitudeColor;

		private string m_Name;

		private Color m_PhaseColor;

		public IPointGenerator Magnitude
		{
			get
			{
				return m_MagnitudeGenerator;
			}
		}

		public IPointGenerator Phase
		{
			get
			{
				return m_PhaseGenerator;
			}
		}

		public bool IsMagnitudeVisible
		{
			get
			{
				return m_IsMagnitudeVisible;
			}
			set
			{
				if (m_IsMagnitudeVisible != value)
				{
					m_IsMagnitudeVisible = value;
					OnPropertyChanged("IsMagnitudeVisible");
				}
			}
		}

		public bool IsPhaseVisible
		{
			get
			{
				return m_IsPhaseVisible;
			}
			set
			{
				if (m_IsPhaseVisible != value)
				{
					m_IsPhaseVisible = value;
					OnPropertyChanged("IsPhaseVisible");
				}
			}
		}

		public Color MagnitudeColor
		{
			get
			{
				return m_MagnitudeColor;
			}
			set
			{
				if (m_MagnitudeColor != value)
				{
					m_MagnitudeColor = value;
					OnPropertyChanged("MagnitudeColor");
				}
			}
		}

		public Color PhaseColor
		{
			get
			{
				return m_PhaseColor;
			}
			set
			{
				if (m_PhaseColor != value)
				{
					m_PhaseColor = value;
					OnPropertyChanged("PhaseColor");
				}
			}
		}

		public string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				if (m_Name != value)
				{
					m_Name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public FileImportedCurve()
		{
			// Defaults show magnitude only, both in white; ReadXml falls back to the same
			// visibility values.
			m_Name = LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, Localization.TextKeys.NewCurve);
			m_IsMagnitudeVisible = true;
			m_IsPhaseVisible = false;
			m_MagnitudeColor = Colors.White;
			m_PhaseColor = Colors.White;
			m_MagnitudeGenerator = new InnerPointGenerator();
			m_PhaseGenerator = new InnerPointGenerator();
		}

		/// <summary>
		/// Reading stops at the first empty line or end of input. A line counts only if blanks or
		/// tabs split it into exactly three numbers. The header "#Frequency, magnitude and phase
		/// samples" splits into five fields and is skipped, as is "100,5,3", which forms one field.
		/// </summary>
		public void ReadText(TextReader reader)
		{
			string line;
			char[] separator = new char[2] { ' ', '\t' };
			List<Point> magnitudePoints = new List<Point>();
			List<Point> phasePoints = new List<Point>();
			while (!string.IsNullOrEmpty(line = reader.ReadLine()))
			{
				string[] fields = line.Split(separator, StringSplitOptions.RemoveEmptyEntries);
				if (fields.Length == 3 && double.TryParse(fields[0], m_NumberStyle, m_CultureInfo, out var frequency) && double.TryParse(fields[1], m_NumberStyle, m_CultureInfo, out var magnitude) && double.TryParse(fields[2], m_NumberStyle, m_CultureInfo, out var phase))
				{
					magnitudePoints.Add(new Point(frequency, magnitude));
					phasePoints.Add(new Point(frequency, phase));
				}
			}
			// Each generator is replaced wholesale, and any offset resets to 0.
			m_MagnitudeGenerator.Points = magnitudePoints;
			m_PhaseGenerator.Points = phasePoints;
		}

		/// <summary>
		/// Pairs magnitude and phase points by position, so a magnitude point past the end of the
		/// phase list is not written.
		/// </summary>
		public void WriteText(TextWriter writer)
		{
			writer.WriteLine("#Frequency, magnitude and phase samples");
			// The points written here come from the Points getter, so they are range-filtered and
			// shifted by the offset, with frequency, magnitude and phase on each line.
			List<Point> phasePoints = new List<Point>(m_PhaseGenerator.Points);
			int index = 0;
			foreach (Point point in m_MagnitudeGenerator.Points)
			{
				if (index < phasePoints.Count)
				{
					writer.WriteLine(point.X.ToString(m_CultureInfo) + "\t" + point.Y.ToString(m_CultureInfo) + "\t" + phasePoints[index].Y.ToString(m_CultureInfo));
				}
				index++;
			}
		}

		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Reads until the Curve end tag; any exception stops reading and keeps whatever was read
		/// so far.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			new List<Point>();
			bool hasMagnitude = false;
			bool hasPhase = false;
			try
			{
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						if (reader.Name.Equals("Curve"))
						{
							// Sets the field directly, so no Name notification is raised. A
							// missing attribute yields null, matching WriteXml, which omits empty
							// names.
							m_Name = reader.GetAttribute("Name");
							// bool.TryParse accepts "True" or "False" in any case, so
							// bool.ToString output reads back.
							if (!bool.TryParse(reader["IsMagnitudeVisible"], out var isVisible))
							{
								isVisible = true;
							}
							IsMagnitudeVisible = isVisible;
							if (!bool.TryParse(reader["IsPhaseVisible"], out isVisible))
							{
								isVisible = false;
							}
							IsPhaseVisible = isVisible;
							// An empty or unconvertible colour string leaves the current colour
							// unchanged.
							string attribute = reader.GetAttribute("MagnitudeColor");
							if (!string.IsNullOrEmpty(attribute))
							{
								try
								{
									MagnitudeColor = (Color)ColorConverter.ConvertFromString(attribute);
								}
								catch
								{
								}
							}
							attribute = reader.GetAttribute("PhaseColor");
							if (!string.IsNullOrEmpty(attribute))
							{
								try
								{
									PhaseColor = (Color)ColorConverter.ConvertFromString(attribute);
								}
								catch
								{
								}
							}
						}
						else if (reader.Name.Equals("Magnitude"))
						{
							// The inner reader consumes up to the Points end tag, and this loop
							// then passes over the remaining Magnitude end tag.
							m_MagnitudeGenerator.ReadXml(reader);
							hasMagnitude = true;
						}
						else if (reader.Name.Equals("Phase"))
						{
							m_PhaseGenerator.ReadXml(reader);
							hasPhase = true;
						}
					}
					else if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("Curve"))
					{
						break;
					}
				}
			}
			catch (Exception)
			{
			}
			// A curve with no Magnitude or Phase element gets that set cleared, rather than
			// keeping points from before.
			if (!hasMagnitude)
			{
				m_MagnitudeGenerator.Points = new List<Point>();
			}
			if (!hasPhase)
			{
				m_PhaseGenerator.Points = new List<Point>();
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			// ConvertToString produces a colour string that ColorConverter.ConvertFromString in
			// ReadXml turns back into the same colour.
			ColorConverter colorConverter = new ColorConverter();
			writer.WriteStartElement("Curve");
			if (!string.IsNullOrEmpty(m_Name))
			{
				writer.WriteAttributeString("Name", m_Name);
			}
			writer.WriteAttributeString("IsMagnitudeVisible", m_IsMagnitudeVisible.ToString());
			writer.WriteAttributeString("IsPhaseVisible", m_IsPhaseVisible.ToString());
			writer.WriteAttributeString("MagnitudeColor", colorConverter.ConvertToString(m_MagnitudeColor));
			writer.WriteAttributeString("PhaseColor", colorConverter.ConvertToString(m_PhaseColor));
			// The Magnitude and Phase wrappers are what ReadXml dispatches on; the generators
			// themselves write only the Points element.
			writer.WriteStartElement("Magnitude");
			m_MagnitudeGenerator.WriteXml(writer);
			writer.WriteEndElement();
			writer.WriteStartElement("Phase");
			m_PhaseGenerator.WriteXml(writer);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
