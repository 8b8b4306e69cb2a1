namespace DalroVio.Audio.XMLImport
{
    /// <summary>
    /// A layer of dual raised-cosine filters as an XML import file describes it (root element
    /// &lt;AdvancedEqLayer&gt;, read with XmlSerializer), which DynamicLayer.CustomImport rebuilds.
    /// </summary>
    public class AdvancedEqLayer
    {
        #region Public Properties

        public DualRaisedCosineFilter[] Filters { get; set; }

        #endregion
    }
}
