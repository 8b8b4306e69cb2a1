using System.Diagnostics.CodeAnalysis;

namespace DalroVio;

/// <summary>
/// A range container 
/// </summary>
public struct Span
{
    /// <summary>
    /// Default gives Minimum 0 and Maximum 0, so Length is 0.
    /// </summary>
    public readonly static Span Empty = default;
    #region Public properties

    /// <summary>
    /// Lower value of the range
    /// </summary>
    public double Minimum { get; }

    /// <summary>
    /// Greated value of the range
    /// </summary>
    public double Maximum { get; }

    /// <summary>
    /// Length of the range
    /// </summary>
    public double Length => Maximum - Minimum;

    #endregion

    #region Constructors

    /// <summary>
    /// Creates a span range using <see cref="Minimum"/> and <see cref="Maximum"/>
    /// </summary>
    public Span(double minimum, double maximum)
    {
        // No ordering is enforced, so if minimum is greater than maximum, Length comes out
        // negative. For example, Span(5, 2) has Length -3.
        Minimum  = minimum;
        Maximum  = maximum;
    }

    #endregion
}
