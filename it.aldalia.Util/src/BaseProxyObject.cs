/*
 * Wraps one object and gives subclasses protected accessors that read and write its properties by
 * name through PropertyNavigator. The wrapped object may be null and can be replaced at any time.
 */
namespace it.aldalia.Util {
    public class BaseProxyObject {
        private object wrappedObject = null;

        public BaseProxyObject(object wo) {
            wrappedObject = wo;
        }

        public BaseProxyObject() : this(null) { }

        protected object GetPropertyValue(string propertyName) {
            return PropertyNavigator.GetPropertyValue(wrappedObject, propertyName);
        }

        protected void SetPropertyValue(string propertyName, object value) {
            PropertyNavigator.SetPropertyValue(wrappedObject, value, propertyName);
        }

        public object WrappedObject {
            get { return wrappedObject; }
            set { wrappedObject = value; }
        }
    }
}
