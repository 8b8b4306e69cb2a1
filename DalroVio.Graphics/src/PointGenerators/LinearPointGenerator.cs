namespace DalroVio.Graphics.PointGenerators;

/// <summary>
/// Samples the straight line y = Slope * x + Intercept; changing the slope or the intercept
/// computes the points again (the K output-channel settings draw the clip thresholds with it:
/// slope 0, intercept = +/- threshold).
/// </summary>
public class LinearPointGenerator : BasePointGenerator
{
    private double m_Slope;
    private double m_Intercept;

    public LinearPointGenerator(double minX, double maxX, double pass, double slope, double intercept)
        : base(minX, maxX, pass)
    {
        m_Slope = slope;
        m_Intercept = intercept;
        Update();
    }

    public double Slope
    {
        get { return m_Slope; }
        set
        {
            if (m_Slope != value)
            {
                m_Slope = value;
                OnPropertyChanged(nameof(Slope));
                InvalidatePoints();
            }
        }
    }

    public double Intercept
    {
        get { return m_Intercept; }
        set
        {
            if (m_Intercept != value)
            {
                m_Intercept = value;
                OnPropertyChanged(nameof(Intercept));
                InvalidatePoints();
            }
        }
    }

    public override double ComputeOutput(double input)
    {
        return m_Slope * input + m_Intercept;
    }
}
