using System;

namespace DalroVio.CustomAttributes
{
    /// <summary>
    /// Specifies a sorting order for the attribute owner at runtime
    /// </summary>
    public class OrderAttribute : Attribute
    {
        /// <summary>
        /// Gets the sorting order, lowers goes first
        /// </summary>
        public int Order { get; }

        /// <summary>
        /// Create a new <see cref="OrderAttribute"/> with the specified sorting order
        /// </summary>
        /// <param name="order">The desired sorting order</param>
        public OrderAttribute(int order) => Order = order;
    }
}
