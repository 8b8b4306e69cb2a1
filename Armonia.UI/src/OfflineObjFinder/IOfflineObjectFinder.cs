using P = DalroVio;
using PM = DalroVio.MVVM;
using PCL = DalroVio.Controls;
using PLN = DalroVio.ComponentModel;
using Caliburn.Micro;
using System.Windows;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;
using System;
using DalroVio.ComponentModel;
using DalroVio.Windows.Grouping;
using DalroVio.Entities.Interfaces;

namespace Armonia.UI.OfflineObjFinder
{
    /// <summary>
    /// Offline finder window. It adds offline entities to the workspace and shows information
    /// gauges for the current Mode.
    /// </summary>
    public interface IOfflineObjectFinder
    {
        /// <summary>
        /// Gets or sets the filtering mode of this finder
        /// </summary>
        OfflineObjFinderMode Mode { get; set; }

        /// <summary>
        /// When given, beforeAdd may handle the connection before it is placed. A true result means
        /// it was handled.
        /// </summary>
        void AddConnection(string sourceAnchorId, string targetAnchorId, P.Graphics.Point sourcePoint, P.Graphics.Point targetPoint, bool isSpeakerSide, Func<PCL.Interfaces.IConnectionPathEntity, bool> beforeAdd = null);

        void AddGroup(GroupModelType groupType, bool isGlobal = false);

        void AddImage(Func<IEntity, bool> beforeAdd = null);

        /// <summary>
        /// The id overloads ask for a specific entity id. Null leaves the choice to the
        /// implementation.
        /// </summary>
        void AddImage(Guid? id, Func<IEntity, bool> beforeAdd = null);

        void AddLevel();

        void AddNote(Func<IEntity, bool> beforeAdd = null);

        void AddNote(Guid? id, Func<IEntity, bool> beforeAdd = null);

        void AddPriorityInputGpi();

        void AddRack();

        void AddSceneSelector();

        void AddSource();

        void AddSourceSelector();

        void AddStandbyGpi();

        void AddTouchPanel();

        void AddViewHostStandalone(Func<IEntity, bool> beforeAdd = null);

        void AddZone(bool isGlobal = false);

        /// <summary>
        /// Inserts an information gauge in the current level of the view
        /// </summary>
        /// <param name="gauge">The gauge to insert</param>
        void InsertInfoGauge(OfflineObjFinderInfoGauge gauge);

        /// <summary>
        /// Removes the gauge inserted with this Id.
        /// </summary>
        void RemoveInfoGauge(string id);
    }

    /// <summary>
    /// Defines the offline obj finder page mode type
    /// </summary>
    public enum OfflineObjFinderMode
    {
        /// <summary>
        /// Used to rapresent the amplifiers finder tab
        /// </summary>
        Amplifiers,

        /// <summary>
        /// Used to rappresent the line side speakers finder tab
        /// </summary>
        Speakers,

        /// <summary>
        /// Used to rappresent the active speakers finder tab
        /// </summary>
        ActiveSpeakers,

        /// <summary>
        /// Speakers tab whose details offer the parallel mode, Hi-Z taps and array group (value not given by the sources)
        /// </summary>
        Trapezoidal,

        /// <summary>
        /// Speakers tab whose details offer the array group (value not given by the sources)
        /// </summary>
        Directional,

        /// <summary>
        /// Online finder on the speakers side: lists the amplifiers found on the network (value not given by the sources)
        /// </summary>
        SpeakersOnSide,

        /// <summary>
        /// Online finder on the amplifiers side: lists the powered speakers found on the network (value not given by the sources)
        /// </summary>
        AmplifierOnSide,
    }
}
