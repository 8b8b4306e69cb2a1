/*
 * Edits a plugin's preset-folder settings: one default folder and two additional folders, each
 * with a flag for searching it recursively. The constructor calls ReadOption, which fills the six
 * properties from the configuration's Fields dictionary or from defaults. The user then changes
 * them through the properties or through the Choose methods, which open a folder dialog.
 * ApplyOption writes them back under the same keys. Setting a non-empty path switches its
 * recursive flag on, and every property raises a change notification only when its value actually
 * changes.
 */
namespace DalroVio.Audio.Extensions.SpeakersLibrary
    .ViewModels.Options
{
    using System.IO;

    using Armonia.UI.ViewModels.Options;

    using Caliburn.Micro;

    using Armonia.Common.Services;

    using DalroVio.Extensions;
    using DalroVio.MVVM;
    using DalroVio.Plugins;
    using DalroVio.Windows.Dialogs;

    /// <summary>
    /// GreyBoxOptionItem class
    /// </summary>
    public class GreyBoxOptionItem : ValueOptionItem<bool>
    {
        #region Constants and Fields

        /// <summary>
        /// Initialize Plugin Configuration
        /// </summary>
        private readonly PluginConfiguration m_configuration;

        /// <summary>
        /// The _default user preset path.
        /// </summary>
        private string _defaultUserPresetPath;

        /// <summary>
        /// The _additional path 1.
        /// </summary>
        private string _additionalPath1;

        /// <summary>
        /// The _additional path 2.
        /// </summary>
        private string _additionalPath2;

        /// <summary>
        /// The _recursive default path.
        /// </summary>
        private bool _recursiveDefaultPath;

        /// <summary>
        /// The _recursive additional path 1.
        /// </summary>
        private bool _recursiveAdditionalPath1;

        /// <summary>
        /// The _recursive additional path 2.
        /// </summary>
        private bool _recursiveAdditionalPath2;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GreyBoxOptionItem"/> class.
        /// </summary>
        /// <param name="config">
        /// The config.
        /// </param>
        public GreyBoxOptionItem(PluginConfiguration config)
        {
            // Keeps the configuration whose Fields dictionary ReadOption loads from and
            // ApplyOption stores into.
            m_configuration = config;

            // Loads the stored values at once, so a new instance already shows the saved settings
            // instead of empty fields.
            this.ReadOption();
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///  Gets or sets DefaultUserPresetPath
        /// </summary>
        public string DefaultUserPresetPath
        {
            get
            {
                return _defaultUserPresetPath;
            }

            set
            {
                // Equal values return early, so an unchanged path neither raises a notification
                // nor touches the recursive flag.
                if (value == _defaultUserPresetPath)
                {
                    return;
                }

                // A non-empty path turns recursion on, while an empty or null one leaves the
                // current flag as it is.
                if (!string.IsNullOrEmpty(value))
                {
                    this.RecursiveDefaultPath = true;
                }

                _defaultUserPresetPath = value;

                this.NotifyOfPropertyChange(() => this.DefaultUserPresetPath);
            }
        }

        /// <summary>
        ///  Gets or sets AdditionalPath1
        /// </summary>
        public string AdditionalPath1
        {
            get
            {
                return _additionalPath1;
            }

            set
            {
                if (value == _additionalPath1)
                {
                    return;
                }

                // Same rule as the default path: a non-empty folder enables its recursive flag.
                if (!string.IsNullOrEmpty(value))
                {
                    this.RecursiveAdditionalPath1 = true;
                }

                _additionalPath1 = value;

                this.NotifyOfPropertyChange(() => this.AdditionalPath1);
            }
        }

        /// <summary>
        ///  Gets or sets AdditionalPath2
        /// </summary>
        public string AdditionalPath2
        {
            get
            {
                return _additionalPath2;
            }

            set
            {
                if (value == _additionalPath2)
                {
                    return;
                }

                // Same rule again for the second additional folder.
                if (!string.IsNullOrEmpty(value))
                {
                    this.RecursiveAdditionalPath2 = true;
                }

                _additionalPath2 = value;

                this.NotifyOfPropertyChange(() => this.AdditionalPath2);
            }
        }

        /// <summary>
        ///  Gets or sets RecursiveDefaultPath
        /// </summary>
        public bool RecursiveDefaultPath
        {
            get
            {
                return _recursiveDefaultPath;
            }

            set
            {
                // Equal values return early, so assigning the same flag twice raises no
                // notification.
                if (value == _recursiveDefaultPath)
                {
                    return;
                }

                _recursiveDefaultPath = value;

                this.NotifyOfPropertyChange(() => this.RecursiveDefaultPath);
            }
        }

        /// <summary>
        ///  Gets or sets RecursiveAdditionalPath1
        /// </summary>
        public bool RecursiveAdditionalPath1
        {
            get
            {
                return _recursiveAdditionalPath1;
            }

            set
            {
                if (value == _recursiveAdditionalPath1)
                {
                    return;
                }

                _recursiveAdditionalPath1 = value;

                this.NotifyOfPropertyChange(() => this.RecursiveAdditionalPath1);
            }
        }

        /// <summary>
        ///  Gets or sets RecursiveAdditionalPath2
        /// </summary>
        public bool RecursiveAdditionalPath2
        {
            get
            {
                return _recursiveAdditionalPath2;
            }

            set
            {
                if (value == _recursiveAdditionalPath2)
                {
                    return;
                }

                _recursiveAdditionalPath2 = value;

                this.NotifyOfPropertyChange(() => this.RecursiveAdditionalPath2);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The read option.
        /// </summary>
        public override void ReadOption()
        {
            // Resolves the host through Caliburn.Micro's IoC container to get the common documents
            // folder.
            var host = IoC.Get<IHostApplication>();

            // The default comes first, e.g. a documents folder C:\Users\Public\Documents gives
            // C:\Users\Public\Documents\SpeakersLibrary. A stored entry replaces it only if it is
            // non-null and not an empty string.
            this.DefaultUserPresetPath = Path.Combine(host.CommonDocsDirectory, "SpeakersLibrary");
            if (m_configuration.Fields.ContainsKey("GreyBoxDefaultPresetPath") &&
                m_configuration.Fields["GreyBoxDefaultPresetPath"] != null &&
                m_configuration.Fields["GreyBoxDefaultPresetPath"].ToString() != string.Empty)
            {
                this.DefaultUserPresetPath = m_configuration.Fields["GreyBoxDefaultPresetPath"].ToString();
            }

            // Additional paths default to empty, and unlike the default path, a stored empty
            // string is accepted and kept.
            this.AdditionalPath1 = string.Empty;
            if (m_configuration.Fields.ContainsKey("GreyBoxAdditionalPresetPath1") &&
                m_configuration.Fields["GreyBoxAdditionalPresetPath1"] != null)
            {
                this.AdditionalPath1 = m_configuration.Fields["GreyBoxAdditionalPresetPath1"].ToString();
            }

            this.AdditionalPath2 = string.Empty;
            if (m_configuration.Fields.ContainsKey("GreyBoxAdditionalPresetPath2") &&
                m_configuration.Fields["GreyBoxAdditionalPresetPath2"] != null)
            {
                this.AdditionalPath2 = m_configuration.Fields["GreyBoxAdditionalPresetPath2"].ToString();
            }

            // Flags are read after the paths because assigning a non-empty path above already set
            // its flag to true. These lines reset it to the default (true here, false for the
            // others), and then the stored value, if any, wins. For example, AdditionalPath1 =
            // D:\Presets sets its flag to true, the reset makes it false, and a stored true
            // restores it.
            this.RecursiveDefaultPath = true;
            if (m_configuration.Fields.ContainsKey("RecursiveDefaultPath") &&
                m_configuration.Fields["RecursiveDefaultPath"] != null)
            {
                // The stored value must be a boxed bool, because any other type makes this cast
                // throw InvalidCastException.
                this.RecursiveDefaultPath = (bool)m_configuration.Fields["RecursiveDefaultPath"];
            }

            this.RecursiveAdditionalPath1 = false;
            if (m_configuration.Fields.ContainsKey("RecursiveAdditionalPath1") &&
                m_configuration.Fields["RecursiveAdditionalPath1"] != null)
            {
                this.RecursiveAdditionalPath1 = (bool)m_configuration.Fields["RecursiveAdditionalPath1"];
            }

            this.RecursiveAdditionalPath2 = false;
            if (m_configuration.Fields.ContainsKey("RecursiveAdditionalPath2") &&
                m_configuration.Fields["RecursiveAdditionalPath2"] != null)
            {
                this.RecursiveAdditionalPath2 = (bool)m_configuration.Fields["RecursiveAdditionalPath2"];
            }
        }

        /// <summary>
        /// The apply option.
        /// </summary>
        public override void ApplyOption()
        {
            // Lets the base option apply its own value before the path settings are written.
            base.ApplyOption();

            // Paths are stored exactly as held, empty strings included.
            m_configuration.Fields.TryAddOrUpdate("GreyBoxDefaultPresetPath", DefaultUserPresetPath);
            m_configuration.Fields.TryAddOrUpdate("GreyBoxAdditionalPresetPath1", AdditionalPath1);
            m_configuration.Fields.TryAddOrUpdate("GreyBoxAdditionalPresetPath2", AdditionalPath2);

            // A flag is stored as true only when it is set and its path is non-empty. For example,
            // RecursiveAdditionalPath1 true with AdditionalPath1 empty stores false, though the
            // property itself stays true until ReadOption runs again.
            m_configuration.Fields.TryAddOrUpdate(
                "RecursiveDefaultPath",
                this.RecursiveDefaultPath && !string.IsNullOrEmpty(DefaultUserPresetPath) && RecursiveDefaultPath);

            m_configuration.Fields.TryAddOrUpdate(
                "RecursiveAdditionalPath1",
                this.RecursiveAdditionalPath1 && !string.IsNullOrEmpty(AdditionalPath1) && RecursiveAdditionalPath1);

            m_configuration.Fields.TryAddOrUpdate(
                "RecursiveAdditionalPath2",
                this.RecursiveAdditionalPath2 && !string.IsNullOrEmpty(AdditionalPath2) && RecursiveAdditionalPath2);
        }

        /// <summary>
        /// The choose default path.
        /// </summary>
        public void ChooseDefaultPath()
        {
            // FloderBrowser returns null when the dialog is cancelled or closed without a result,
            // which leaves the current path untouched.
            var path = this.FloderBrowser(DefaultUserPresetPath);
            if (path == null)
            {
                return;
            }

            // Goes through the setter, so picking a folder also switches RecursiveDefaultPath on.
            this.DefaultUserPresetPath = path;
        }

        /// <summary>
        /// The choose add 1 addictional path.
        /// </summary>
        public void ChooseAddictionalPath1()
        {
            // Works like ChooseDefaultPath, for the first additional folder.
            var path = this.FloderBrowser(AdditionalPath1);
            if (path == null)
            {
                return;
            }

            this.AdditionalPath1 = path;
        }

        /// <summary>
        /// The choose add 2 addictional path.
        /// </summary>
        public void ChooseAddictionalPath2()
        {
            // Works like ChooseDefaultPath, for the second additional folder.
            var path = this.FloderBrowser(AdditionalPath2);
            if (path == null)
            {
                return;
            }

            this.AdditionalPath2 = path;
        }
        #endregion

        #region Methods

        /// <summary>
        /// The floder browser.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        private string FloderBrowser(string path)
        {
            var floder = new FolderBrowserDialog();

            // Seeds the dialog with the given path plus a trailing backslash, e.g. C:\Presets
            // becomes C:\Presets\. This only happens while the dialog's own SelectedPath lacks
            // one.
            if (!floder.SelectedPath.EndsWith("\\"))
            {
                floder.SelectedPath = path.Insert(path.Length, "\\");
            }

            // ShowDialog gives a nullable bool: null and false both mean no folder was picked, and
            // both yield null.
            var dialogResult = floder.ShowDialog();
            if (dialogResult == null)
            {
                return null;
            }

            if (!dialogResult.Value)
            {
                return null;
            }

            // Returns the folder as the dialog reports it, and the Choose methods assign it as the
            // new property value.
            return floder.SelectedPath;
        }

        #endregion
    }
}
