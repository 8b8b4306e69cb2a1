using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Config;
using DalroVio.Audio.Common.Interfaces;

namespace Armonia.Workspace.ViewModels.RubberBand.Config;

/// <summary>
/// Damping band of the configuration mode: edits the damping factor of the selected channels together. In absolute
/// mode the value is written to every channel; in relative mode it is an offset added to each channel's own factor,
/// as it was when the channel was selected (each channel is linked to its value through an <see cref="ExposeDampingMap"/>).
/// </summary>
public class Damping : BaseRubberBandWithRelative
{
    #region Fields

    private List<ExposeDampingMap> m_maps = new List<ExposeDampingMap>();
    private double m_value;
    private bool m_isMismatch;
    private bool m_isUpdatingSelection;

    #endregion Fields

    #region Constructor

    public Damping(BaseWorkspaceState parent) : base(parent)
    {
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// True while channels with a damping control are selected.
    /// </summary>
    public bool HasSelection => m_maps.Count > 0;

    /// <summary>
    /// True when the selected channels do not share one damping factor.
    /// </summary>
    public bool IsMismatch
    {
        get => m_isMismatch;
        private set
        {
            if (m_isMismatch == value)
                return;
            m_isMismatch = value;
            NotifyOfPropertyChange(nameof(IsMismatch));
        }
    }

    /// <summary>
    /// The damping factor (absolute mode) or the offset added to each channel's factor (relative mode).
    /// </summary>
    [InClipboard]
    public double Value
    {
        get => m_value;
        set
        {
            if (m_value == value)
                return;
            m_value = value;
            NotifyOfPropertyChange(nameof(Value));
            if (!m_isUpdatingSelection)
                apply();
        }
    }

    #endregion Properties

    #region Methods

    private void apply()
    {
        foreach (var map in m_maps)
        {
            if (IsRelativeMode)
            {
                map.LastValueAdded = m_value;
                map.ExposedObj.DampingFactor.EditableState = map.Value + m_value;
            }
            else
            {
                map.Value = m_value;
                map.LastValueAdded = 0;
                map.ExposedObj.DampingFactor.EditableState = m_value;
            }
        }
        evaluateMismatch();
    }

    private void evaluateMismatch()
    {
        IsMismatch = m_maps.Select(x => x.ExposedObj.DampingFactor.EditableState).Distinct().Count() > 1;
    }

    /// <summary>
    /// Links each selected channel to its current factor, and shows the shared factor (absolute mode) or no offset
    /// (relative mode).
    /// </summary>
    private void rebase()
    {
        foreach (var map in m_maps)
        {
            map.Value = map.ExposedObj.DampingFactor.EditableState;
            map.LastValueAdded = 0;
        }
        m_isUpdatingSelection = true;
        Value = IsRelativeMode || m_maps.Count == 0 ? 0 : m_maps[0].Value;
        m_isUpdatingSelection = false;
        evaluateMismatch();
    }

    protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
    {
        return state is ConfigDamping;
    }

    protected override void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        m_maps = Parent.SelectedItems
            .OfType<IProvideDampingControl>()
            .Where(x => x.DampingControl?.DampingFactor != null)
            .Select(x => new ExposeDampingMap { ExposedObj = x.DampingControl })
            .ToList();
        NotifyOfPropertyChange(nameof(HasSelection));
        rebase();
    }

    protected override void OnIsRelativeModeChanged()
    {
        base.OnIsRelativeModeChanged();
        rebase();
    }

    #endregion Methods
}
