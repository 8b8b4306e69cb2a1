namespace DalroVio.Audio.XMLImport
{
    /// <summary>
    /// The custom FIR of an imported output equalizer: its taps and whether it is on.
    /// </summary>
    public class CustomFir
    {
        #region Public Properties

        public double[] Taps { get; set; }

        public bool Enable { get; set; }

        #endregion
    }
}
