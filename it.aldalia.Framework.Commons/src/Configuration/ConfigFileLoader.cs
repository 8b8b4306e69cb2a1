/*
 * Loads configuration entries of type TEntity from XML files under a root directory into a
 * dictionary keyed by each entry's StringId. Load() finds the files, clears Data and feeds each
 * file to Load(Stream), which deserializes an array of entries and adds them one by one. The root
 * directory and the serializer are resolved lazily on first use. Both can be replaced by setting
 * the properties or by overriding InitializeSerializer and GetFileNames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Configuration;
using System.ComponentModel;
using System.Xml;
using it.aldalia.Util;

namespace it.aldalia.Framework.Commons.Configuration
{
    public class ConfigFileLoader<TEntity> : Component, IConfigFileLoader
        where TEntity : IConfigurationEntry, new()
    {
        private String _rootDirectory = null;
        private String _configFilePrefix;
        private String _configFileExtension;
        private XmlSerializer _xmlSerializer = null;
        private Dictionary<String, TEntity> _data = new Dictionary<String, TEntity>();
        private IContainer components = null;

        public ConfigFileLoader()
        {
            InitializeComponent();
        }

        public ConfigFileLoader(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        [Obsolete("Use ConfigFileExtension instead")]
        public String ConfigFilePrefix
        {
            get { return _configFilePrefix; }
            set { _configFilePrefix = value; }
        }

        public String ConfigFileExtension
        {
            get { return _configFileExtension; }
            set { _configFileExtension = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public String RootDirectory
        {
            get
            {
                // In the designer no data directory is touched; at run time an unset root falls
                // back to AppDeploymentInfo.Instance.DataDirectory and is cached in the field.
                if (DesignMode)
                    return String.Empty;

                if (String.IsNullOrEmpty(_rootDirectory))
                {
                    _rootDirectory = AppDeploymentInfo.Instance.DataDirectory;
                }
                return _rootDirectory;
            }
            set { _rootDirectory = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public XmlSerializer XmlSerializer
        {
            get
            {
                if (this._xmlSerializer == null)
                    this._xmlSerializer = InitializeSerializer();
                return _xmlSerializer;
            }
            set { this._xmlSerializer = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<String, TEntity> Data
        {
            get { return this._data; }
        }

        /// <summary>
        ///  Inizializzazione dell'Xml Serializer.
        ///  Da ridefinire nelle classi derivate
        /// </summary>
        /// <returns>Xml Serializer</returns>
        protected virtual XmlSerializer InitializeSerializer()
        {
            // Load(Stream) casts whatever this serializer returns to TEntity[], so an override
            // must still deserialize to an array of TEntity.
            return new XmlSerializer(typeof(TEntity[]));
        }

        protected virtual List<String> GetFileNames()
        {
		    List<String> fileList = new List<String>();
		    // Both searches recurse into subdirectories. With ConfigFilePrefix unset the second
		    // pattern becomes "*.xml", and a file matching both patterns is listed twice; its
		    // second load adds nothing, since repeated StringIds are ignored.
		    fileList.AddRange( new List<String>(Directory.GetFiles(RootDirectory, String.Format("*.{0}", ConfigFileExtension), SearchOption.AllDirectories)));
		    fileList.AddRange( new List<String>(Directory.GetFiles(RootDirectory, String.Format("{0}*.xml", ConfigFilePrefix), SearchOption.AllDirectories)));
            return fileList;
        }

        /// <summary>
        /// Carica tutti i file presenti nella cartella di utility sotto la cartella principale di installazione
        /// </summary>
        /// <remarks>
        /// File con il prefisso ed il suffisso identificano la configurazione
        /// </remarks>
        public void Load()
        {
            List<String> fileList = GetFileNames();
            // The no-files check runs before Data is cleared, so a reload that finds nothing keeps
            // the previously loaded entries.
            if (fileList.Count == 0)
                throw new ArgumentException(String.Format("{0}: File di configurazione non trovato", this.GetType().Name));
            Data.Clear();
            foreach(String file in fileList)
            using ( FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                Load(fs);
            }
        }

        public void Load(Stream src)
        {
            // Any failure while reading or deserializing the stream is caught and ignored, leaving
            // Data with whatever entries were added before it. This overload never clears Data, so
            // calling it directly merges into the existing entries.
            try
            {
                using (XmlReader xr = XmlReader.Create(src))
                {
                    TEntity[] entities = (TEntity[])XmlSerializer.Deserialize(xr);
                    foreach (TEntity entity in entities)
                    {
                        try
                        {
                            // Dictionary.Add throws on a repeated StringId; the catch skips that
                            // entry, so across all files the first entry with a given key wins.
                            Data.Add(entity.StringId, entity);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
