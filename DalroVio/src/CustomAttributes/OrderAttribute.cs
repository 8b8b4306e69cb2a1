using System;

namespace DalroVio.CustomAttributes
{
    /// <summary>
    /// Specifies a sorting order for the attribute owner at runtime
    /// </summary>
    public class OrderAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the sorting order, lowers goes first
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Create a new <see cref="OrderAttribute"/> with the specified sorting order
        /// </summary>
        /// <param name="order">The desired sorting order</param>
        public OrderAttribute(int order = 0) => Order = order;
    }
}
