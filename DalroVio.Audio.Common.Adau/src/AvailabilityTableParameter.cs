namespace DalroVio.Audio.Common.Adau
{
    using Extensions;

    /// <summary>
    /// Representing where the availability table is situated in a firmware image
    /// </summary>
    public class AvailabilityTableParameter
    {
        #region Defaults
        /// <summary>
        /// Availability table (not present abailable in image)
        /// </summary>
        public static readonly AvailabilityTableParameter Default = new AvailabilityTableParameter();
        #endregion
    }

    /// <summary>
    /// Representing where the availability table is situated in a firmware image
    /// </summary>
    public class AvailabilityTableParameter<T> : AvailabilityTableParameter
    {
        #region Properties
        /// <summary>
        /// Availability table value (filtered by models)
        /// </summary>
        public T Value { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="AvailabilityTableParameter&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public AvailabilityTableParameter(T value)
        {
            // Only this generic subclass carries a value. The non-generic Default instance stands
            // for a table with no value.
            Value = value;
        }
        #endregion
    }

}
