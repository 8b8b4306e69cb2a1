/*
 * Pairs an extension object with the XSLT namespace URI through which stylesheets call its
 * methods; TypeXslTransform registers each pair with AddExtensionObject on every transform.
 */
namespace it.aldalia.Util.Xml.Xsl
{
    public class TypeXslTransformExtension
    {
        private string _namespaceUri = null;
        private object _extension = null;

        /// <summary>
        /// Nothing is checked here; a namespace already registered, including the standard one,
        /// fails only when a transform builds its arguments.
        /// </summary>
        public TypeXslTransformExtension(string namespaceUri, object extension)
        {
            this._namespaceUri = namespaceUri;
            this._extension = extension;
        }

        /// <summary>
        /// NamespaceUri of the param
        /// </summary>
        public string NamespaceUri
        {
            get { return _namespaceUri; }
            set { _namespaceUri = value; }
        }

        /// <summary>
        /// The actual value of the extension
        /// </summary>
        public object Extension
        {
            get { return _extension; }
            set { _extension = value; }
        }
    }
}
