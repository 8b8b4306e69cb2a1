using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.CurvesOperations.PointsGenerators;
using DalroVio.Graphics;
using DalroVio.Graphics.Media;

namespace DalroVio.CurvesOperations;

/// <summary>
/// A curve with a name and a colour to draw it in, which can be written to and read from XML
/// (an element "Curve" whose attributes hold the curve's settings and whose children
/// Magnitude, Phase and Coherence hold the points, the magnitude with its level offset applied)
/// and kept as a dictionary of settings (name, colour, magnitude offset; no points).
/// </summary>
public class DetailedCurve : BaseCurve, IDetailedCurve
{
    private const string CurveElement = "Curve";
    private const string PointElement = "Point";
    private static readonly string[] m_seriesElements = { "Magnitude", "Phase", "Coherence" };

    private string m_name = string.Empty;
    private Color m_curveColor = Color.White;

    public virtual string Name
    {
        get => m_name;
        set
        {
            if (m_name == value)
                return;

            m_name = value;
            OnPropertyChanged(nameof(Name));
        }
    }

    public Color CurveColor
    {
        get => m_curveColor;
        set
        {
            if (m_curveColor == value)
                return;

            m_curveColor = value;
            OnPropertyChanged(nameof(CurveColor));
        }
    }

    private MagnitudePointGenerator MagnitudeGenerator => (MagnitudePointGenerator)Magnitude;

    public DetailedCurve()
    {
    }

    public DetailedCurve(string name)
    {
        m_name = name;
    }

    public DetailedCurve(string name, IEnumerable<Point> magnitude, IEnumerable<Point> phase, IEnumerable<Point> coherence)
        : base(magnitude, phase, coherence)
    {
        m_name = name;
    }

    /// <summary>
    /// A curve with the points of another and the given name.
    /// </summary>
    public DetailedCurve(IBaseCurve curve, string name)
        : base(curve)
    {
        m_name = name;
    }

    /// <summary>
    /// A copy of another curve: points, name and, for a DetailedCurve, its colour.
    /// </summary>
    public DetailedCurve(IDetailedCurve curve)
        : base(curve)
    {
        m_name = curve.Name;
        if (curve is DetailedCurve detailed)
            m_curveColor = detailed.CurveColor;
    }

    /// <summary>
    /// A curve with no points and the settings that ToDictionary wrote.
    /// </summary>
    public DetailedCurve(IDictionary<string, string> dictionary)
    {
        if (dictionary.TryGetValue("Name", out string name))
            m_name = name;
        if (dictionary.TryGetValue("CurveColor", out string color) && !string.IsNullOrWhiteSpace(color))
            m_curveColor = (Color)new ColorConverter().ConvertFromInvariantString(color);
        if (dictionary.TryGetValue("Offset", out string offset) && double.TryParse(offset, BaseNumberStyle, BaseCultureInfo, out double value))
            MagnitudeGenerator.Offset = value;
    }

    /// <summary>
    /// Replaces the points; with invalidateCache the series cached for drawing this curve are
    /// dropped, as they were computed from the old points.
    /// </summary>
    public void SetPoints(IEnumerable<Point> magnitude, IEnumerable<Point> phase, bool invalidateCache, IEnumerable<Point> coherence)
    {
        if (invalidateCache)
            CurvesCacheManger.Istance.InvalidateCache(this);

        SetPoints(magnitude, phase, coherence);
    }

    public override IBaseCurve Clone()
    {
        return new DetailedCurve(this);
    }

    /// <summary>
    /// The curve's settings as text (numbers in the invariant culture), read back by the
    /// dictionary constructor.
    /// </summary>
    public virtual Dictionary<string, string> ToDictionary()
    {
        return new Dictionary<string, string>
        {
            { "Name", Name },
            { "CurveColor", CurveColor.ToString() },
            { "Offset", MagnitudeGenerator.Offset.ToString(CultureInfo.InvariantCulture) }
        };
    }

    /// <summary>
    /// Writes the curve as one "Curve" element.
    /// </summary>
    public void WriteXml(XmlWriter writer)
    {
        writer.WriteStartElement(CurveElement);
        WriteCurveXmlAttributes(writer);

        IEnumerable<Point>[] series = { Magnitude.Points, Phase.Points, Coherence.Points };
        for (int i = 0; i < series.Length; i++)
        {
            writer.WriteStartElement(m_seriesElements[i]);
            foreach (Point point in series[i])
            {
                writer.WriteStartElement(PointElement);
                writer.WriteAttributeString("X", point.X.ToString("R", BaseCultureInfo));
                writer.WriteAttributeString("Y", point.Y.ToString("R", BaseCultureInfo));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        writer.WriteEndElement();
    }

    /// <summary>
    /// Reads a "Curve" element written by WriteXml: its settings, then its points. A point
    /// whose numbers do not parse is skipped.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
        reader.MoveToContent();
        ReadCurveXmlAttributes(reader);

        var series = m_seriesElements.ToDictionary(n => n, _ => new List<Point>());
        if (reader.IsEmptyElement)
        {
            reader.Read();
        }
        else
        {
            List<Point> current = null;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == CurveElement)
                    break;
                if (reader.NodeType != XmlNodeType.Element)
                    continue;

                if (series.TryGetValue(reader.Name, out List<Point> list))
                    current = list;
                else if (reader.Name == PointElement && current != null
                    && double.TryParse(reader["X"], BaseNumberStyle, BaseCultureInfo, out double x)
                    && double.TryParse(reader["Y"], BaseNumberStyle, BaseCultureInfo, out double y))
                    current.Add(new Point(x, y));
            }
        }

        List<Point> magnitude = series[m_seriesElements[0]];
        List<Point> coherence = series[m_seriesElements[2]];
        SetPoints(magnitude, series[m_seriesElements[1]], coherence.Count > 0 ? coherence : CurvesMath.DefaultCoherence(magnitude));
    }

    /// <summary>
    /// Reads the settings from the attributes of the current element; missing ones stay as they are.
    /// </summary>
    protected virtual void ReadCurveXmlAttributes(XmlReader reader)
    {
        string name = reader["Name"];
        if (name != null)
            Name = name;

        if (bool.TryParse(reader["IsSpectrum"], out bool isSpectrum))
            IsSpectrum = isSpectrum;

        string color = reader["CurveColor"];
        if (!string.IsNullOrWhiteSpace(color))
            CurveColor = (Color)new ColorConverter().ConvertFromInvariantString(color);
    }

    /// <summary>
    /// Writes the settings as attributes of the current element.
    /// </summary>
    protected virtual void WriteCurveXmlAttributes(XmlWriter writer)
    {
        writer.WriteAttributeString("Name", Name ?? string.Empty);
        writer.WriteAttributeString("IsSpectrum", IsSpectrum.ToString());
        writer.WriteAttributeString("CurveColor", CurveColor.ToString());
    }
}
