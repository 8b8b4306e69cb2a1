/*
 * An abstract base for one memory slot that holds a file. It tracks the path, the derived file
 * name, and Analyzing and CanBeModified flags for UI binding. An optional validator, given the
 * candidate path and the slot, decides on a background task whether a new path is accepted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Caliburn.Micro;
using Newtonsoft.Json;

namespace DalroVio.ArmoniaProMan.Common.Model
{
    [Serializable]
    public abstract class LotoSlotBase : PropertyChangedBase
    {
        public const string FIRMWARE_SUFFIX = ".fw";
        public const string PAM_SUFFIX = ".pam";

        private string m_fileName;
        private string m_filePath;
        private string m_firmwareFilePath;
        private bool m_analyzing;
        private bool m_canBeModified;

        public int MemoryPosition { get; set; }

        public string Description { get; set; }

        [XmlIgnore]
        public string FilePath
        {
            get
            {
                return m_filePath;
            }
            set
            {
                // A value equal to the current path is ignored, even while an earlier validation
                // is still pending.
                if (string.Equals(m_filePath, value))
                    return;

                // With a validator, the check runs on a background task and Analyzing is reset
                // once it finishes. The path is applied later, from
                // that thread, and only when the validator accepts it.
                Analyzing = true;

                if (Validator == null)
                {
                    onFilePathIsValidated(value);
                    Analyzing = false;
                }
                else
                {
                    // ContinueWith runs whether the validator accepts, rejects or throws, so
                    // Analyzing is cleared in every case. A rejected path leaves the old path in
                    // place, and the change notification is raised from the background thread.
                    Task.Factory.StartNew(() =>
                    {
                        if (!Validator.Invoke(value, this))
                            return;

                        onFilePathIsValidated(value);
                    }).ContinueWith(t => Analyzing = false);
                }
            }
        }

        /// <summary>
        /// FileName is derived from the accepted path, so a path ending in "\a.pspk" gives
        /// "a.pspk".
        /// </summary>
        private void onFilePathIsValidated(string path)
        {          
            m_filePath = path;
            FileName = Path.GetFileName(m_filePath);
            NotifyOfPropertyChange(() => FilePath);
        }

        [XmlIgnore]
        public bool Analyzing
        {
            get => m_analyzing;
            set
            {
                if (m_analyzing == value)
                    return;

                m_analyzing = value;
                NotifyOfPropertyChange(() => Analyzing);
            }
        }

        [XmlIgnore]
        public bool CanBeModified
        {
            get => m_canBeModified;
            set
            {
                if (m_canBeModified == value)
                    return;

                m_canBeModified = value;
                NotifyOfPropertyChange(() => CanBeModified);
            }
        }

        [XmlIgnore]
        public string TempFilePath { get; set; }

        /// <summary>
        /// A public field kept out of XML, so a deserialized slot has no validator and applies
        /// paths at once.
        /// </summary>
        [XmlIgnore]
        public Func<string, LotoSlotBase, bool> Validator;

        public abstract IEnumerable<string> SupportedExtensions { get; }

        /// <summary>
        /// Slots built this way have no validator.
        /// </summary>
        protected LotoSlotBase(int memoryPosition)
            : this(memoryPosition, null)
        {
        }

        protected LotoSlotBase(int memoryPosition, Func<string, LotoSlotBase, bool> validator)
        {
            MemoryPosition = memoryPosition;
            Validator = validator;
            // New slots start as modifiable.
            CanBeModified = true;
        }

        public string FileName 
        { 
            get => m_fileName;
            set
            {
                if (m_fileName == value)
                    return;

                m_fileName = value;
                NotifyOfPropertyChange(() => FileName);
            } 
        }

        public string Secure { get; set; }

        public string FirmwareSecure { get; set; }

        public string PamSecure { get; set; }

        /// <summary>
        /// Writes the fields directly, bypassing the validator and the Analyzing flag, then
        /// notifies both properties. TempFilePath and the Secure values are left unchanged.
        /// </summary>
        public void Reset()
        {
            m_filePath = null;
            m_fileName = null;
            NotifyOfPropertyChange(() => FilePath);
            NotifyOfPropertyChange(() => FileName);
        }
    }
}
