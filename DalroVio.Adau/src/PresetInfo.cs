namespace DalroVio.Adau
{
    /// <summary>
    /// What the preset image header tells about a preset: its name and the base and vendor
    /// product it is made for.
    /// </summary>
    public class PresetInfo
    {
        /// <summary>
        /// Preset name, written as ASCII into a 30-byte field.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The base product.
        /// </summary>
        public ProductInfo BaseInfo { get; set; }

        /// <summary>
        /// The vendor's product.
        /// </summary>
        public ProductInfo VendorInfo { get; set; }
    }
}
