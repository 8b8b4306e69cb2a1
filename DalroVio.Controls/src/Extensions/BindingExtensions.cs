/*
 * Copies WPF Binding and MultiBinding objects into new instances, and evaluates a binding once
 * outside any visual tree. Clone(BindingBase) picks the Binding or MultiBinding overload from the
 * runtime type. The MultiBinding overload calls it back for each child, so nested multi-bindings
 * are copied level by level. Converters, cultures, parameters, fallback values and validation rule
 * objects are carried over as the same references; only the binding objects themselves are new.
 * GetBindingResult attaches the binding to a private throwaway DependencyObject and reads the
 * resolved value back.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Extensions
{
    public static class BindingExtensions
    {
        public static MultiBinding Clone(this MultiBinding source)
        {
            var copy = new MultiBinding
            {
                Delay = source.Delay,
                BindingGroupName = source.BindingGroupName,
                StringFormat = source.StringFormat,
                TargetNullValue = source.TargetNullValue,
                Converter = source.Converter,
                ConverterCulture = source.ConverterCulture,
                ConverterParameter = source.ConverterParameter,
                FallbackValue = source.FallbackValue,
                Mode = source.Mode,
                NotifyOnSourceUpdated = source.NotifyOnSourceUpdated,
                NotifyOnTargetUpdated = source.NotifyOnTargetUpdated,
                NotifyOnValidationError = source.NotifyOnValidationError,
                UpdateSourceExceptionFilter = source.UpdateSourceExceptionFilter,
                UpdateSourceTrigger = source.UpdateSourceTrigger,
                ValidatesOnDataErrors = source.ValidatesOnDataErrors,
                ValidatesOnExceptions = source.ValidatesOnExceptions,
                ValidatesOnNotifyDataErrors = source.ValidatesOnNotifyDataErrors
            };

            // The rule objects are added by reference, so the copy and the original share them.
            foreach (var rule in source.ValidationRules)
            {
                copy.ValidationRules.Add(rule);
            }

            foreach (var binding in source.Bindings)
            {
                // Each child is typed BindingBase, so this goes through the dispatching overload,
                // and a nested MultiBinding is copied recursively.
                copy.Bindings.Add(binding.Clone());
            }

            return copy;
        }

        public static BindingBase Clone(this BindingBase source)
        {
            // MultiBinding is checked first. The variables are typed, so the calls below bind at
            // compile time to the more specific overloads and never loop back here.
            var multiBinding = source as MultiBinding;
            if (multiBinding != null)
            {
                return multiBinding.Clone();
            }

            var binding = source as Binding;
            if (binding != null)
            {
                return binding.Clone();
            }

            // Any other BindingBase subclass, such as PriorityBinding, is rejected.
            throw new ArgumentException("Can't clone", "source");
        }

        public static Binding Clone(this Binding source)
        {
            var copy = new Binding()
            {
                Delay = source.Delay,
                BindingGroupName = source.BindingGroupName,
                StringFormat = source.StringFormat,
                TargetNullValue = source.TargetNullValue,
                Path = source.Path,
                AsyncState = source.AsyncState,
                BindsDirectlyToSource = source.BindsDirectlyToSource,
                Converter = source.Converter,
                ConverterCulture = source.ConverterCulture,
                ConverterParameter = source.ConverterParameter,
                FallbackValue = source.FallbackValue,
                IsAsync = source.IsAsync,
                Mode = source.Mode,
                NotifyOnSourceUpdated = source.NotifyOnSourceUpdated,
                NotifyOnTargetUpdated = source.NotifyOnTargetUpdated,
                NotifyOnValidationError = source.NotifyOnValidationError,
                UpdateSourceExceptionFilter = source.UpdateSourceExceptionFilter,
                UpdateSourceTrigger = source.UpdateSourceTrigger,
                ValidatesOnDataErrors = source.ValidatesOnDataErrors,
                ValidatesOnExceptions = source.ValidatesOnExceptions,
                ValidatesOnNotifyDataErrors = source.ValidatesOnNotifyDataErrors,
                XPath = source.XPath
            };

            // WPF allows only one of Source, RelativeSource and ElementName on a Binding, so only
            // the first non-null one is copied, in this priority order.
            if (source.Source != null)
            {
                copy.Source = source.Source;
            }
            else if (source.RelativeSource != null)
            {
                copy.RelativeSource = source.RelativeSource;
            }
            else if (source.ElementName != null)
            {
                copy.ElementName = source.ElementName;
            }

            foreach (var rule in source.ValidationRules)
            {
                copy.ValidationRules.Add(rule);
            }

            return copy;
        }

        public static T GetBindingResult<T>(this BindingBase current)
        {
            var result = current.GetBindingResult();
            // A null result, or one of another type, yields default(T); for example, T as int with
            // a string result "5" returns 0.
            if (result is T)
            {
                return (T) result;
            }

            return default(T);
        }

        public static object GetBindingResult(this BindingBase current)
        {
            // The helper has no parent and no DataContext, so a binding that relies on a
            // DataContext or an element name has nothing to resolve against here.
            BindingHelperObject helperObj = new BindingHelperObject();
            BindingOperations.SetBinding(helperObj, BindingHelperObject.ValueProperty, current);
            return helperObj.Value;
        }

        /// <summary>
        /// A minimal DependencyObject that exists only to host one object-typed property as a
        /// binding target.
        /// </summary>
        private class BindingHelperObject : DependencyObject
        {
            public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
                typeof(object), 
                typeof(BindingHelperObject), 
                new UIPropertyMetadata(null));

            public object Value
            {
                get { return this.GetValue(BindingHelperObject.ValueProperty); }
                set { this.SetValue(BindingHelperObject.ValueProperty, value); }
            }
        }
    }
}
