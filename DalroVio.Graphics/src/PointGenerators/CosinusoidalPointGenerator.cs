using System;

namespace DalroVio.Graphics.PointGenerators;

/// <summary>
/// Samples y = Amplitude * cos(Frequency * x + Phase) + Offset, x in radians (the K output-channel
/// settings draw the unclipped reference wave with it over 0..4 pi: frequency 1, phase 0, offset 0).
/// </summary>
public class CosinusoidalPointGenerator : BasePointGenerator
{
    private double m_Amplitude;
    private double m_Frequency;
    private double m_Phase;
    private double m_Offset;

    public CosinusoidalPointGenerator(double minX, double maxX, double pass, double amplitude, double frequency, double phase, double offset)
        : base(minX, maxX, pass)
    {
        m_Amplitude = amplitude;
        m_Frequency = frequency;
        m_Phase = phase;
        m_Offset = offset;
        Update();
    }

    public double Amplitude
    {
        get { return m_Amplitude; }
        set { if (m_Amplitude != value) { m_Amplitude = value; OnPropertyChanged(nameof(Amplitude)); InvalidatePoints(); } }
    }

    public double Frequency
    {
        get { return m_Frequency; }
        set { if (m_Frequency != value) { m_Frequency = value; OnPropertyChanged(nameof(Frequency)); InvalidatePoints(); } }
    }

    public double Phase
    {
        get { return m_Phase; }
        set { if (m_Phase != value) { m_Phase = value; OnPropertyChanged(nameof(Phase)); InvalidatePoints(); } }
    }

    public double Offset
    {
        get { return m_Offset; }
        set { if (m_Offset != value) { m_Offset = value; OnPropertyChanged(nameof(Offset)); InvalidatePoints(); } }
    }

    public override double ComputeOutput(double input)
    {
        return m_Amplitude * Math.Cos(m_Frequency * input + m_Phase) + m_Offset;
    }
}
