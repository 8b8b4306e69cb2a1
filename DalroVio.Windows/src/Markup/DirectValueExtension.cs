/*
 * Base for markup extensions that return one value fixed when the extension is constructed.
 */
using System;
using System.Windows.Markup;

namespace DalroVio.Windows.Markup
{
    public abstract class DirectValueExtension<TValue>
        : MarkupExtension
    {
        public TValue Value { get; }

        protected DirectValueExtension(TValue value)
        {
            Value = value;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The service provider is never consulted, so every call yields the same stored value.
            return Value;
        }
    }
}
