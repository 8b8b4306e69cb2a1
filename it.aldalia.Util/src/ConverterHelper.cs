/*
 * Provides generic cast helpers and reusable objects that read property values. The cast helpers
 * pass values through object so the compiler accepts a cast between type parameters, and the real
 * check happens at runtime. The reader classes share a base that holds the property name, the
 * resolved PropertyInfo and a failure policy. Each Convert checks the input and the lookup, and on
 * failure calls OnThrowException, which either throws or returns the stored default. The generic
 * reader resolves the property once from TInput when it is built. The two object readers resolve
 * it on every call from the input's runtime type and overwrite _pi each time.
 */
using System;
using System.Reflection;

namespace it.aldalia.Util
{
    /// <summary>
    /// Helper class, use it to convert input object to a specific output object.
    /// In this class is present all Func for convertion
    /// </summary>
    public static class ConverterHelper
    {
        /// <summary>
        /// Cast del tipo TInput in TOutput
        /// </summary>
        public static TOutput DownCast<TInput, TOutput>(TInput target) where TOutput : TInput
        {
            // The constraint only lets the compiler accept the call; a target that is not really a
            // TOutput throws InvalidCastException here.
            return (TOutput)(object)target;
        }

        /// <summary>
        /// Cast del tipo TInput in TOutput
        /// </summary>
        public static TOutput UpCast<TInput, TOutput>(TInput target) where TInput : TOutput
        {
            // Because TInput derives from TOutput, a non-null target always converts; the object
            // step only satisfies the compiler.
            return (TOutput)(object)target;
        }

        public static object UpCast<T>(T target)
        {
            return UpCast<T, object>(target);
        }

        public static T DownCast<T>(object target)
        {
            return DownCast<object, T>(target);
        }

        #region Property Get "Function Object"

        /// <summary>
        /// Recupera il valore di una proprietà utilizzando la reflection
        /// </summary>
        public abstract class GetPropertyAbstract<T>
        {
            /// <summary>
            /// Set by the PropertyInfo constructor or by a subclass; the object readers replace it
            /// on every Convert.
            /// </summary>
            protected PropertyInfo _pi;
            protected string _propertyName;

            private bool _raiseException;
            private T _defaultValue;

            public GetPropertyAbstract(bool canRaiseException) : this(canRaiseException, default(T)) { }

            public GetPropertyAbstract(T defaultValue) : this(false, defaultValue) { }
            
            public GetPropertyAbstract(bool canRaiseException, T defaultValue)
            {
                _raiseException = canRaiseException;
                if (defaultValue == null)
                {
                    _defaultValue = default(T);
                }
                else
                {
                    _defaultValue = defaultValue;
                }
            }

            /// <summary>
            /// Reads pi.Name at once, so a null pi throws NullReferenceException here instead of
            /// being reported later by Convert.
            /// </summary>
            public GetPropertyAbstract(PropertyInfo pi, bool canRaiseException, T defaultValue)
            {
                _pi = pi;
                _propertyName = _pi.Name;
                _raiseException = canRaiseException;
                _defaultValue = defaultValue;
            }

            /// <summary>
            /// Every caller passes a freshly built exception, so with raising enabled its stack
            /// trace starts here; with raising disabled the stored default is returned, for example
            /// null for a string reader built with GetProperty(name, false).
            /// </summary>
            protected virtual T OnThrowException(Exception ex)
            {
                if (_raiseException)
                {
                    throw ex;
                }
                return _defaultValue;
            }
        }

        /// <summary>
        /// .Net 2.0 - Metodo per recuperare dinamicamente il valore di una proprietà
        /// </summary>
        public class GetProperty<TInput, TOutput> : GetPropertyAbstract<TOutput>
        {
            public GetProperty(string propertyName, bool raiseException, TOutput defaultValue)
                : base(raiseException, defaultValue)
            {
                // Resolved once with the default public lookup; a missing property leaves _pi null
                // and is reported only when Convert runs.
                Type type = typeof(TInput);
                _propertyName = propertyName;
                _pi = type.GetProperty(_propertyName);
            }

            public GetProperty(string propertyName, bool raiseException) : this(propertyName, raiseException, default(TOutput)) { }

            public GetProperty(string propertyName, TOutput defaultValue) : this(propertyName, false, defaultValue) { }

            /// <summary>
            /// With only a name, failures throw instead of returning a default.
            /// </summary>
            public GetProperty(string propertyName) : this(propertyName, true) { }

            public GetProperty(PropertyInfo pi, bool raiseException, TOutput defaultValue) : base(pi, raiseException, defaultValue) { }

            public GetProperty(PropertyInfo pi, bool raiseException) : this(pi, raiseException, default(TOutput)) { }

            public GetProperty(PropertyInfo pi, TOutput defaultValue) : this(pi, false, defaultValue) { }

            public GetProperty(PropertyInfo pi) : this(pi, true) { }

            public TOutput Convert(TInput input)
            {
                if (input == null)
                {
                    return OnThrowException(new ArgumentException(string.Format("Impossible retrieve value of {0} property from a null pointer.", _propertyName)));
                }
                else if (_pi == null)
                {
                    return OnThrowException(new InvalidOperationException(string.Format("Unable to find property {0} in class {1}", _propertyName, typeof(TInput).Name)));
                }

                // Errors from GetValue and from this cast do not go through OnThrowException, so
                // they propagate whatever raiseException says; a null value cast to a value-type
                // TOutput throws.
                return (TOutput)_pi.GetValue(input, null);
            }
        }

        /// <summary>
        /// Func version of convert to retrieve dynamically property's values
        /// </summary>
        public class GetProperty : GetPropertyAbstract<object>
        {
            public GetProperty(string propertyName, bool raiseException, object defaultValue) : base(raiseException, defaultValue) 
            {
                _propertyName = propertyName;
            }

            public GetProperty(string propertyName, object defaultValue) : this(propertyName, false, defaultValue) { }

            /// <summary>
            /// The default is a new Object instead of null, so a caller can tell a failed lookup
            /// (that instance) apart from a property whose value is null.
            /// </summary>
            public GetProperty(string propertyName, bool raiseException) : this(propertyName, raiseException, new Object()) { }

            public GetProperty(string propertyName) : this(propertyName, true) { }

            public object Convert(object input)
            {
                if (input == null)
                {
                    return OnThrowException(new ArgumentException(string.Format("Impossible retrieve value of {0} property from a null pointer.", _propertyName)));
                }

                // The lookup uses the runtime type of each input, so one reader works across
                // unrelated classes that share a property name.
                _pi = input.GetType().GetProperty(_propertyName);
                if (_pi == null)
                {
                    return OnThrowException(new InvalidOperationException(string.Format("Unable to find property {0} in class {1}", _propertyName, input.GetType().Name)));
                }

                return _pi.GetValue(input, null);
            }
        }

        /// <summary>
        /// Func version of convert to retrieve dynamically property's values
        /// </summary>
        public class DeepGetProperty : GetPropertyAbstract<object>
        {
            public DeepGetProperty(string propertyName, bool raiseException, object defaultValue) : base(raiseException, defaultValue) 
            {
                _propertyName = propertyName;
            }

            public DeepGetProperty(string propertyName, object defaultValue) : this(propertyName, false, defaultValue) { }

            public DeepGetProperty(string propertyName, bool raiseException) : this(propertyName, raiseException, new Object()) { }
            
            public DeepGetProperty(string propertyName) : this(propertyName, true) { }

            public object Convert(object input)
            {
                if (input == null)
                {
                    return OnThrowException(new ArgumentException(string.Format("Impossible retrieve value of {0} property from a null pointer.", _propertyName)));
                }

                // A null result from TypeHelper.DeepGetProperty is treated as property not found.
                _pi = Reflection.TypeHelper.DeepGetProperty(input.GetType(), _propertyName);
                if (_pi == null)
                {
                    return OnThrowException(new InvalidOperationException(string.Format("Unable to find property {0} in class {1}", _propertyName, input.GetType().Name)));
                }

                return _pi.GetValue(input, null);
            }
        }
        #endregion

    }
}
