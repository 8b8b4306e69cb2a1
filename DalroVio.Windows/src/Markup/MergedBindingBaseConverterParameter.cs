using System.Collections.Generic;
using System.Windows.Data;

namespace DalroVio.Windows.Markup
{
    /// <summary>
    /// Parameter handed to a <see cref="MergedBindingBaseConverter"/>: the bindings whose results
    /// are merged, in the order of the results.
    /// </summary>
    public abstract class MergedBindingBaseConverterParameter
    {
        public IList<BindingBase> Bindings { get; }

        protected MergedBindingBaseConverterParameter(IList<BindingBase> bindings)
        {
            Bindings = bindings;
        }
    }
}
