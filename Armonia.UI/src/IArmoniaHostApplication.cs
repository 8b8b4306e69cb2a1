using Caliburn.Micro;
using P = DalroVio;
using PM = DalroVio.MVVM;
using System.Security.Cryptography;
using System.Windows;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Entities.Interfaces;
using DalroVio.Entities;
using DalroVio.Audio.Entities;
using System.Collections.Concurrent;
using DalroVio.Diagnostics.Logging;
using DalroVio.Audio.Common;
using Armonia.UI.TemplateBox;
using Armonia.UI.VersionsBox;
using DalroVio.AutoUpdate.Interfaces;
using DalroVio.Exceptions;
using DalroVio.Plugins;
using DalroVio.MVVM.Interfaces;
using DalroVio.Controls;
using DalroVio.Collections;
using System.Windows.Controls;
using System.Security.AccessControl;
using Armonia.UI.Shell;
using Armonia.UI.OfflineObjFinder;
using DalroVio.Interfaces;

namespace Armonia.UI
{
    /// <summary>
    /// Host settings for the application, on top of autosave and the SDK host contract.
    /// </summary>
    public interface IArmoniaHostApplication : IAutoSaveHost, PM.Interfaces.IHostApplication
    {
        /// <summary>
        /// Gets the path to the directory containing templates
        /// </summary>
        string TemplatesDirectory { get; }

        /// <summary>
        /// The OEM directories the host reads from. They may be several, hence an array.
        /// </summary>
        string[] AppOemDirectories { get; }
        /// <summary>
        /// Gets the path to ffmpeg multimedia binary path, empty if is not set.
        /// </summary>
        string FFMpegBinaryPath { get; set; }

        /// <summary>
        /// Selects whether SpeakerMate data refreshes only on request or on a timer given by
        /// SpeakerMateRefreshInterval.
        /// </summary>
        SpeakerMateRefreshMode SpeakerMateRefreshMode { get;set; }

        bool GarsalinArmoniaPlusServerEnabled { get; set; }

        /// <summary>
        /// The unit is not fixed by this contract, so match the implementation when setting it.
        /// </summary>
        int SpeakerMateRefreshInterval { get; set; }
    }

    /// <summary>
    /// How SpeakerMate data is refreshed. Manual is the default value.
    /// </summary>
    public enum SpeakerMateRefreshMode
    {
        Manual,
        Automatic,

        /// <summary>
        /// Refreshed on a timer, every SpeakerMateRefreshInterval (value not given by the sources)
        /// </summary>
        Static,
    }
}
