namespace DalroVio.Controls.Charting
{
    /// <summary>
    /// Which series of a curve a <see cref="Plot2D"/> draws.
    /// </summary>
    public enum CurveType
    {
        /// <summary>
        /// Not chosen yet; the default of <see cref="Plot2D.CurrentCurveType"/>.
        /// </summary>
        Undefined,

        Magnitude,

        Phase,

        Coherence,

        /// <summary>
        /// The curve has no data for the plot; nothing is drawn.
        /// </summary>
        Missed
    }
}
