/*
 * Carries a list of bindings to the base type, plus an optional multi-value converter and its
 * parameter; the constructor is protected, so outside this assembly instances come only from the
 * internal _Create.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace DalroVio.Windows.Markup
{
    public class MergedBindingConverterParameter : MergedBindingBaseConverterParameter
    {
        // make instances of this type only creatable through the MergedBinding object
        internal static MergedBindingConverterParameter _Create(IList<BindingBase> bindings) => new (bindings);
        /// <summary>
        /// Both stay null unless code in this assembly sets them.
        /// </summary>
        internal IMultiValueConverter? _ExplicitConverter { get; set; }
        internal object? _ExplicitConverterParameter { get; set; }
        protected MergedBindingConverterParameter(IList<BindingBase> bindings) : base(bindings)
        {
        }
    }
}
