/*
 * Supplies a single shared IArrayGroup object whose one working member is the Name getter, which
 * returns the localized other-speakers text on every read. Every other property accessor and
 * method throws NotImplementedException, and its events are declared but never raised. Code may
 * hold Instance wherever an array group is expected, but it must read only Name, or check for
 * Instance before any other access.
 */
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Groups;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Grouping;
using DalroVio.Events.Interfaces;
using DalroVio.Globalization;
using DalroVio.Globalization.Extensions;
using System;
using System.Collections.Generic;
using DalroVio.Extensions;
using DalroVio.Entities.Components.Generic;
using Audio=DalroVio.Audio;
using DalroVio.Audio.Common.Localization;
using DalroVio.MVVM;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Graphics.Enums;
using DalroVio.Audio.Entities.Interfaces;

namespace DalroVio.Audio.Models.Groups.UI.ViewModels
{
    internal class NullArrayGroup : IArrayGroup
    {
        #region Events

        /// <summary>
        /// Declared only to satisfy the interface. The shown code never raises it, so subscribing
        /// is harmless but nothing will ever arrive.
        /// </summary>
        public event EventHandler<EventArgs> ContainerPathChanged;

        #endregion //Events

        #region Properties

        /// <summary>
        /// Built once by the static initializer. Id, UniqueId and ViewModelGroupId all throw, so
        /// code must recognise this object by reference or by type, never by identifier.
        /// </summary>
        public static readonly NullArrayGroup Instance = new NullArrayGroup();

        /// <summary>
        /// Both the getter and the setter throw, so a polarity check that runs over all groups has
        /// to skip this one before reading the flag.
        /// </summary>
        public bool CanManagePolarity { set => throw new NotImplementedException(); get => throw new NotImplementedException(); }

        /// <summary>
        /// Returns the localized "other speakers" text on each read. Setting a name throws, so
        /// renaming must skip this instance.
        /// </summary>
        public string Name { set => throw new NotImplementedException(); get => ((AudioCommonTextKeys.OtherSpeakers).GetString()); }

        /// <summary>
        /// These expression-bodied members throw as soon as the property is read, not later when
        /// the sequence is enumerated, so even passing the sequence along without iterating it
        /// fails.
        /// </summary>
        public IEnumerable<IProvidePolarity> PolarityProviders => throw new NotImplementedException();

        public IEnumerable<IComponentContainer> Children => throw new NotImplementedException();

        public IEnumerable<IComponent> Components => throw new NotImplementedException();

        public string ContainerName => throw new NotImplementedException();

        public string Description => throw new NotImplementedException();

        public bool IsChildrenStatusHost => throw new NotImplementedException();

        public IComponentContainer Parent => throw new NotImplementedException();

        /// <summary>
        /// Reading Id throws, so this object cannot be added to collections or lookups keyed by Id.
        /// </summary>
        public Guid Id => throw new NotImplementedException();

        public IEntityModel Model => throw new NotImplementedException();

        public AlarmSeverity GlobalAlarm => throw new NotImplementedException();

        public string GlobalAlarmDescription => throw new NotImplementedException();

        /// <summary>
        /// Index throws on both read and write, so sorting or renumbering groups by Index must
        /// leave this object out.
        /// </summary>
        public uint Index { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        public bool IsAnyMemberZoned => throw new NotImplementedException();

        public bool IsLinked => throw new NotImplementedException();

        public bool IsRelinking => throw new NotImplementedException();

        /// <summary>
        /// Members, the mute, delay, gain and polarity components and the equalizer all throw when
        /// read, so no editing control can bind to this group.
        /// </summary>
        public GroupableCollection Members => throw new NotImplementedException();

        public IEditableComponent<bool> Mute => throw new NotImplementedException();

        public IEditableComponent<double> ProvideDelay => throw new NotImplementedException();

        public Events.Enums.EventType EventType => throw new NotImplementedException();

        public IEditableComponent<double> ProvideGain => throw new NotImplementedException();

        public IEditableComponent<bool> Polarity => throw new NotImplementedException();

        public IGroupEqualizer Equalizer => throw new NotImplementedException();

        public string UniqueId => throw new NotImplementedException();

        /// <summary>
        /// Never raised here, like PropertyChanged; the name never changes after creation.
        /// </summary>
        public event EventHandler<GarsalinEvent> RaiseEvent;

        public Guid ViewModelGroupId => throw new NotImplementedException();

        public IEditableComponent<Orientation> Orientation => throw new NotImplementedException();

        #endregion //Properties

        #region Construction

        /// <summary>
        /// Private so that Instance is the only object of this type.
        /// </summary>
        private NullArrayGroup() { }

        #endregion //Construction

        #region Methods

        /// <summary>
        /// Both overloads throw instead of returning false, whatever files are passed, so callers
        /// cannot use them to check FIR support here.
        /// </summary>
        public bool CanLoadCustomFirs()
        {
            throw new NotImplementedException();
        }

        public bool CanLoadCustomFirs(Pair<string, Audio.Entities.Enums.CustomFirSourceFileType>[] files)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The exception comes before anything is written, so both ref arguments reach the caller
        /// unchanged if it is caught.
        /// </summary>
        public bool IntegrateCustomFirLimitations(ref List<SamplingRate> allowedSamplingRates, ref int maximumTapsNumber)
        {
            throw new NotImplementedException();
        }

        public void LoadCustomFirs(Pair<string, Audio.Entities.Enums.CustomFirSourceFileType>[] files)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// These are plain methods with no yield, so both overloads throw at the call itself rather
        /// than on first enumeration, and a null predicate makes no difference.
        /// </summary>
        public IEnumerable<T> FindComponents<T>() where T : IComponent
        {
            throw new NotImplementedException();
        }

        public IEnumerable<T> FindComponents<T>(Predicate<T> predicate) where T : IComponent
        {
            throw new NotImplementedException();
        }

        public IComponent GetComponentFromPath(string componentPath)
        {
            throw new NotImplementedException();
        }

        public string GetContainerPath()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Never raised. Wrappers that listen for Name changes will keep the text they read first.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public bool CanGroup(IGroupable groupable)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The method exits by exception, so errorsType is never assigned and a caller cannot read
        /// a reason from it.
        /// </summary>
        public bool CanGroup(IGroupable groupable, out CanGroupErrors errorsType)
        {
            throw new NotImplementedException();
        }

        public void OnLinkRestored()
        {
            throw new NotImplementedException();
        }

        public void Relink(IGroupable groupable)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Status reads and writes both throw, so any pass that saves or restores status must
        /// exclude this group.
        /// </summary>
        public BaseStatus GetStatus(StatusOperation operation = StatusOperation.Undefined)
        {
            throw new NotImplementedException();
        }

        public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Undefined)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// FireEvent throws before anything is raised, so RaiseEvent subscribers get nothing from
        /// it.
        /// </summary>
        public void FireEvent(bool active, string eventIdentifier, params object[] values)
        {
            throw new NotImplementedException();
        }

        public bool CanReset()
        {
            throw new NotImplementedException();
        }

        #endregion //Methods
    }
}
