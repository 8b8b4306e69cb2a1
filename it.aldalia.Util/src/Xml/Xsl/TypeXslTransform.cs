/*
 * Runs an XSLT stylesheet over objects instead of an XML file. The data sources are serialized
 * with XmlSerializer into a DataSources document in memory and loaded as an XmlDocument. The
 * stylesheet is compiled lazily from XslDocument, or from XslFilename when no document is set, and
 * then cached. Parameters, the built-in extension object and user extensions are gathered into a
 * new argument list on every transform, so changes to those lists apply to the next call. The
 * output overloads go from file, to stream, to TextWriter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Collections;
using System.Xml.XPath;

namespace it.aldalia.Util.Xml.Xsl
{
    /// <summary>
    /// Eseguo una trasformazione tramite XSLTransform con dati presi direttamente da code.
    /// </summary>
    public class TypeXslTransform
    {
        /// <summary>
        /// Namespace under which a TypeXslTransformExtensionMethods instance is registered on every
        /// transform.
        /// </summary>
        public static readonly string STD_EXTENSION_NAMESPACE = "http://www.example-vendor.example/xslt/std-functions";

        private string _xslFilename = null;


        public string XslFilename
        {
            get { return _xslFilename; }
            set { _xslFilename = value; }
        }

        private IXPathNavigable _xslDocument = null;

        public IXPathNavigable XslDocument
        {
            get { return _xslDocument; }
            set { _xslDocument = value; }
        }


        private List<TypeXslTransformParam> _parameters = new List<TypeXslTransformParam>();

        /// <summary>
        /// A collection of all params that will be passed to the xslt document
        /// </summary>
        public List<TypeXslTransformParam> Parameters
        {
            get { return _parameters; }
        }

        private List<TypeXslTransformExtension> _extensions = new List<TypeXslTransformExtension>();

        /// <summary>
        /// A collection of all parameter extensions
        /// </summary>
        public List<TypeXslTransformExtension> Extensions
        {
            get { return _extensions; }
        }

        private XslCompiledTransform _transform = null;

        protected XslCompiledTransform XslTransform
        {
            get
            {
                // Once compiled, the transform is reused, so later changes to XslFilename or
                // XslDocument have no effect on this instance.
                if (this._transform == null)
                {
                    if (_xslDocument == null)
                    {
                        if ((string.IsNullOrEmpty(_xslFilename) == true) || (File.Exists(_xslFilename) == false))
                        {
                            throw new InvalidOperationException("The given XSLT file name is null or the file does not exist");
                        }

                        XmlDocument doc = new XmlDocument();
                        doc.Load(_xslFilename);
                        // The loaded file is cached as the document, so a failed compile below
                        // does not reread the file on retry.
                        _xslDocument = doc;
                    }

                    try
                    {
                        _transform = new XslCompiledTransform();
                        // XsltSettings(true, true) enables the document() function and embedded
                        // script, and the resolver handles include, import and document() URIs.
                        _transform.Load(_xslDocument, new XsltSettings(true, true), new XmlUrlResolver());
                    }
                    catch
                    {
                        // Clearing the half-built transform makes the next access compile again
                        // instead of reusing a broken instance.
                        _transform = null;
                        throw;
                    }
                }

                return this._transform;
            }
        }

        private List<TypeXslTransformDataSource> _dataSources = new List<TypeXslTransformDataSource>();

        public List<TypeXslTransformDataSource> DataSources
        {
            get { return _dataSources; }
        }

        protected XsltArgumentList Arguments
        {
            get
            {
                XsltArgumentList arguments = new XsltArgumentList();

                foreach (TypeXslTransformParam item in _parameters)
                {
                    // AddParam throws if two parameters share a name and namespace.
                    arguments.AddParam(item.Name, item.NamespaceUri, item.Parameter);
                }

                //estensione standard migliorie moduli layout
                arguments.AddExtensionObject(STD_EXTENSION_NAMESPACE, new TypeXslTransformExtensionMethods());
                
                //estensioni
                foreach (TypeXslTransformExtension item in _extensions)
                {
                    arguments.AddExtensionObject(item.NamespaceUri, item.Extension);
                }

                
                return arguments;
            }
        }

        public void Transform(string results)
        {
            // FileMode.Create overwrites any existing file.
            using (FileStream fs = new FileStream(results, FileMode.Create))
            {
                Transform(fs);
            }
        }

        public void Transform(Stream results)
        {
            // Disposing the StreamWriter also closes the caller's stream.
            using (StreamWriter sw = new StreamWriter(results, Encoding.UTF8))
            {
                Transform(sw);
            }
        }

        public void Transform(TextWriter results)
        {
            // The input document is rebuilt from the current data sources on every call.
            XmlDocument doc = CreateDocFromDataSources();
            XslTransform.Transform(doc, Arguments, results);
        }

        public void Transform(XmlWriter results)
        {
            XmlDocument doc = CreateDocFromDataSources();
            XslTransform.Transform(doc, Arguments, results);
        }

        private XmlDocument CreateDocFromDataSources()
        {
            XmlDocument doc = new XmlDocument();
            using (MemoryStream ms = new MemoryStream())
            {
                WriteDataSourcesToStream(ms);
                // The stream must be rewound after writing so Load reads from the start; this
                // works because the writer left it open.
                ms.Position = 0;
                doc.Load(ms);

            }

            return doc;
        }

        private void WriteDataSourcesToStream(Stream stream)
        {
            XmlSerializer xs;
            XmlWriterSettings xws = new XmlWriterSettings();
            xws.Encoding = System.Text.Encoding.UTF8;
            // Keeps the memory stream open when the writer is closed, so the caller can still
            // rewind and read it.
            xws.CloseOutput = false;
            xws.Indent = false;
            xws.OmitXmlDeclaration = false;

            XmlWriter writer = XmlWriter.Create(stream, xws);
            try
            {
                // Produces <DataSources><DataSource>items of source
                // 1</DataSource><DataSource>items of source 2</DataSource></DataSources>.
                writer.WriteStartElement("DataSources");

                foreach (TypeXslTransformDataSource ds in _dataSources)
                {
                    // Null and empty sources produce no element, so positions shift: with sources
                    // A (2 items), empty, B, the document has two DataSource elements and B is the
                    // second.
                    if (ds.Items == null)
                    {
                        continue;
                    }

                    IEnumerator dsEnumerator = ds.Items.GetEnumerator();
                    if (dsEnumerator.MoveNext() == false)
                    {
                        continue;
                    }

                    // One serializer per source: SpecifiedType if set, otherwise the first item's
                    // runtime type, and every item in the source must serialize as that type.
                    xs = new XmlSerializer(ds.SpecifiedType ?? dsEnumerator.Current.GetType());
                    writer.WriteStartElement("DataSource");
                    foreach (object obj in ds.Items)
                    {
                        xs.Serialize(writer, obj);
                    }
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }
    }
}
