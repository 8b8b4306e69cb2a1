/*
 * Base for group entities that keep summary state built from their members: the worst alarm level,
 * a joined alarm description, whether any member has zones, and whether any member also belongs to
 * another group. Each change to Members detaches handlers from removed members, attaches them to
 * added ones, then recomputes every summary value. After that, a member's alarm property change or
 * zone change recomputes only the value it affects. Index is saved and restored through the status
 * registry under the "Index" key. Relink removes and re-adds members with IsRelinking set, which
 * fires the collection events again.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Models.Groups.Blocks;
using DalroVio.Entities;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using static DalroVio.Entities.NotRemoteableEntity;
using DalroVio.Extensions;
using DalroVio.Interfaces;


namespace DalroVio.Audio.Models.Groups;

public abstract class BaseGroupEntity : BlockBased<BaseGroupWrapper>, IGroup
{
    private AlarmSeverity m_globalAlarm;
    private string m_globalAlarmDescription;
    private uint m_index;
    private bool m_isAnyMemberZoned;
    private bool m_isLinked;
    /// <summary>
    /// Null means no name of its own has been set, so the Name getter falls back to Model.Name.
    /// </summary>
    private string m_name;

    public override string Name
    {
        get => m_name ?? Model.Name;
        set
        {
            if (m_name == value)
            {
                return;
            }

            // A blank or whitespace value stores the model's current name as a fixed string rather
            // than resetting to null. The equality check above compares the raw value, so each
            // whitespace assignment stores the name again and raises PropertyChanged.
            m_name = string.IsNullOrWhiteSpace(value) ? Model.Name : value;
            OnPropertyChanged(nameof(Name));
        }
    }

    public AlarmSeverity GlobalAlarm
    {
        get => m_globalAlarm;
        private set => SetPropertyValueWithPropertyEvents(value, ref m_globalAlarm);
    }

    public string GlobalAlarmDescription
    {
        get => m_globalAlarmDescription;
        private set => SetPropertyValueWithPropertyEvents(value, ref m_globalAlarmDescription);
    }

    public uint Index
    {
        get => m_index;
        set
        {
            if (m_index == value)
            {
                return;
            }

            m_index = value;
            OnPropertyChanged(nameof(Index));
        }
    }

    public bool IsAnyMemberZoned
    {
        get => m_isAnyMemberZoned;
        private set
        {
            if (m_isAnyMemberZoned == value)
            {
                return;
            }

            m_isAnyMemberZoned = value;
            OnPropertyChanged(nameof(IsAnyMemberZoned));
        }
    }

    public bool IsLinked
    {
        get => m_isLinked;
        private set
        {
            if (m_isLinked == value)
            {
                return;
            }

            m_isLinked = value;
            OnPropertyChanged(nameof(IsLinked));
        }
    }

    /// <summary>
    /// True only while a Relink overload runs, so code reacting to the remove and re-add of a
    /// member can tell that apart from a real membership change.
    /// </summary>
    public bool IsRelinking { get; private set; }

    public GroupableCollection Members { get; }

    protected BaseGroupEntity(IEntityModel model, Guid? id) : base(model, id)
    {
        Members = new GroupableCollection(this);
        // Subscribing here, in the constructor, means every change to Members is tracked from the
        // start.
        Members.CollectionChanged += Members_CollectionChanged;
    }

    /// <summary>
    /// Handlers are only detached or attached for items listed in OldItems or NewItems. A Reset
    /// event carries neither list, so it only triggers the recomputation below.
    /// </summary>
    protected virtual void Members_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.OldItems != null)
        {
            foreach (object oldItem in e.OldItems)
            {
                if (oldItem is IZoneable zoneable)
                {
                    zoneable.Zones.CollectionChanged -= Zones_CollectionChanged;
                }

                if (oldItem is IProvideAlarm provideAlarm)
                {
                    provideAlarm.PropertyChanged -= provideAlarm_PropertyChanged;
                }
            }
        }

        if (e.NewItems != null)
        {
            foreach (object newItem in e.NewItems)
            {
                if (newItem is IZoneable zoneable)
                {
                    zoneable.Zones.CollectionChanged += Zones_CollectionChanged;
                }

                if (newItem is IProvideAlarm provideAlarm)
                {
                    provideAlarm.PropertyChanged += provideAlarm_PropertyChanged;
                }
            }
        }

        // All summary values are rebuilt after any change, because a removal can lower the worst
        // alarm or clear the zoned flag just as an addition can raise them.
        updateAlarmLevel();
        updateAlarmDescription();
        updateIsAnyMemberZoned();
        // Linked means at least one member belongs to some group other than this one.
        IsLinked = Members.Any(m => m.Groups.Any(g => !ReferenceEquals(g, this)));
    }

    private void provideAlarm_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Property names other than AlarmLevel and AlarmDescription are ignored.
        if (e.PropertyName == nameof(IProvideAlarm.AlarmLevel))
        {
            updateAlarmLevel();
        }
        else if (e.PropertyName == nameof(IProvideAlarm.AlarmDescription))
        {
            updateAlarmDescription();
        }
    }

    private void Zones_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Any member's zone change rescans all members, not just the sender.
        updateIsAnyMemberZoned();
    }

    private void updateAlarmDescription()
    {
        // Blank descriptions are dropped before joining. For example, "Overheat", "" and "Clip"
        // give "Overheat | Clip", and no alarm-providing members give an empty string.
        GlobalAlarmDescription = string.Join(" | ", Members
            .OfType<IProvideAlarm>()
            .Select(x => x.AlarmDescription)
            .Where(x => !string.IsNullOrWhiteSpace(x)));
    }

    private void updateAlarmLevel()
    {
        // Members that do not implement IProvideAlarm take no part in the combined level.
        GlobalAlarm = Members
            .OfType<IProvideAlarm>()
            .Select(x => x.AlarmLevel)
            .Worst();
    }

    private void updateIsAnyMemberZoned()
    {
        // True when at least one IZoneable member has a non-empty Zones collection; members that
        // are not IZoneable never count.
        IsAnyMemberZoned = Members.OfType<IZoneable>().Any(x => x.Zones.Count > 0);
    }

    protected override void DisposeComponents()
    {
        // Detaches the same two handlers that Members_CollectionChanged attaches, so members that
        // outlive this group no longer call into it or keep it referenced.
        foreach (IGroupable member in Members)
        {
            if (member is IZoneable zoneable)
            {
                zoneable.Zones.CollectionChanged -= Zones_CollectionChanged;
            }

            if (member is IProvideAlarm provideAlarm)
            {
                provideAlarm.PropertyChanged -= provideAlarm_PropertyChanged;
            }
        }

        base.DisposeComponents();
    }

    protected override string GetContainerName()
    {
        return "Group";
    }

    protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.All)
    {
        base.InnerSetStatus(status, operation);

        // Index is applied only when the registry yields a uint under "Index"; otherwise the
        // current Index is kept.
        if (status.Registry.TryGetValue("Index", out uint index))
        {
            Index = index;
        }
    }

    public void Relink()
    {
        IsRelinking = true;
        // Iterating a copy lets the loop remove and re-add members without enumerating the
        // collection it is changing.
        foreach (IGroupable groupable in Members.ToList())
        {
            Members.Remove(groupable);
            // Each member goes through a remove and then an add, so the collection handler runs
            // again for it and the summary values are rebuilt.
            Members.TryAdd(groupable);
        }

        IsRelinking = false;
    }

    public bool CanGroup(IGroupable groupable)
    {
        return CanGroup(groupable, out CanGroupErrors _);
    }

    /// <summary>
    /// The base accepts any groupable, including null, and reports no error; derived groups
    /// override this to restrict membership.
    /// </summary>
    public virtual bool CanGroup(IGroupable groupable, out CanGroupErrors errorType)
    {
        errorType = CanGroupErrors.None;
        return true;
    }

    public virtual void OnLinkRestored()
    {
    }

    public void Relink(IGroupable groupable)
    {
        if (groupable is null)
        {
            // A null argument leaves IsRelinking untouched.
            return;
        }

        IsRelinking = true;
        Members.Remove(groupable);
        Members.TryAdd(groupable);
        IsRelinking = false;
    }

    public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.All)
    {
        BaseStatus status = base.GetStatus(operation);
        // Uses the same key that InnerSetStatus reads back.
        status.Registry["Index"] = Index;

        return status;
    }
}
