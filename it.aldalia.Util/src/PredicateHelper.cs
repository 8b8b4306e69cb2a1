/*
 * Small predicate builders meant to be passed as System.Predicate delegates through their
 * Predicate methods. They cover negation, membership in a list, type tests, and equality of a
 * named property with an expected value. PropertyEquals finds the property by reflection once and
 * then reuses it. Its deep mode also searches interfaces and base types through TypeHelper.
 */
using System.Collections.Generic;
using System.Reflection;
using it.aldalia.Util.Reflection;

namespace it.aldalia.Util {
    public class PredicateHelper {
        /// <summary>
        /// A null obj gives false, since 'is' never matches null.
        /// </summary>
        public static bool IsA<TInput, TTest>(TInput obj) {
           return obj is TTest;
        }

        public static bool IsA<T>(object obj) {
            return IsA<object,T>(obj);
        }

        public class Not<T> {
            private System.Predicate<T> _predicate;
            public Not(System.Predicate<T> predicate) {
                _predicate = predicate;
            }

            public bool Predicate(T obj) {
                return !_predicate(obj);
            }
        }

        public class NotIn<T> {
            private List<T> _elements;

            /// <summary>
            /// The array overloads copy the elements into a new list. The List overloads keep the
            /// caller's list itself, so later changes to that list change the result.
            /// </summary>
            public NotIn(T[] elements) : this(new List<T>(elements)) { }
            public NotIn(List<T> elements) {
                _elements = elements;
            }

            public bool Predicate(T obj) {
                return !_elements.Contains(obj);
            }
        }

        public class In<T> {
            private List<T> _elements;

            public In(T[] elements) : this(new List<T>(elements)) { }
            public In(List<T> elements) {
                _elements = elements;
            }

            public bool Predicate(T obj) {
                return _elements.Contains(obj);
            }
        }

        public class PropertyEquals {
            protected PropertyInfo _pi;
            protected string _propertyName;
            protected bool _raiseNullException;
            protected bool _deepProperty;
            protected object _expectedValue;

            /// <summary>
            /// This shortest overload uses a shallow lookup and turns raiseNullException on.
            /// </summary>
            public PropertyEquals(object expectedValue, string propertyName) : this(expectedValue, propertyName, false) { }
            public PropertyEquals(object expectedValue, string propertyName, bool deepProperty) : this(expectedValue, propertyName, deepProperty, true) { }
            public PropertyEquals(object expectedValue, string propertyName, bool deepProperty, bool raiseNullException) {
                _propertyName = propertyName;
                _deepProperty = deepProperty;
                _raiseNullException = raiseNullException;
                _pi = null;

                _expectedValue = expectedValue;
            }

            public PropertyEquals(object expectedValue, PropertyInfo pi) : this(expectedValue, pi, true) { }
            /// <summary>
            /// Passing a PropertyInfo skips the lookup, because _pi is already set when GetProperty
            /// runs.
            /// </summary>
            public PropertyEquals(object expectedValue, PropertyInfo pi, bool raiseNullException) : this(expectedValue, pi.Name, false, raiseNullException) {
                _pi = pi;
            }

            public object ExpectedValue {
                get { return _expectedValue; }
                set { _expectedValue = value; }
            }

            /// <summary>
            /// With a null target and raiseNullException off, actualValue stays null. The result is
            /// then true only when the expected value is also null. object.Equals compares boxed
            /// values by value, so an int 5 equals an expected boxed int 5.
            /// </summary>
            public bool Predicate(object target) {
                object actualValue = null;

                if (target == null) {
                    if (_raiseNullException) throw new System.ArgumentException(string.Format("Unable to retrieve value of {0} property from a null pointer.",_propertyName));
                }
                else {
                    GetProperty(target.GetType());
                    actualValue = _pi.GetValue(target, null);
                }

                return object.Equals(actualValue, _expectedValue);
            }

            /// <summary>
            /// The property is resolved from the first non-null target's type and cached. Later
            /// targets of other types are read through that same PropertyInfo.
            /// </summary>
            private void GetProperty(System.Type type) {
                if (_pi == null) {
                    if (_deepProperty) _pi = TypeHelper.DeepGetProperty(type, _propertyName);
                    else _pi = type.GetProperty(_propertyName);

                    // A missing property throws on each call, since _pi stays null and the lookup
                    // is repeated.
                    if (_pi == null) throw new System.InvalidOperationException(string.Format("Unable to find property {0} in class {1}", _propertyName, type.Name));
                }
            }
        }

        public class PropertyEquals<TInput> : PropertyEquals { 
            public PropertyEquals(object expectedValue, string propertyName) : base(expectedValue, propertyName) { }
            public PropertyEquals(object expectedValue, string propertyName, bool deepProperty) : base(expectedValue, propertyName, deepProperty) { }
            public PropertyEquals(object expectedValue, string propertyName, bool deepProperty, bool raiseNullException) : base(expectedValue, propertyName, deepProperty, raiseNullException) { }
            public PropertyEquals(object expectedValue, PropertyInfo pi) : base(expectedValue, pi) { }
            public PropertyEquals(object expectedValue, PropertyInfo pi, bool raiseNullException) : base(expectedValue, pi, raiseNullException) { }

            /// <summary>
            /// This gives a Predicate&lt;TInput&gt;-compatible method for typed collections. It
            /// forwards to the object-based check.
            /// </summary>
            public bool Predicate(TInput target) {
                return base.Predicate(target);
            }
        }
    }
}
