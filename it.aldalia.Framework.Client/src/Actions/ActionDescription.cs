/*
 * Holds a serializable description of an action: a code, display text, an image kept as Base64
 * text, a function Guid, a class name and a list of property values. Only the encoded text is
 * serialized. The Image property decodes it into a bitmap the first time it is read and caches the
 * result in a non-serialized field.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Collections.Generic;
using it.aldalia.Framework.Client.Functions;


namespace it.aldalia.Framework.Client.Actions
{
    /// <summary>
    /// Description of ActionDescription.
    /// </summary>
    [Serializable]
    public class ActionDescription
    {
        #region Private variables
        private string code;
        private string text;
        private string encodedImage;
        private Guid functionGuid;
        private string className;

        /// <summary>
        /// Left out of serialization, so after deserialization this is null and is rebuilt from
        /// encodedImage on the next read of Image.
        /// </summary>
        [NonSerialized]
        private Image image = null;
        
        private List<Functions.PropertyValue> properties;

        #endregion

        /// <summary>
        /// Starts with an empty property list, so callers can add to it at once; text and
        /// encodedImage stay null until set.
        /// </summary>
        public ActionDescription()
        {
            properties = new List<PropertyValue>();
            code = null;
            functionGuid = Guid.Empty;
            className = null;
        }

        #region Public properties
        public List<Functions.PropertyValue> Properties
        {
            get { return properties; }
            set { properties = value; }
        }       
        public string ClassName
        {
            get { return className; }
            set { className = value; }
        }
        public Guid FunctionGuid
        {
            get { return functionGuid; }
            set { functionGuid = value; }
        }
        public string Code
        {
            get { return code; }
            set { code = value; }
        }
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        public string EncodedImage
        {
            get { return encodedImage; }
            set { encodedImage = value; }
        }
        public Image Image
        {
            get
            {
                // Decodes only when nothing is cached and the encoded text is non-empty, so later
                // reads return the same bitmap. Setting Image leaves EncodedImage unchanged.
                if (image == null && encodedImage != null && !encodedImage.Equals(string.Empty))
                {
                    using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(encodedImage)))
                    {
                        using (Bitmap decoded = new Bitmap(stream))
                        {
                            // A Bitmap built from a stream needs that stream for its whole
                            // lifetime, so a copy is taken; the stream and the temporary bitmap
                            // can then be disposed.
                            image = new Bitmap(decoded);
                        }
                        stream.Close();
                    }
                }
                return image;
            }
            set { image = value; }
        }
        #endregion
    }
}
