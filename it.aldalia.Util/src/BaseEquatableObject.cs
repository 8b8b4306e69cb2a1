using System;
using System.Reflection;

namespace it.aldalia.Util {
    /// <summary>
    /// Base for the classes emitted by ClassGenerator.EmitClass: two instances are equal when they
    /// are of the same type and all their public properties hold equal values.
    /// </summary>
    [Serializable]
    public class BaseEquatableObject {
        public override bool Equals(object obj) {
            if(obj == null || obj.GetType() != GetType()) return false;
            foreach(PropertyInfo pi in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)) {
                if(pi.GetIndexParameters().Length == 0 && !object.Equals(pi.GetValue(this, null), pi.GetValue(obj, null))) return false;
            }
            return true;
        }

        public override int GetHashCode() {
            HashCode hash = new HashCode();
            foreach(PropertyInfo pi in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)) {
                if(pi.GetIndexParameters().Length == 0) hash.Add(pi.GetValue(this, null));
            }
            return hash.ToHashCode();
        }
    }
}
