using System;
using System.ComponentModel;
using System.Globalization;

namespace DalroVio.Graphics.Windows.TypeConverters
{
    /// <summary>
    /// Wraps a desktop UI converter with two-way conversion to the library type. The desktop UI
    /// converters are sealed, so text and their own conversions are handed to an instance; the
    /// mapping between the two types is the library-side converter's.
    /// </summary>
    public abstract class WpfConverterEx<TWpf, TLib> : TypeConverter
    {
        private readonly TypeConverter m_wpfConverter;
        private readonly TypeConverter m_libConverter;

        protected WpfConverterEx(TypeConverter wpfConverter, TypeConverter libConverter)
        {
            m_wpfConverter = wpfConverter;
            m_libConverter = libConverter;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext td, Type t)
            => t == typeof(TLib) || m_wpfConverter.CanConvertFrom(td, t);

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            => destinationType == typeof(TLib) || m_wpfConverter.CanConvertTo(context, destinationType);

        // Library values are mapped across; strings and other inputs go to the desktop UI converter.
        public override object ConvertFrom(ITypeDescriptorContext td, CultureInfo ci, object value)
            => value is TLib ? m_libConverter.ConvertTo(td, ci, value, typeof(TWpf)) : m_wpfConverter.ConvertFrom(td, ci, value);

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            => destinationType == typeof(TLib) && value is TWpf
                ? m_libConverter.ConvertFrom(context, culture, value)
                : m_wpfConverter.ConvertTo(context, culture, value, destinationType);
    }
}
