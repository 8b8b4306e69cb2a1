/*
 * A multi-binding that injects a view for a view model. Its single Model binding supplies the view
 * model. A shared converter then locates a view with Caliburn's ViewLocator, binds the two with
 * ViewModelBinder and returns the view. A per-instance parameter object carries this Inject and an
 * optional Context, which is passed to both locate and bind. The converter and parameter are fixed
 * by the constructor, and the mode is limited to one-way or one-time because conversion back
 * throws.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Caliburn.Micro;

namespace DalroVio.MVVM.Windows
{
    /// <summary>
    /// Direct XAML content of the element goes to Model, so the view-model binding can be written
    /// as child content.
    /// </summary>
    [ContentPropertyAttribute("Model")]
    public class Inject : MultiBinding, IAddChild
    {
        /// <summary>
        /// Hides the base setters so the converter and parameter fixed by the constructor cannot be
        /// replaced.
        /// </summary>
        public new IMultiValueConverter Converter
        {
            get => base.Converter;
        }

        public new object ConverterParameter
        {
            get => base.ConverterParameter;
        }

        /// <summary>
        /// Defines the binding mode. Can only be OneWay or OneTime
        /// </summary>
        public new BindingMode Mode
        {
            get => base.Mode;
            set
            {
                // TwoWay, OneWayToSource and Default all throw, consistent with a ConvertBack that
                // throws NotSupportedException.
                if (value != BindingMode.OneWay && value != BindingMode.OneTime)
                {
                    throw new InvalidOperationException("An inject can only be defined as OneWay or OneTime");
                }

                base.Mode = value;
            }
        }

        public object Context
        {
            // Stored on the parameter object because that is what the converter receives; this
            // only works while the parameter is the one set by the constructor.
            get => ((SubModelToSubViewMultiConverterParameter)ConverterParameter).Context;
            set => ((SubModelToSubViewMultiConverterParameter)ConverterParameter).Context = value;
        }

        class SubModelToSubViewMultiConverterParameter
        {
            public Inject Parent { get; private set; }
            public object Context { get; set; }

            public SubModelToSubViewMultiConverterParameter(Inject parent)
            {
                Parent = parent;
            }
        }

        class SubModelToSubViewMultiConverter : IMultiValueConverter
        {
            public static SubModelToSubViewMultiConverter Default
            {
                get => Instancer._Instance;
            }

            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                // Only the first value is used. A null model or a missing view logs a warning and
                // returns the owning Inject's FallbackValue.
                var param = (SubModelToSubViewMultiConverterParameter)parameter;
                var model = values.FirstOrDefault();

                if (model != null)
                {
                    var view = ViewLocator.LocateForModel(model, null, param.Context);

                    if (view != null)
                    {
                        ViewModelBinder.Bind(model, view, param.Context);
                        return view;
                    }
                    else
                    {
                        LogManager.GetLog(typeof(Inject)).Warn("Unable to retrieve a view to inject (View-Model = {0}, Context = {1})", model, param.Context ?? "null");
                    }
                }
                else
                {
                    LogManager.GetLog(typeof(Inject)).Warn("Trying to inject null view-model");
                }

                return param.Parent.FallbackValue;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Holds the single converter instance shared by all Inject objects.
            /// </summary>
            static class Instancer
            {
                internal static readonly SubModelToSubViewMultiConverter _Instance = new();
            }
        }

        public Inject()
        {
            base.Mode = BindingMode.OneWay;
            base.Converter = SubModelToSubViewMultiConverter.Default;
            // Each Inject gets its own parameter object, so Context is per instance even though
            // the converter is shared.
            base.ConverterParameter = new SubModelToSubViewMultiConverterParameter(this);
        }

        public new ReadOnlyCollection<BindingBase> Bindings
        {
            // Returns a read-only wrapper, so bindings change only through Model.
            get => new(base.Bindings);
        }

        public BindingBase Model
        {
            get => base.Bindings.FirstOrDefault();
            set
            {
                var bindings = base.Bindings;
                // Model is always the first binding: setting it replaces index 0 when present,
                // otherwise it is added.
                if (bindings.Count > 0)
                {
                    bindings[0] = value;
                    return;
                }

                bindings.Add(value);
            }
        }

        void IAddChild.AddChild(object value)
        {
            throw new NotSupportedException("Direct content is not supported");
        }

        void IAddChild.AddText(string text)
        {
            throw new NotSupportedException("Direct content is not supported");
        }
    }
}
