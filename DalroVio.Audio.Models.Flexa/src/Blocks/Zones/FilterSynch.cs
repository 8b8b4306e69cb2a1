using System.ComponentModel;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.BaseImplementations;

namespace DalroVio.Audio.Models.Flexa.Blocks.Zones;

/// <summary>
/// Mirrors the editable state of one source filter onto the matching zone filter, one-way, from
/// main to slave only. It must be disposed, or the main filter's components keep it alive and it
/// keeps writing to the slave after the source changes.
/// </summary>
public class FilterSynch: DisposableBase
{
    #region Fields

    private I4221SyncrhonizableEntity m_entity;
    private IParametricFilter m_mainFilter;
    private IParametricFilter m_slaveFilter;

    #endregion

    #region Constructors

    /// <summary>
    /// Subscribes to all six main filter components, then copies their current states once. Without
    /// that first copy, the slave would keep stale values until the main filter next changes.
    /// </summary>
    public FilterSynch(IParametricFilter mainFilter, IParametricFilter slaveFilter, I4221SyncrhonizableEntity entity)
    {
        m_entity = entity;
        m_mainFilter = mainFilter;
        m_slaveFilter = slaveFilter;

        m_mainFilter.Gain.PropertyChanged += MainGain_PropertyChanged;
        m_mainFilter.Slope.PropertyChanged += MainSlope_PropertyChanged;
        m_mainFilter.Type.PropertyChanged += MainType_PropertyChanged;
        m_mainFilter.Q.PropertyChanged += MainQ_PropertyChanged;
        m_mainFilter.Frequency.PropertyChanged += MainFrequency_PropertyChanged;
        m_mainFilter.Enable.PropertyChanged += MainEnable_PropertyChanged;

        // This initial copy ignores IsSyncronizingFrom4221, unlike the handlers, so a link made
        // mid-synchronization still starts aligned.
        m_slaveFilter.Enable.EditableState = m_mainFilter.Enable.EditableState;
        m_slaveFilter.Frequency.EditableState = m_mainFilter.Frequency.EditableState;
        m_slaveFilter.Q.EditableState = m_mainFilter.Q.EditableState;
        m_slaveFilter.Type.EditableState = m_mainFilter.Type.EditableState;
        m_slaveFilter.Slope.EditableState = m_mainFilter.Slope.EditableState;
        m_slaveFilter.Gain.EditableState = m_mainFilter.Gain.EditableState;
    }

    #endregion

    #region Methods - Event Handler Methods

    /// <summary>
    /// The six handlers below share one shape. They react only to "EditableState". They skip the
    /// copy while the entity is synchronizing from the 4221 connection, so those changes are not
    /// pushed onto the slave.
    /// </summary>
    private void MainEnable_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // State has changed ??
        if (e.PropertyName == "EditableState")
        {
            // Is the main 4221 connection initiated the modification ?
            if (m_entity.IsSyncronizingFrom4221.Value)
            {
                // This change has been initiated on the 4221 connection
                return;
            }

            // Always reads the current main value rather than the event sender, so the slave ends
            // equal to the main filter.
            m_slaveFilter.Enable.EditableState = m_mainFilter.Enable.EditableState;
        }
    }

    private void MainFrequency_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // State has changed ??
        if (e.PropertyName == "EditableState")
        {
            // Is the main 4221 connection initiated the modification ?
            if (m_entity.IsSyncronizingFrom4221.Value)
            {
                // This change has been initiated on the 4221 connection
                return;
            }

            m_slaveFilter.Frequency.EditableState = m_mainFilter.Frequency.EditableState;
        }
    }

    private void MainQ_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // State has changed ??
        if (e.PropertyName == "EditableState")
        {
            // Is the main 4221 connection initiated the modification ?
            if (m_entity.IsSyncronizingFrom4221.Value)
            {
                // This change has been initiated on the 4221 connection
                return;
            }

            m_slaveFilter.Q.EditableState = m_mainFilter.Q.EditableState;
        }
    }

    private void MainType_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // State has changed ??
        if (e.PropertyName == "EditableState")
        {
            // Is the main 4221 connection initiated the modification ?
            if (m_entity.IsSyncronizingFrom4221.Value)
            {
                // This change has been initiated on the 4221 connection
                return;
            }

            m_slaveFilter.Type.EditableState = m_mainFilter.Type.EditableState;
        }
    }

    private void MainSlope_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // State has changed ??
        if (e.PropertyName == "EditableState")
        {
            // Is the main 4221 connection initiated the modification ?
            if (m_entity.IsSyncronizingFrom4221.Value)
            {
                // This change has been initiated on the 4221 connection
                return;
            }

            m_slaveFilter.Slope.EditableState = m_mainFilter.Slope.EditableState;
        }
    }
    

    private void MainGain_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // State has changed ??
        if (e.PropertyName == "EditableState")
        {
            // Is the main 4221 connection initiated the modification ?
            if (m_entity.IsSyncronizingFrom4221.Value)
            {
                // This change has been initiated on the 4221 connection
                return;
            }

            m_slaveFilter.Gain.EditableState = m_mainFilter.Gain.EditableState;
        }
    }
    #endregion

    #region Methods - Overridable Methods

    /// <summary>
    /// Detaches every handler added in the constructor, then drops the references. The handler list
    /// must match the constructor's, or the main filter keeps this instance reachable.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        m_mainFilter.Gain.PropertyChanged -= MainGain_PropertyChanged;
        m_mainFilter.Slope.PropertyChanged -= MainSlope_PropertyChanged;
        m_mainFilter.Type.PropertyChanged -= MainType_PropertyChanged;
        m_mainFilter.Q.PropertyChanged -= MainQ_PropertyChanged;
        m_mainFilter.Frequency.PropertyChanged -= MainFrequency_PropertyChanged;
        m_mainFilter.Enable.PropertyChanged -= MainEnable_PropertyChanged;

        // Nulling is done after unsubscribing because the unsubscribe lines still dereference
        // m_mainFilter.
        m_slaveFilter = null;
        m_mainFilter = null;
        m_entity = null;

        base.DisposeManagedResources();
    }
    
    #endregion
}
