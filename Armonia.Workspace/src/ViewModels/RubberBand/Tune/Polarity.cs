namespace Armonia.Workspace.ViewModels.RubberBand.Tune
{
  #region Using Directives

using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Entities;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Tune;

#endregion

  /// <summary>
  ///  Polarity view model.
  /// </summary>
  public class Polarity : BaseRubberBand
  {
    #region Fields

    /// <summary>
    /// Set when the selected items disagree on polarity; cleared by FixMismatch.
    /// </summary>
    private bool m_isMismatch;

    /// <summary>Flag set while the selected items are being updated</summary>
    protected bool m_updating;

    /// <summary>The value of the polarity</summary>
    private bool m_value;

    #endregion

    #region Properties

    /// <summary>
    ///  Gets or sets the polarity of the selected items.
    /// </summary>
    public new bool Value
        {
        get
            {
                return m_value;
            }
        set
            {
            // Equal values return early so no change notification is raised for a no-op set.
            if (m_value == value)
                {
                return;
                }                
            m_value = value;
            this.NotifyOfPropertyChange(()=> Value);
            }
        }

    /// <summary>
    /// Gets or sets the mismatch value.
    /// </summary>
   public bool IsMismatch
        {
        get
            {
            return this.m_isMismatch;
            }
        set
            {
                if (m_isMismatch == value)
                   {
                       return;
                   }

                m_isMismatch = value;
                NotifyOfPropertyChange(() => IsMismatch);
            }
        }
      #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Polarity"/> class.
    /// </summary>
    /// <param name="parent">The parent.</param>
    public Polarity(BaseWorkspaceState parent)
      : base(parent)
     {  
       // Subscribes for the lifetime of this instance; Dispose removes the handler again.
       Parent.CurrentWorkspace.AmplifiersEntities.CollectionChanged += AmplifiersEntities_CollectionChanged;
     }

    #endregion

    #region Methods

    /// <summary>
    /// Handles the CollectionChanged event of the AmplifiersEntities control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
    protected void AmplifiersEntities_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // A Replace or Move action fills both NewItems and OldItems, so both branches can run for one
      // event; old items go first, so an item in both lists keeps its handler.
      if (e.OldItems != null)
      {
         this.manageEventsPolarity(false, e.OldItems); 
      }

      if (e.NewItems != null)
      {
         this.manageEventsPolarity(true, e.NewItems); 
      }
    }

    /// <summary>
    /// Handles the PropertyChanged event of the Polarity control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
    private void Polarity_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
         // Changes raised by UpdateValue writing to the selection are ignored so the toggle does
         // not re-enter itself.
         if (m_updating)
            {
            return;
            }
         this.setValueSelectedItems();
    }

    /// <summary>
    /// Handles the <see cref="E:SelectedItemsChanged" /> event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
    protected override void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      this.setValueSelectedItems();
    }

    /// <summary>
    /// Manages the polarity events.
    /// </summary>
    /// <param name="newAmpli">if set to <c>true</c> [new ampli].</param>
    /// <param name="items">The items.</param>
    private void manageEventsPolarity(bool newAmpli, IEnumerable items)
      {
      // Detaches the handler before any attach, so an item added twice is subscribed only once and
      // a removed item is fully detached.
      foreach (var wrapper in items.OfType<IProvideMainPolarity>())
        {
        // ToList snapshots the polarities so the loop does not run over a live collection.
        foreach (var componentWrapper in wrapper.MainPolarities.ToList())
          {
          componentWrapper.Polarity.PropertyChanged -= this.Polarity_PropertyChanged;
          if (newAmpli)
            {
            componentWrapper.Polarity.PropertyChanged += this.Polarity_PropertyChanged;
            }
          }
        }
      }

    /// <summary>
    /// Sets the value selected items.
    /// </summary>
    private void setValueSelectedItems()
      {
          // Skipped while UpdateValue is writing the new polarity to each item.
          if (m_updating)
              return;
      
        IEnumerable<IProvidePolarity> wrappers;
        // When deployed only speakers are read; otherwise only items providing IProvideRbPolarity.
        if (DalroVio.Audio.Windows.InstallSys.InstallationSystemManager.Instance.IsDeployed)
          {
           wrappers = this.Parent.SelectedItems.OfType<DalroVio.Audio.Windows.Speakers.ISpeaker>().ToList();
          }
        else
          {
          wrappers = this.Parent.SelectedItems.OfType<DalroVio.Audio.Common.Interfaces.IProvideRbPolarity>().ToList();
          }

        // An empty selection leaves Value and IsMismatch as they were.
        if (wrappers.Any())
          {
          // Mixed states among the selection set IsMismatch and leave Value unchanged.
          if (wrappers.Any(x => x.Polarity.EditableState))
             {
             if (wrappers.Any(x => !x.Polarity.EditableState))
                {
                 this.IsMismatch = true;               
                 return;
                }
             }

        // Reached only when all items agree, so the first item's polarity stands for the whole
        // selection.
        var wrapper = wrappers.FirstOrDefault();
        if (wrapper == null)
            {
            return;
            }

        this.FixMismatch(wrapper.Polarity.EditableState);  
           
         }
      }

    /// <summary>
    /// Removes the handler added in the constructor so the workspace collection does not keep this
    /// instance alive.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
       if (disposing)
      {
        Parent.CurrentWorkspace.AmplifiersEntities.CollectionChanged -= AmplifiersEntities_CollectionChanged;
      }

      base.Dispose(disposing);
    }

#endregion

    #region ProtectedOverride

    /// <summary>
    /// Fixes the mismatch.
    /// </summary>
    /// <param name="value">if set to <c>true</c> [value].</param>
    protected void FixMismatch(bool value = true)
        {
        this.IsMismatch = false;
        this.Value = value;
        }

    /// <summary>Check if the Tune WorkspaceState is supported.</summary>
    /// <returns>True if the state is supported, false otherwise.</returns>
    protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
    {
      return state is TunePolarity;
    }

    /// <summary>Update the value.</summary>
    protected virtual void UpdateValue()
    {
        // Raised before any item is written so the per-item change events are ignored by
        // Polarity_PropertyChanged.
        m_updating = true;
        // From a mismatch the first toggle sets every item to true rather than inverting.
        if (this.IsMismatch)
           {        
        this.FixMismatch();
        }
        else
            {
            this.Value = !this.Value;
            }

        // Uses the same type filter as setValueSelectedItems, so the items written are the items
        // read.
        if (DalroVio.Audio.Windows.InstallSys.InstallationSystemManager.Instance.IsDeployed)
           {
           foreach (DalroVio.Audio.Windows.Speakers.ISpeaker wrapper in this.Parent.SelectedItems.OfType<DalroVio.Audio.Windows.Speakers.ISpeaker>())
           {
                    wrapper.Polarity.EditableState = this.Value;
           }
        }
        else
        {
           foreach (DalroVio.Audio.Common.Interfaces.IProvideRbPolarity wrapper in this.Parent.SelectedItems.OfType<DalroVio.Audio.Common.Interfaces.IProvideRbPolarity>())
        {
                    wrapper.Polarity.EditableState = this.Value;
        }
    }    
    m_updating = false;
    // Raised even when Value did not change, so bindings refresh after the items are written.
    this.NotifyOfPropertyChange(() => Value);
    }

    #endregion

    /// <summary>
    /// Command entry point; a toggle flips the polarity of every selected item to one shared value.
    /// </summary>
    public void TogglePolarity()
    {
       this.UpdateValue();
    }
  }
}
