using System;

namespace it.aldalia.Util {
    /// <summary>
    /// Name and type of one property that ClassGenerator emits; a dotted name is a property path
    /// on the wrapped object of a proxy.
    /// </summary>
    public class ClassGeneratorPropertyDescriptor {
        private string name;
        private Type type;

        public ClassGeneratorPropertyDescriptor(string name, Type type) {
            this.name = name;
            this.type = type;
        }

        public string Name {
            get { return name; }
        }

        public Type Type {
            get { return type; }
        }
    }
}
