/*
 * A view model for a settings panel that edits the format, type, channel layout, channel count and
 * sharing of every selected source entity at once. While it is active it listens to the
 * workspace's selected items. On each change it rebuilds its own source list, shows the panel only
 * when every selected item is a source, and loads either the common value or a mismatch flag for
 * each setting. User choices then flow back through property setters and selection-changed
 * handlers into each source's EditableState. Format, layout, count and sharing changes can strip
 * channel patching. Three patching popups follow this object's activation, and one is picked by
 * source format when the patching dropdown opens.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Armonia.Workspace.Localization;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Design;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using Armonia.Workspace.ViewModels.RubberBand.Design.SourceSettingsPatchingPopups;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Entities;
using DalroVio.Entities.Attributes;
using DalroVio.Entities.Enums;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Globalization.Extensions;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.MVVM.Windows.Interfaces;
using ISourceEntity = DalroVio.Audio.Entities.SourceEntities.ISourceEntity;

namespace Armonia.Workspace.ViewModels.RubberBand.Design;

public class SourceSettings : Name
{
    #region Members

    /// <summary>
    /// True only while selectionChanged loads values from a new selection. The SeletedSourceFormat
    /// setter checks it so it does not clear the panel's channel type and quantity based on values
    /// left over from the previous selection.
    /// </summary>
    private bool m_updatingSelection;
    private bool m_showSource;
    private SourceFormat? m_seletedSourceFormat;
    private List<SourceFormat> m_sourceFormats;
    private SourceType? m_selectedSourceType;
    private List<SourceType> m_sourceTypes;
    private SourceChannelsTypeEnum? m_seletedSourceChannelsType;
    private List<SourceChannelsTypeEnum> m_sourceChannelsTypes;
    private int? m_seletedChQty;
    private List<int> m_sourceChQtys;
    private bool m_sourceFormatMismatch;
    private bool m_sourceTypeMismatch;
    private bool m_sourceChannelsTypeMismatch;
    private bool m_chQtyMismatch;
    /// <summary>
    /// Backing list for SelectedSources, cleared and refilled on every workspace selection change;
    /// all edits are applied to each source in it.
    /// </summary>
    private readonly BindableCollection<ISourceEntity> m_selectedSources;
    private bool m_chQtyEnabled;
    /// <summary>
    /// Holds one of the three prebuilt popups below; the other three fields are created once in the
    /// constructor and reused.
    /// </summary>
    private SourceSettingsPatchingPopupBase m_currentPatchingPopup;
    private readonly SourceSettingsPatchingPopupBase m_patchingPopupDante;
    private readonly SourceSettingsPatchingPopupBase m_patchingPopupAES67;
    private readonly SourceSettingsPatchingPopupBase m_patchingPopupNotDante;
    private ISourceEntity m_selectedSourcesFirst;

    #endregion Members

    #region Public Properties
    /// <summary>
    /// True only when at least one item is selected and every selected item is a source entity.
    /// </summary>
    public bool ShowSource
    {
        get => m_showSource;
        private set
        {
            if (value == m_showSource)
            {
                return;
            }
            m_showSource = value;
            NotifyOfPropertyChange(() => ShowSource);
        }
    }
    /// <summary>
    /// Unlike the other Selected* setters, this one also writes the new format into every selected
    /// source, after the user has had a chance to refuse losing patching.
    /// </summary>
    public SourceFormat? SeletedSourceFormat
    {
        get => m_seletedSourceFormat;
        set
        {
            if (value == m_seletedSourceFormat)
            {
                return;
            }

            // The field is overwritten on the next line before the patching check, so the previous
            // value is kept here to restore it if the user cancels.
            var oldValue = m_seletedSourceFormat;      
            m_seletedSourceFormat = value;

            // Null (the mismatch state) is never checked or applied. On cancel the restore runs on
            // a thread-pool task, so the change notification arrives after the current setter call
            // has returned.
            if (value != null && sourceFormatStopChanging(m_seletedSourceFormat))
            {
                //This is needed to unbind the combobox.
                Task.Factory.StartNew(() =>
                {
                    m_seletedSourceFormat = oldValue;
                    NotifyOfPropertyChange(() => SeletedSourceFormat);
                });
                return; // avoid to do more actions
            }

            if (value != null)
            {
                foreach (var source in m_selectedSources)
                {
                    // Either of the two SoundwebDante formats forces Sharing off on every selected
                    // source.
                    if (value is SourceFormat.SoundwebDantePcmRx
                        or SourceFormat.SoundwebDanteCrestRx)
                    {
                        source.Sharing = false;
                    }

                    source.SourceFormat.EditableState = value;

                    // MultichannelNetwork is kept only with SwishDanteSourceTx. For example,
                    // switching a MultichannelNetwork source to any other format sets its channel
                    // type to null and its channel quantity to 0, which selectionChanged later
                    // shows as an empty, disabled quantity.
                    if (value != SourceFormat.SwishDanteSourceTx
                        && source.SourceChannelsType.EditableState == SourceChannelsTypeEnum.MultichannelNetwork)
                    {
                        source.SourceChannelsType.EditableState = null;
                        source.ChannelQuantity.EditableState = 0;
                    }
                }

                // All selected sources now share one format, so the mismatch marker can go.
                SourceFormatMismatch = false;

                // Mirrors the entity reset above in the panel. It is skipped during
                // selectionChanged because the channel type shown at that moment still belongs to
                // the previous selection and is loaded right after.
                if (!m_updatingSelection && value != SourceFormat.SwishDanteSourceTx
                    && SeletedSourceChannelsType == SourceChannelsTypeEnum.MultichannelNetwork)
                {
                    SeletedSourceChannelsType = null;
                    SeletedChQty = null;
                    ChQtyEnabled = false;
                }
            }

            NotifyOfPropertyChange(() => SeletedSourceFormat);
        }
    }
    /// <summary>
    /// Every SourceFormat value, sorted alphabetically by name rather than by numeric value.
    /// </summary>
    public List<SourceFormat> SourceFormats
    {
        get => m_sourceFormats;
        private set
        {
            if (ReferenceEquals(value, m_sourceFormats))
            {
                return;
            }
            m_sourceFormats = value;
            NotifyOfPropertyChange(() => SourceFormats);
        }
    }
    /// <summary>
    /// Only stores the choice; OnSourceTypeSelectionChanged is what writes it to the sources.
    /// </summary>
    public SourceType? SelectedSourceType
    {
        get => m_selectedSourceType;
        set
        {
            if (m_selectedSourceType == value)
            {
                return;
            }
            m_selectedSourceType = value;
            NotifyOfPropertyChange(() => SelectedSourceType);
        }
    }
    /// <summary>
    /// == on a List compares references here, like the ReferenceEquals checks on the other lists.
    /// </summary>
    public List<SourceType> SourceTypes
    {
        get => m_sourceTypes;
        private set
        {
            if (m_sourceTypes == value)
            {
                return;
            }

            m_sourceTypes = value;
            NotifyOfPropertyChange(() => SourceTypes);
        }
    }
    /// <summary>
    /// Only stores the choice; sources receive it in OnSourceChannelsTypeSelectionChanged, so code
    /// that sets this property changes no entity.
    /// </summary>
    public SourceChannelsTypeEnum? SeletedSourceChannelsType
    {
        get => m_seletedSourceChannelsType;
        set
        {
            if (value == m_seletedSourceChannelsType)
            {
                return;
            }

            m_seletedSourceChannelsType = value;
            NotifyOfPropertyChange(() => SeletedSourceChannelsType);
        }
    }
    public List<SourceChannelsTypeEnum> SourceChannelsTypes
    {
        get => m_sourceChannelsTypes;
        private set
        {
            if (ReferenceEquals(value, m_sourceChannelsTypes))
            {
                return;
            }
            m_sourceChannelsTypes = value;
            NotifyOfPropertyChange(() => SourceChannelsTypes);
        }
    }
    /// <summary>
    /// Null when the selection disagrees on quantity or the stored quantity is below 1; only
    /// OnSourceChQtySelectionChanged writes it to sources.
    /// </summary>
    public int? SeletedChQty
    {
        get => m_seletedChQty;
        set
        {
            if (value == m_seletedChQty)
            {
                return;
            }

            m_seletedChQty = value;
            NotifyOfPropertyChange(() => SeletedChQty);
        }
    }
    /// <summary>
    /// Quantity choices; starts as just 1 and is rebuilt by evaluateSourceChannelsType for the
    /// chosen channel type.
    /// </summary>
    public List<int> SourceChQtys
    {
        get => m_sourceChQtys;
        private set
        {
            if (ReferenceEquals(value, m_sourceChQtys))
            {
                return;
            }
            m_sourceChQtys = value;
            NotifyOfPropertyChange(() => SourceChQtys);
        }
    }
    /// <summary>
    /// The four mismatch flags are set by selectionChanged when the selected sources disagree. Each
    /// is cleared once a value has been applied to all of them.
    /// </summary>
    public bool SourceFormatMismatch
    {
        get => m_sourceFormatMismatch;
        private set
        {
            if (value == m_sourceFormatMismatch)
            {
                return;
            }
            m_sourceFormatMismatch = value;
            NotifyOfPropertyChange(() => SourceFormatMismatch);
        }
    }
    public bool SourceTypeMismatch
    {
        get => m_sourceTypeMismatch;
        private set
        {
            if (value == m_sourceTypeMismatch)
            {
                return;
            }
            m_sourceTypeMismatch = value;
            NotifyOfPropertyChange(() => SourceTypeMismatch);
        }
    }
    public bool SourceChannelsTypeMismatch
    {
        get => m_sourceChannelsTypeMismatch;
        private set
        {
            if (value == m_sourceChannelsTypeMismatch)
            {
                return;
            }
            m_sourceChannelsTypeMismatch = value;
            NotifyOfPropertyChange(() => SourceChannelsTypeMismatch);
        }
    }
    public bool ChQtyMismatch
    {
        get => m_chQtyMismatch;
        private set
        {
            if (value == m_chQtyMismatch)
            {
                return;
            }
            m_chQtyMismatch = value;
            NotifyOfPropertyChange(() => ChQtyMismatch);
        }
    }
    /// <summary>
    /// Only the default (Custom) branch of evaluateSourceChannelsType enables the quantity choice;
    /// the fixed layouts and all mismatch or invalid cases disable it.
    /// </summary>
    public bool ChQtyEnabled
    {
        get => m_chQtyEnabled;
        private set
        {
            if (value == m_chQtyEnabled)
            {
                return;
            }
            m_chQtyEnabled = value;
            NotifyOfPropertyChange(() => ChQtyEnabled);
        }
    }
    /// <summary>
    /// Kept in step with SelectedSources by the collection-changed handler. It is null when nothing
    /// is selected, and it is the only source the patching popup and the Sharing toggle act on.
    /// </summary>
    public ISourceEntity SelectedSourcesFirst
    {
        get => m_selectedSourcesFirst;
        private set
        {
            if (ReferenceEquals(value, m_selectedSourcesFirst))
            {
                return;
            }
            m_selectedSourcesFirst = value;
            NotifyOfPropertyChange(() => SelectedSourcesFirst);
        }
    }
    public DalroVio.MVVM.Windows.Collections.ReadOnlyBindableCollection<ISourceEntity> SelectedSources { get; private set; }

    /// <summary>
    /// Set in FloatingDantePathingDropDownOpened to one of the three prebuilt popups.
    /// </summary>
    public SourceSettingsPatchingPopupBase CurrentPatchingPopup
    {
        get => m_currentPatchingPopup;
        set
        {
            if (ReferenceEquals(m_currentPatchingPopup, value))
            {
                return;
            }
            m_currentPatchingPopup = value;
            NotifyOfPropertyChange(() => CurrentPatchingPopup);
        }
    }

    #endregion Public Properties

    #region Constructor

    public SourceSettings(BaseWorkspaceState parent)
        : base(parent)
    {
        SourceFormats = new List<SourceFormat>(Enum.GetValues(typeof(SourceFormat)).Cast<SourceFormat>().OrderBy(x => x.ToString()));
        // Unsupported is never offered as a choice.
        SourceTypes = new List<SourceType>(Enum.GetValues(typeof(SourceType)).Cast<SourceType>().Except(SourceType.Unsupported.ToEnumerable()));
        // Fixed display order for the channel layout choices, independent of enum order.
        SourceChannelsTypes = new List<SourceChannelsTypeEnum>
        {
            SourceChannelsTypeEnum.Mono,
            SourceChannelsTypeEnum.MultichannelNetwork,
            SourceChannelsTypeEnum.Stereo,
            SourceChannelsTypeEnum.Custom
        };
        // Placeholder list until a channel type is evaluated.
        SourceChQtys = new List<int> { 1 };
        SeletedChQty = SourceChQtys.FirstOrDefault();

        m_selectedSources = new BindableCollection<ISourceEntity>();
        SelectedSources = DalroVio.MVVM.Windows.Collections.IObservableListExtensions.AsReadOnly(m_selectedSources);
        // Subscribing on the read-only wrapper keeps SelectedSourcesFirst current after each Clear
        // and AddRange in selectionChanged.
        SelectedSources.CollectionChanged += SelectedSources_CollectionChanged;

        m_patchingPopupDante = new SourceSettingsPatchingPopupDante(parent.CurrentWorkspace, false);
        // Same popup type as above with the flag set to true; FloatingDantePathingDropDownOpened
        // uses this one for SoundwebDanteCrestRx sources.
        m_patchingPopupAES67 = new SourceSettingsPatchingPopupDante(parent.CurrentWorkspace, true);
        m_patchingPopupNotDante = new SourceSettingsPatchingPopupNotDante(parent.CurrentWorkspace);
    }

    void SelectedSources_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        SelectedSourcesFirst = SelectedSources.FirstOrDefault();
    }

    #endregion Constructor

    #region BaseWorkspaceState Overrides

    /// <summary>
    /// Restricts this panel to the three design states named here.
    /// </summary>
    protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
    {
        return state is DesignAdd or DesignZones or DesignControls;
    }

    /// <summary>
    /// Any change to the workspace selection rebuilds the panel from scratch.
    /// </summary>
    void SelectedItems_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        selectionChanged();
    }
    /// <summary>
    /// The popups are activated and deactivated together with this view model, so they follow its
    /// lifetime.
    /// </summary>
    protected override void OnActivate()
    {
        base.OnActivate();
        attachEvents();

        m_patchingPopupDante.Activate();
        m_patchingPopupAES67.Activate();
        m_patchingPopupNotDante.Activate();
    }

    protected override void OnDeactivate(bool close)
    {
        detachEvents();
        base.OnDeactivate(close);

        m_patchingPopupDante.Deactivate(close);
        m_patchingPopupAES67.Deactivate(close);
        m_patchingPopupNotDante.Deactivate(close);
    }

    #endregion BaseWorkspaceState Overrides

    #region Methods

    /// <summary>
    /// Removing before adding keeps a single subscription even if activation happens twice without
    /// deactivation.
    /// </summary>
    private void attachEvents()
    {
        CurrentWorkspace.WorkspaceState.SelectedItemsChanged -= SelectedItems_CollectionChanged;
        CurrentWorkspace.WorkspaceState.SelectedItemsChanged += SelectedItems_CollectionChanged;
    }

    private void detachEvents()
    {
        CurrentWorkspace.WorkspaceState.SelectedItemsChanged -= SelectedItems_CollectionChanged;
    }
    private void selectionChanged()
    {
        // Snapshot, so the count comparison below and the filtering see the same items.
        var selectedItems = CurrentWorkspace.WorkspaceState.SelectedItems.ToList();

        m_selectedSources.Clear();
        m_selectedSources.AddRange(selectedItems.OfType<ISourceEntity>());

        // Example: three selected items of which two are sources gives 2 != 3, so the panel hides
        // and the previous values stay as they were. m_selectedSources still holds the two
        // sources.
        ShowSource = m_selectedSources.Count > 0 && selectedItems.Count == m_selectedSources.Count;
        if (!ShowSource)
        {
            return;
        }

        m_updatingSelection = true;

        var firstSelected = m_selectedSources.First();

        var differentStates = false;
        var differentTypes = false;
        var differentChannelTypes = false;
        var chQtyDifferent = false;

        // Each source is compared only with the first one, and every flag latches at the first
        // difference found.
        foreach (var source in m_selectedSources)
        {
            if (firstSelected == source)
                continue;

            if (!differentStates && firstSelected.SourceFormat.EditableState != source.SourceFormat.EditableState)
            {
                differentStates = true;
            }

            if (!differentTypes && firstSelected.SourceType.EditableState != source.SourceType.EditableState)
            {
                differentTypes = true;
            }

            if (!differentChannelTypes && firstSelected.SourceChannelsType.EditableState != source.SourceChannelsType.EditableState)
            {
                differentChannelTypes = true;
            }

            if (!chQtyDifferent && !firstSelected.ChannelQuantity.EditableState.Equals(source.ChannelQuantity.EditableState))
            {
                chQtyDifferent = true;
            }
        }

        SourceFormatMismatch = differentStates;
        SourceTypeMismatch = differentTypes;
        SourceChannelsTypeMismatch = differentChannelTypes;
        ChQtyMismatch = chQtyDifferent;

        // Setting the format here re-enters its setter. Because every source already has this
        // format when there is no mismatch, anyOldFormatSourcePatched skips them all and no
        // warning is shown.
        if (SourceFormatMismatch)
        {
            SeletedSourceFormat = null;
        }
        else
        {
            SeletedSourceFormat = firstSelected.SourceFormat.EditableState;
        }

        if (SourceTypeMismatch)
        {
            SelectedSourceType = null;
        }
        else
        {
            SelectedSourceType = firstSelected.SourceType.EditableState;
        }

        // Without a common channel type, quantity cannot be chosen. Otherwise
        // evaluateSourceChannelsType fills the quantity list and a default, which the block below
        // then replaces with the stored quantity.
        if (SourceChannelsTypeMismatch)
        {
            SeletedSourceChannelsType = null;
            ChQtyEnabled = false;
        }
        else
        {
            SeletedSourceChannelsType = firstSelected.SourceChannelsType.EditableState;
            evaluateSourceChannelsType();
        }

        if (ChQtyMismatch)
        {
            SeletedChQty = null;
        }
        else
        {
            SeletedChQty = firstSelected.ChannelQuantity.EditableState;
            // A stored quantity of 0, written when a format change dropped MultichannelNetwork,
            // shows as empty and disabled.
            if (SeletedChQty < 1)
            {
                SeletedChQty = null;
                ChQtyEnabled = false;
            }
        }

        m_updatingSelection = false;
    }

    /// <summary>
    /// Returns true to block a format change. It shows no prompt when nothing would lose patching.
    /// On OK it strips patching from the affected sources and allows the change. Cancel is both the
    /// default button and the blocking answer.
    /// </summary>
    private bool sourceFormatStopChanging(SourceFormat? newSourceFormat)
    {
        if (!anyOldFormatSourcePatched(newSourceFormat))
            return false;

        var result = IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                                                LocalizationManager.GetResource<string>(TextKeysWorkspace.LosePatchingWarningMessage),
                                                                LocalizationManager.GetResource<string>(TextKeysWorkspace.Warning),
                                                                MessageBoxButton.OKCancel,
                                                                MessageBoxImage.Warning,
                                                                MessageBoxResult.Cancel);

        if (result == MessageBoxResult.Cancel)
        {
            return true;
        }

        unpatchAllOldFormatSources(newSourceFormat);

        return false;
    }

    /// <summary>
    /// Looks only at sources whose current format differs from the new one and returns at the first
    /// patched channel. Under either SoundwebDante format, a channel counts as patched when both
    /// Dante names are set. Under any other format, it counts when it has at least one associated
    /// amplifier and a signal source index above -1.
    /// </summary>
    private bool anyOldFormatSourcePatched(SourceFormat? newSourceFormat)
    {
        foreach (var source in SelectedSources)
        {
            if (source.SourceFormat.EditableState == newSourceFormat)
                continue;

            foreach (var channel in source.Channels)
            {
                var isDanteChannel = (source.SourceFormat.EditableState is SourceFormat.SoundwebDantePcmRx or SourceFormat.SoundwebDanteCrestRx);
                var isChannelOnDante   =   isDanteChannel
                                        && !string.IsNullOrEmpty(channel.DanteChannelName)
                                        && !string.IsNullOrEmpty(channel.DanteTransmitterName);

                if (!isChannelOnDante)
                {
                    var isNonDanteChannel = source.SourceFormat.EditableState is not (SourceFormat.SoundwebDantePcmRx or SourceFormat.SoundwebDanteCrestRx);
                    var isChannelOnNonDante = isNonDanteChannel && channel.AssociatedAmplifiersId.Count > 0 && channel.AssociatedSignalSourceIndex > -1;

                    if (isChannelOnNonDante)
                    {
                        return true;
                    }
                }

                if (isChannelOnDante)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Clears both Dante names and amplifier links on every channel of each source that changes
    /// format, whatever its current format. The -1 index matches the unpatched state tested above.
    /// </summary>
    private void unpatchAllOldFormatSources(SourceFormat? newSourceFormat)
    {
        foreach (var source in SelectedSources)
        {
            if (source.SourceFormat.EditableState == newSourceFormat)
                continue;

            foreach (var channel in source.Channels)
            {
                channel.DanteChannelName = String.Empty;
                channel.DanteTransmitterName = String.Empty;
                channel.AssociatedAmplifiersId.Clear();
                channel.AssociatedSignalSourceIndex = -1;
            }
        }
    }

    /// <summary>
    /// Does nothing while the selection disagrees on channel type and nothing is chosen. Amplifier
    /// links are cleared only on sources actually moving into MultichannelNetwork from another
    /// type. This method writes no channel quantity to the sources.
    /// </summary>
    public void OnSourceChannelsTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (SeletedSourceChannelsType == null)
        {
            return;
        }

        foreach (var source in m_selectedSources)
        {
            var channelType = SeletedSourceChannelsType.Value;
            if (source.SourceChannelsType.EditableState != SeletedSourceChannelsType &&
                channelType == SourceChannelsTypeEnum.MultichannelNetwork)
            {
                foreach (var channel in source.Channels)
                {
                    channel.UpdateLinkedAmplifiers(new List<Guid>());
                }
            }
            source.SourceChannelsType.EditableState = channelType;
        }

        evaluateSourceChannelsType();
        SourceChannelsTypeMismatch = false;
    }

    /// <summary>
    /// Rebuilds the quantity choices and default for the chosen layout; it only updates panel
    /// properties, never the sources.
    /// </summary>
    private void evaluateSourceChannelsType()
    {
        if (!SeletedSourceChannelsType.HasValue)
        {
            return;
        }

        var channelTypeConstraints = SeletedSourceChannelsType.Value.GetChannelTypeConstraints();
        // Range takes a start and a count, so the list runs from MinChannelQuantity through
        // MinChannelQuantity + MaxChannelQuantity - 1. With a minimum of 1 and a maximum of 8 that
        // is 1 to 8.
        SourceChQtys = Enumerable.Range((int)channelTypeConstraints.MinChannelQuantity, (int)channelTypeConstraints.MaxChannelQuantity).ToList();
        switch (SeletedSourceChannelsType.Value)
        {
            // Mono is fixed at one channel and cannot be changed.
            case SourceChannelsTypeEnum.Mono:
                SeletedChQty = 1;
                ChQtyEnabled = false;
                break;

            case SourceChannelsTypeEnum.Stereo:
            // Stereo and MultichannelNetwork are both fixed at two channels.
            case SourceChannelsTypeEnum.MultichannelNetwork:
                SeletedChQty = 2;
                ChQtyEnabled = false;
                break;

            // For any other layout the first source's stored quantity is proposed, raised to 1 if
            // it is 0 or less, and the user may change it.
            default:
                SeletedChQty = m_selectedSources.First().ChannelQuantity.EditableState;
                if (SeletedChQty < 1)
                {
                    SeletedChQty = 1;
                }
                ChQtyEnabled = true;
                break;
        }
    }

    /// <summary>
    /// Writes the chosen quantity to every selected source and unpatches channels past the new
    /// count without removing them. Example: a source with 4 channels set to 2 keeps channels 0 and
    /// 1 as they are, while channels 2 and 3 lose their signal source index, amplifier links and
    /// Dante names.
    /// </summary>
    public void OnSourceChQtySelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (SeletedChQty == null)
        {
            return;
        }

        foreach (var source in m_selectedSources)
        {
            source.ChannelQuantity.EditableState = SeletedChQty.Value;

            if (source.Channels.Count > SeletedChQty.Value)
            {
                for (var i = SeletedChQty.Value; i < source.Channels.Count; i++)
                {
                    var channel = source.Channels[i];
                    channel.AssociatedSignalSourceIndex = -1;
                    channel.UpdateLinkedAmplifiers(new List<Guid>());
                    channel.DanteChannelName = string.Empty;
                    channel.DanteTransmitterName = string.Empty;
                }
            }
        }

        ChQtyMismatch = false;
    }

    /// <summary>
    /// Applies the chosen type to all selected sources; a null choice, shown while types disagree,
    /// changes nothing.
    /// </summary>
    public void OnSourceTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (SelectedSourceType == null)
        {
            return;
        }
        foreach (var source in m_selectedSources)
        {
            source.SourceType.EditableState = SelectedSourceType.Value;
        }
        SourceTypeMismatch = false;
    }

    /// <summary>
    /// Works only with exactly one selected source. It picks the popup by that source's format,
    /// clears the popup's previous selection, then preselects the source and its first channel, or
    /// no channel if the source has none.
    /// </summary>
    public void FloatingDantePathingDropDownOpened(object sender)
    {
        if (SelectedSources.Count != 1)
        {
            return;
        }

        // Snapshot of all the source's channels, used only to pick the first one.
        var firstChannel = SelectedSourcesFirst.Channels.ToList();

        CurrentPatchingPopup = SelectedSourcesFirst.SourceFormat.EditableState switch
        {
            SourceFormat.SoundwebDantePcmRx => m_patchingPopupDante,
            SourceFormat.SoundwebDanteCrestRx => m_patchingPopupAES67,
            _ => m_patchingPopupNotDante
        };

        CurrentPatchingPopup.ClearSelection();
        CurrentPatchingPopup.SelectedSource = SelectedSourcesFirst;
        CurrentPatchingPopup.SelectedSourceChannel = firstChannel.Count > 0 ? firstChannel[0] : null;
    }

    /// <summary>
    /// Marks the click handled so the control does not toggle itself and this method decides the
    /// new value. Only the first selected source is changed. Turning sharing off always succeeds.
    /// Turning it on may first ask before removing some amplifier patching.
    /// </summary>
    public void Sharing_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        e.Handled = true;

        var sharing = !SelectedSourcesFirst.Sharing;

        if (sharing)
        {
            // Ids of every workspace amplifier whose model supports a Dante or AES67 route.
            var allDanteAmpliIds = CurrentWorkspace.AmplifiersEntities
                                                        .Where(a => a.Model is ISupportDanteRoute or ISupportAes67Route)
                                                        .Select(a => a.Id)
                                                        .ToList();

            // Channels linked to at least one amplifier outside that set; only these lose their
            // links, and links to Dante or AES67 amplifiers are kept.
            var danteRouteChannels = SelectedSourcesFirst.Channels.Where(c => c.AssociatedAmplifiersId.Except(allDanteAmpliIds).Any()).ToList();
            if (danteRouteChannels.Count > 0)
            {
                var result = IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                                                        TextKeysWorkspace.LosePatchingWarningMessage.GetString(),
                                                                        TextKeysWorkspace.Warning.GetString(),
                                                                        MessageBoxButton.OKCancel,
                                                                        MessageBoxImage.Warning,
                                                                        MessageBoxResult.Cancel);

                // Cancelling leaves both the channels and the Sharing value unchanged.
                if (result == MessageBoxResult.Cancel)
                {
                    return;
                }

                foreach (var channel in danteRouteChannels)
                {
                    channel.AssociatedAmplifiersId.Clear();
                    channel.AssociatedSignalSourceIndex = -1;
                }
            }
        }

        SelectedSourcesFirst.Sharing = sharing;
    }

    #endregion Methods
}
