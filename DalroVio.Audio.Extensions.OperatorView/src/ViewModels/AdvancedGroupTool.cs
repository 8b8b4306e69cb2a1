/*
 * AdvancedGroupTool bundles a mute, fader, magnifier, gain and two delay tools, plus a note label,
 * around one advanced group. AssignGroup passes the group to every assignable child and subscribes
 * to the group's PropertyChanged, so later renames reach GroupToolName and the note text;
 * Unregister removes that subscription. GetElementDto lays the child DTOs out in proportion to the
 * element's size and includes only those whose Show flag is set. GetStatus and SetStatus persist
 * the group id and the flags, and SetValueFromWeb maps a web value of 0 or 1 onto the group's mute
 * state.
 */
using DalroVio.Audio.Windows;
using Newtonsoft.Json;
using DalroVio.Audio.Extensions.OperatorView.Web.Dto;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Entities;
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Caliburn.Micro;
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels;

/// <summary>
/// NonShared means each MEF import receives its own instance, so each placed tool keeps its own
/// children and group.
/// </summary>
[Export]
[PartCreationPolicy(CreationPolicy.NonShared)]
public class AdvancedGroupTool : GenericTool, IAmAssegnable, IAmToolProperty, IAmAdvancedGroup
{

    #region Fields

    private IAdvancedGroup m_assignedGroup;
    private string m_groupToolName;
    private bool m_ShowDelay;
    private bool m_ShowFader;
    private bool m_showGain;
    private bool m_showMagnifier;
    private bool m_showMute;

    #endregion

    #region Properties

    /// <summary>
    /// The Show flags only decide whether the matching child DTO is added in GetElementDto. The
    /// setters ignore equal values, so no change notification is raised for them.
    /// </summary>
    public bool ShowMute
    {
        get
        {
            return m_showMute;
        }
        set
        {
            if (value == m_showMute) return;
            m_showMute = value;
            NotifyOfPropertyChange(() => ShowMute);
        }
    }
    public bool ShowMagnifier
    {
        get
        {
            return m_showMagnifier;
        }
        set
        {
            if (value == m_showMagnifier) return;
            m_showMagnifier = value;
            NotifyOfPropertyChange(() => ShowMagnifier);
        }
    }
    public bool ShowGain
    {
        get
        {
            return m_showGain;
        }
        set
        {
            if (value == m_showGain) return;
            m_showGain = value;
            NotifyOfPropertyChange(() => ShowGain);
        }
    }
    public bool ShowDelay
    {
        get
        {
            return m_ShowDelay;
        }
        set
        {
            if (value == m_ShowDelay) return;
            m_ShowDelay = value;
            NotifyOfPropertyChange(() => ShowDelay);
        }
    }
    public bool ShowFader
    {
        get
        {
            return m_ShowFader;
        }
        set
        {
            if (value == m_ShowFader) return;
            m_ShowFader = value;
            NotifyOfPropertyChange(() => ShowFader);
        }
    }
    public IAdvancedGroup AssignedGroup
    {
        get { return m_assignedGroup; }
        // Only AssignGroup and Unregister change the group, and each does it through this setter
        // so a notification is raised.
        private set
        {
            if (m_assignedGroup == value) return;
            m_assignedGroup = value;
            NotifyOfPropertyChange(() => AssignedGroup);
        }
    }
    public NoteTool NoteTool { get; set; }
    public MuteTool Mute { get; set; }
    public FaderTool Fader { get; set; }
    public MagnifierTool Magnifier { get; set; }
    public GainTool Gain { get; set; }
    public DelayTool DelayMeter { get; set; }
    public DelayTool DelaySeconds { get; set; }
    public IList<IAmAssegnable> AssignableTools { get; set; }
    /// <summary>
    /// A new list is built on every read by casting each assignable tool to GenericTool. NoteTool
    /// is not part of it.
    /// </summary>
    public IList<GenericTool> Children => AssignableTools.Cast<GenericTool>().ToList();

    public string GroupToolName
    {
        get
        {
            return m_groupToolName;
        }
        set
        {
            if (value == m_groupToolName) return;
            m_groupToolName = value;
            NotifyOfPropertyChange(() => GroupToolName);
            // NoteTool must already exist, because this setter writes the note text on every real
            // change.
            NoteTool.Text = value;
        }
    }

    #endregion

    #region Constructor

    [ImportingConstructor]
    public AdvancedGroupTool(IAudioPluginHost host) : base()
    {
        Mute = new MuteTool(host);
        Fader = new FaderTool(host);
        Magnifier = new MagnifierTool(host);
        Gain = new GainTool(host);
        // The two delay tools differ only in their initial SelectedValue.
        DelayMeter = new DelayTool(host) { SelectedValue = "m" };
        DelaySeconds = new DelayTool(host) { SelectedValue = "ms" };
        NoteTool = new NoteTool()
        {
            IsTrasparent = true,
            IsHorizontalAlign = true,
            ForeColorValue = System.Windows.Media.Brushes.WhiteSmoke,
        };
        // This runs after NoteTool is created, so the initial name also becomes the note text.
        GroupToolName = "Advanced Group Tool";
        // NoteTool is left out of this list, so it never receives AssignGroup and is unregistered
        // separately.
        AssignableTools = new List<IAmAssegnable>() { Mute, Fader, Magnifier, Gain, DelayMeter, DelaySeconds };
        // Backing fields are set directly, so construction raises no change notifications for the
        // flags.
        m_showMute = true;
        m_showMagnifier = true;
        m_showGain = true;
        m_ShowDelay = true;
        m_ShowFader = true;
    }
    #endregion

    #region Private Methods

    private void AssignedGroupOnPropertyChanged(
        object sender,
        PropertyChangedEventArgs propertyChangedEventArgs)
    {
        // Only a change of the group's Name is mirrored. Every other property change of the group
        // is ignored.
        switch (propertyChangedEventArgs.PropertyName)
        {
            case nameof(AssignedGroup.Name):
                GroupToolName = AssignedGroup.Name;
                break;
        }
    }

    #endregion

    #region Public Methods

    public void AssignGroup(IAdvancedGroup advancedGroup)
    {
        // Reassigning the same group returns early, which avoids subscribing the handler twice.
        if (AssignedGroup == advancedGroup) return;

        // The old group is detached first, so it can no longer overwrite the name.
        if (AssignedGroup != null)
            AssignedGroup.PropertyChanged -= AssignedGroupOnPropertyChanged;

        AssignedGroup = advancedGroup;

        AssignableTools.ForEach(f => f.AssignGroup(AssignedGroup));

        // A non-null group is expected here, because its Name is read directly.
        GroupToolName = AssignedGroup.Name;
        AssignedGroup.PropertyChanged += AssignedGroupOnPropertyChanged;
    }

    #endregion

    #region Overrides of OwElement

    /// <summary>
    /// Adds the five Show flags and AssignedGroup to the property names the base already treats as
    /// system modifications.
    /// </summary>
    protected override bool HandleSystemModification(string propertyName)
    {
        return
            base.HandleSystemModification(propertyName) ||
            propertyName.Equals(nameof(ShowFader)) ||
            propertyName.Equals(nameof(ShowDelay)) ||
            propertyName.Equals(nameof(ShowGain)) ||
            propertyName.Equals(nameof(ShowMagnifier)) ||
            propertyName.Equals(nameof(ShowMute)) ||
            propertyName.Equals(nameof(AssignedGroup));
    }

    public override OwElementDto GetElementDto()
    {
        OwElementDto ele = base.GetElementDto();
        if (AssignedGroup != null)
        {
            // The state is 1 whenever a group is assigned and null otherwise. It does not depend
            // on the mute state.
            ele.StateValue = 1;
        }
        else
        {
            ele.StateValue = null;
        }

        // Example for an element 415 wide and 345 high: controlwidth 50, fadewidth 83, margin
        // 16.6, noteheight ≈59.48, widgetsHeight 50, sliderMargin ≈88.92. The right-hand column
        // therefore starts at X + 149.6.
        double controlwidth = (ele.Width / 8.3);
        double fadewidth = (ele.Width / 5);
        double margin = (ele.Width / 25);
        double noteheight = (ele.Height / 5.8);
        double widgetsHeight = (ele.Height / 6.9);
        double sliderMargin = (ele.Height / 3.88);

        // Fader
        OwElementDto fader = Fader.GetElementDto();

        fader.Height = ele.Height / 1.15;
        fader.Width = ele.Width;
        fader.X = ele.X + margin;
        fader.Y = ele.Y + margin;
        // Each child DTO is always built and positioned. Only adding it to Properties depends on
        // its flag.
        if (ShowFader)
            ele.Properties.Add("FaderTool", fader);

        // Mute
        OwElementDto mute = Mute.GetElementDto();

        mute.Height = ele.Height / 1.83;
        mute.Width = ele.Width / 1.83;
        mute.X = ele.X + controlwidth + fadewidth + margin;
        mute.Y = ele.Y + margin;
        // Replaces the element type the mute tool reports for itself.
        mute.ElementType = "MuteToolGroup";
        if (ShowMute)
            ele.Properties.Add("MuteTool", mute);

        // Magnifier
        OwElementDto magnifier = Magnifier.GetElementDto();

        magnifier.Height = ele.Height / 1.83;
        magnifier.Width = ele.Width / 1.83;
        magnifier.X = ele.X + controlwidth + fadewidth + margin;
        // The right-hand column stacks downward. With the example sizes, the magnifier sits at
        // Y+59.48, gain at +148.4, delay meter at +198.4, delay seconds at +248.4, and the note at
        // +298.4.
        magnifier.Y = ele.Y + noteheight;
        if (ShowMagnifier)
            ele.Properties.Add("MagnifierTool", magnifier);

        // Gain
        OwElementDto gain = Gain.GetElementDto();

        gain.Height = ele.Height / 1.83;
        gain.Width = ele.Width / 1.83;
        gain.X = ele.X + controlwidth + fadewidth + margin;
        gain.Y = ele.Y + noteheight + sliderMargin;
        if (ShowGain)
            ele.Properties.Add("GainTool", gain);

        // DelayMeter 
        OwElementDto delayMeter = DelayMeter.GetElementDto();

        delayMeter.Height = ele.Height / 1.83;
        delayMeter.Width = ele.Width / 1.83;
        delayMeter.X = ele.X + controlwidth + fadewidth + margin;
        delayMeter.Y = ele.Y + noteheight + widgetsHeight + sliderMargin;

        // DelaySeconds 
        OwElementDto delaySeconds = DelaySeconds.GetElementDto();

        delaySeconds.Height = ele.Height / 1.83;
        delaySeconds.Width = ele.Width / 1.83;
        delaySeconds.X = ele.X + controlwidth + fadewidth + margin;
        delaySeconds.Y = ele.Y + noteheight + widgetsHeight * 2 + sliderMargin;

        // A single flag controls both delay DTOs.
        if (ShowDelay)
        {
            ele.Properties.Add("DelayMeterTool", delayMeter);
            ele.Properties.Add("DelaySecondsTool", delaySeconds);        
        }

        // Note 
        OwElementDto note = NoteTool.GetElementDto();

        // The note height is fixed at 50, unlike the other children, whose height scales with the
        // element.
        note.Height = 50;
        note.Width = ele.Width;
        note.X = ele.X + margin;
        note.Y = ele.Y + noteheight + widgetsHeight * 3 + sliderMargin;

        // The font size scales with width and is truncated. For example, 415/20.8 ≈ 19.95 gives
        // 19.
        note.Properties["FontSize"] = (int)(ele.Width / 20.8);

        // The note is always included, whatever the flags are.
        ele.Properties.Add(nameof(NoteTool), note);

        return ele;
    }

    public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.Auto)
    {
        BaseStatus status = base.GetStatus(operation);

        if (AssignedGroup != null)
        {
            // Only the group's Id is stored. SetStatus resolves the group again from it.
            status.Registry[nameof(AssignedGroup)] = AssignedGroup.Id;
        }
        
        // All five flags are always written. SetStatus reads them without checking, so its
        // registry must contain every one of them.
        status.Registry[nameof(ShowMute)] = ShowMute;
        status.Registry[nameof(ShowGain)] = ShowGain;
        status.Registry[nameof(ShowMagnifier)] = ShowMagnifier;
        status.Registry[nameof(ShowDelay)] = ShowDelay;
        status.Registry[nameof(ShowFader)] = ShowFader;

        return status;
    }

    public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Auto)
    {
        base.SetStatus(status, operation);

        if (status.Registry.ContainsKey(nameof(AssignedGroup)))
        {
            // The stored value must be a boxed Guid for this cast to succeed.
            Guid groupGuid = (Guid)status.Registry[nameof(AssignedGroup)];

            try
            {
                // The host is resolved through IoC because the constructor does not keep it. If no
                // entity matches the id, the current assignment stays unchanged.
                IAudioPluginHost host = IoC.Get<IAudioPluginHost>();
                var findedGroup = host.AudioSystem.Entities.OfType<IAdvancedGroup>().FirstOrDefault(g => g.Id.Equals(groupGuid));            
                if (findedGroup != null)
                {
                    AssignGroup(findedGroup);
                }
            }
            catch (Exception)
            {
                throw;
            }       
        }

        // Assigning through the properties raises a notification for each flag that actually
        // changes.
        ShowMute = (bool)status.Registry[nameof(ShowMute)];
        ShowGain = (bool)status.Registry[nameof(ShowGain)];
        ShowMagnifier = (bool)status.Registry[nameof(ShowMagnifier)];
        ShowDelay = (bool)status.Registry[nameof(ShowDelay)];
        ShowFader = (bool)status.Registry[nameof(ShowFader)];
        
    }

    /// <summary>
    /// Returns false when no group is assigned, when the value is null, or when it converts to
    /// anything other than 0 or 1. Convert.ToInt16 throws on a non-numeric string or a value out of
    /// range. For example, "1" becomes 1, which sets the group's mute state to true.
    /// </summary>
    public override bool SetValueFromWeb(object value)
    {
        if (AssignedGroup == null)
            return false;

        if (value == null)
        {

            return false;
        }

        short myElementState = Convert.ToInt16(value);
        if (myElementState != 0 &&
            myElementState != 1)
        {
            return false;
        }

        bool val = (myElementState == 1)
            ? true
            : false;

        // Mute Logic
        AssignedGroup.Mute.EditableState = val;        

        return true;
    }

    /// <summary>
    /// Each child is unregistered first, then the note, and then the group handler is detached.
    /// Without a group, the method stops after the children and note.
    /// </summary>
    public override void Unregister()
    {
        base.Unregister();

        foreach (GenericTool child in AssignableTools.OfType<GenericTool>())
        {
            child.Unregister();
        }

        NoteTool?.Unregister();

        if (AssignedGroup == null) return;

        AssignedGroup.PropertyChanged -= AssignedGroupOnPropertyChanged;
        // Clearing the group through the setter notifies listeners that no group is assigned.
        AssignedGroup = null;
    }

    #endregion
}
