using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Graphics;

namespace DalroVio.CurvesOperations.Extensions;

/// <summary>
/// A curve as a text table, one line a frequency: frequency (Hz), magnitude (dB), phase (degrees),
/// coherence. Text files separate the columns with tabs, CSV files with commas; numbers are in
/// the invariant culture. Reading skips lines that are not numbers (headers); a table with no
/// phase column gives a curve with no phase, one with no coherence column full coherence.
/// </summary>
public static class CurveTextExtensions
{
    private const string Header = "Frequency (Hz){0}Magnitude (dB){0}Phase (deg){0}Coherence";

    public static void WriteText(this IBaseCurve curve, TextWriter writer)
    {
        write(curve, writer, "\t");
    }

    public static void WriteCsv(this IBaseCurve curve, TextWriter writer)
    {
        write(curve, writer, ",");
    }

    public static void ReadText(this IBaseCurve curve, TextReader reader)
    {
        read(curve, reader, new[] { '\t', ' ', ';' });
    }

    public static void ReadCsv(this IBaseCurve curve, TextReader reader)
    {
        read(curve, reader, new[] { ',', ';', '\t' });
    }

    private static void write(IBaseCurve curve, TextWriter writer, string separator)
    {
        List<Point> phase = curve.Phase.Points.ToList();
        List<Point> coherence = curve.Coherence.Points.ToList();
        int phaseIndex = 0, coherenceIndex = 0;

        writer.WriteLine(Header, separator);
        foreach (Point magnitude in curve.Magnitude.Points)
        {
            // Phase and coherence are taken at the magnitude's frequency (0 and 1 when the curve has none).
            double phaseValue = phase.Count > 0 ? CurvesMath.GetPointOnCurve(magnitude.X, phase, ref phaseIndex, phaseIndex).Y : 0.0;
            double coherenceValue = coherence.Count > 0 ? CurvesMath.GetPointOnCurve(magnitude.X, coherence, ref coherenceIndex, coherenceIndex).Y : 1.0;
            writer.WriteLine(string.Join(separator,
                format(magnitude.X), format(magnitude.Y), format(phaseValue), format(coherenceValue)));
        }
    }

    private static void read(IBaseCurve curve, TextReader reader, char[] separators)
    {
        var magnitude = new List<Point>();
        var phase = new List<Point>();
        var coherence = new List<Point>();

        string line;
        while ((line = reader.ReadLine()) != null)
        {
            string[] cells = line.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            if (cells.Length < 2)
                continue;

            var values = new double[Math.Min(cells.Length, 4)];
            bool numbers = true;
            for (int i = 0; i < values.Length && numbers; i++)
                numbers = double.TryParse(cells[i].Trim(), BaseCurve.BaseNumberStyle, BaseCurve.BaseCultureInfo, out values[i]);
            if (!numbers)
                continue;

            magnitude.Add(new Point(values[0], values[1]));
            if (values.Length > 2)
                phase.Add(new Point(values[0], values[2]));
            if (values.Length > 3)
                coherence.Add(new Point(values[0], values[3]));
        }

        curve.SetPoints(magnitude, phase, coherence.Count > 0 ? coherence : CurvesMath.DefaultCoherence(magnitude));
    }

    private static string format(double value)
    {
        return value.ToString("R", BaseCurve.BaseCultureInfo);
    }
}
