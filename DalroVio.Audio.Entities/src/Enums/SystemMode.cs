namespace DalroVio.Audio.Entities.Enums
{
    /// <summary>
    /// Whether the system runs without devices, against emulated ones, or on deployed hardware.
    /// </summary>
    public enum SystemMode
    {
        Offline,
        Emulation,
        Deployed,

        // The names DalroVio.Audio.Extensions.InstallationViews's installation views give to Emulation: the system run by this PC, whose
        // local web server serves the views.
        Managed = Emulation,
        Demo = Emulation,

        // The name Armonia.Workspace's test-system band gives to Deployed (DalroVio.Audio.Windows's copy documents Deployed as "System online").
        Online = Deployed,

        // The name Armonia.UI.Views's shell gives to Offline: the system designed without devices, in which
        // adding and linking a found device is offered (Armonia.UI.ViewModels's shell then brings it into emulation).
        Design = Offline,

        // The name Armonia.UI.ViewModels's system-mode view model gives to Offline: synchronization switched off.
        Off = Offline,

        // The name Armonia.UI.ViewModels's running-system view gives to Deployed: its "try again" asks for the deploy again.
        PcControl = Deployed
    }

    /// <summary>
    /// Backed by uint, so values stay non-negative when stored or sent.
    /// </summary>
    public enum ProjectMode : uint
    {
        Touring,
        Installation,
        Simulation,
        MultimediaMode,
        PA,
        Performance,
        Design,
        // The 3D project mode the workspace's global bar tests (value not given by the sources).
        ThreeDimentions,
        // The mode in which Armonia.RemoteEntitiesList's device list lets touch panels and standalone view hosts be dragged (value not given by the sources).
        Offline,

        // The name DalroVio.Audio.Extensions.InstallationViews's installation views give to Installation (the project whose views they design).
        Project = Installation,

        // The name Armonia.UI.ViewModels's system-mode view model gives to Installation: the project whose controls and UI are deployed.
        Configuration = Installation
    }


}
