namespace DalroVio.Adau
{
    /// <summary>
    /// A product, written into the preset header as "Manufacturer|Family|Model".
    /// </summary>
    public class ProductInfo
    {
        public string Manufacturer { get; set; }

        public string Family { get; set; }

        public string Model { get; set; }
    }
}
