using Caliburn.Micro;
using P = DalroVio;
using PLR = DalroVio.Resources;
using PM = DalroVio.MVVM;
using PL = DalroVio.Logging;
using System.Security.Cryptography;
using DalroVio.Enums;
using System.Windows;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.MVVM.Windows.ExtensionMethods;
using DalroVio.Entities.Interfaces;
using DalroVio.Definitions;
using DalroVio.Entities;
using DalroVio.Audio.Entities;
using DalroVio.Cores.Audio;
using System.Collections.Concurrent;
using DalroVio.Diagnostics.Logging;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Colors;
using Armonia.UI.TemplateBox;
using Armonia.UI.ProjectDataMan;
using Armonia.UI.VersionsBox;
using DalroVio.ExtensionMethods;
using DalroVio.AutoUpdate.Interfaces;
using DalroVio.AutoUpdate.Management;
using DalroVio.Exceptions;
using DalroVio.Cloud.Contracts.Entities;
using DalroVio.Cloud.Common;
using DalroVio.AutoTest.MVVM.Interfaces;
using DalroVio.AutoTest.EntityModelPreview.Interfaces;
using DalroVio.Plugins;
using DalroVio.Plugins.Applications;
using DalroVio.MVVM.Plugins;
using DalroVio.MVVM.Attributes;
using Armonia.UI.Settings;
using DalroVio.MVVM.Interfaces;
using Armonia.UI.GarsalinAccount;
using Armonia.UI.EntityDisplayViews;
using Armonia.UI.PropertiesEditor;
using Armonia.UI.ProjectLinksManager;
using DalroVio.MVVM.ExtensionMethods;
using DalroVio.Controls;
using Armonia.Definitions;
using DalroVio.Audio.Common.ViewsHost;
using Armonia.Common;
using DalroVio.Collections;
using Armonia.UI.LinesTree;
using Armonia.Definitions.CheckLicense;
using DalroVio.Cloud.Common.Enums;
using Armonia.UI.DevicesFirmwares;
using DalroVio.Globalization.Resources;
using Armonia.AccessManager.Enums;
using DalroVio.Audio.Definitions.ComponentDefinitions.Values;
using Armonia.UI.SpeakerMateExtension;
using DalroVio.Cloud.Common.Cultures;
using DalroVio.Cloud.Entities;
using Armonia.UI.Models.FFMpegShowPreview.FFMpegAvaliablleShowPreview;
using DalroVio.AccessControl.ServerSide.GRPC;
using DalroVio.Graphics.Media.ExtensionMethods;
using System.Windows.Controls;
using System.Security.AccessControl;
using Armonia.UI.Settings.ModelsFilters;
using Armonia.UI.SystemStatus;
using Armonia.UI.Shell;
using Armonia.UI.Settings.OemStuff;
using Armonia.UI.CompareProjects;
using Armonia.Common.Enums;
using Armonia.UI.OfflineObjFinder;
using DalroVio.Interfaces;
using DalroVio.MonitorControl.Windows;
using Armonia.UI.ExternalFiles;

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
    }
}
