/*
 * Holds a name, a namespace URI and a value object as one mutable record; the constructor sets all
 * three, and each property can replace its part later.
 */
using System;

namespace it.aldalia.Util.Xml.Xsl {
    public class TypeXslTransformParam {
        private String _name;
        private String _namespaceUri;
        private Object _parameter;


        public TypeXslTransformParam(String name, String namespaceUri, Object parameter) {
            _name = name;
            _namespaceUri = namespaceUri;
            _parameter = parameter;
        }

        public String Name {
            get { return _name; }
            set { _name = value; }
        }

        public String NamespaceUri {
            get { return _namespaceUri; }
            set { _namespaceUri = value; }
        }


        /// <summary>
        /// Typed as Object, so any value, including null, is stored and returned as given, with no
        /// conversion or check.
        /// </summary>
        public Object Parameter {
            get { return _parameter; }
            set { _parameter = value; }
        }


    }
}
