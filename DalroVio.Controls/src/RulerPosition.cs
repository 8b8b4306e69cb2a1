namespace DalroVio.Controls
{
    /// <summary>
    /// The position of the ruler of a <see cref="Meter"/>
    /// </summary>
    public enum RulerPosition
    {
        /// <summary>
        /// The ruler will be located in the center of the <see cref="Meter"/>
        /// </summary>
        Center = 0,
        /// <summary>
        /// The ruler will be located on the left side of the <see cref="Meter"/>
        /// </summary>
        Left = 1,
        /// <summary>
        /// The ruler will be located on the right side of the <see cref="Meter"/>
        /// </summary>
        Right = 2
    }
}
