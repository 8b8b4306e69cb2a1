using System;

namespace DalroVio.Audio.Controls.ViewModels
{
    /// <summary>
    /// Which zones and sub-zones the patching picker lets the user select: a single one or several of each kind,
    /// and whether zones and sub-zones may be selected together.
    /// </summary>
    [Flags]
    public enum ZnSzPatchingSelectionMode
    {
        SingleZone = 1,
        MultipleZone = 2,
        SingleSubZone = 4,
        MultipleSubZone = 8,
        AllowMixing = 16,
        ZonesAndSubZones = 32,

        // The combinations DalroVio.Audio.Extensions.InstallationViews's property editors name.
        MultipleSelectionMode = SingleZone | MultipleZone | SingleSubZone | MultipleSubZone | AllowMixing,
        Single = SingleSubZone,
        SelectOnlyLeafs = SingleZone,

        // The modes Armonia.Workspace's touch panel and priority source panels name (values not given by the sources): zones
        // only, several at once, each with a bit of its own.
        ZonesOnlyMultiSelection_Default3ZonesSelected = SingleZone | MultipleZone | 64,
        ZonesOnlyMultiSelection_NoZonesSelectedAtStart = SingleZone | MultipleZone | 128,
        ZonesAndGpi = SingleZone | MultipleZone | 256

    }
}
