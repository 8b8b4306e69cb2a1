/*
 * Top-level view model for a Verso device: it owns the general, network and power-supply child
 * view models, gives each the same root entity, and mirrors the entity's busy, initializing and
 * realigning flags for binding. It also tracks whether the network card is expanded, and before
 * opening it asks the model to refresh its network settings.
 */
using System.ComponentModel;
using Caliburn.Micro;
using DalroVio.Entities;
using DalroVio.MVVM.Windows;
using DalroVio.Audio.Models.PhysicalControls.ViewModels;

namespace DalroVio.Audio.Models.PhysicalControls.UI.ViewModels;

public class VersoEntityViewModel : BaseEntityViewModel<VersoEntity>, IHaveRootEntity<VersoEntity>
{
	private bool                m_isBusy;
	private bool                m_isInitializing;
	private bool                m_isRealigning;
	private bool m_networkCardExpand;

	/// <summary>
	/// The explicit interface member returns the same object as RootEntity, which is just Model.
	/// </summary>
	IEntity IHaveRootEntity.RootEntity => RootEntity;

	public VersoEntity RootEntity => Model;

    public VersoGeneralViewModel GeneralCard { get; }

    public bool IsBusy
    {
        get => m_isBusy;
	    set
	    {
		    if (m_isBusy == value) return;
		    m_isBusy = value;
		    NotifyOfPropertyChange(()=>IsBusy);
	    }
    }
    
    public bool IsInitializing
    {
	    get => m_isInitializing;
	    set
	    {
		    if (m_isInitializing == value) return;
		    m_isInitializing = value;
		    NotifyOfPropertyChange(()=>IsInitializing);
	    }
    }
    
    public bool IsNetworkCardExpanded
	{
		get => m_networkCardExpand;
		set
		{
			if (value == m_networkCardExpand) return;
			m_networkCardExpand = value;
			NotifyOfPropertyChange(()=>IsNetworkCardExpanded);
		}
	}

    public bool IsRealigning
    {
        get => m_isRealigning;
        set
        {
            if (m_isRealigning == value) return;
            m_isRealigning = value;
            NotifyOfPropertyChange(() => IsRealigning);
        }
    }
    
    public VersoNetworkConfigViewModel NetworkConfig { get; }

    public VersoPowerSuppliesViewModel PowerSupplies { get; }

    public VersoEntityViewModel()
	{
		GeneralCard = new();
        NetworkConfig = new();
		PowerSupplies = new();

		// The fields start false, so these setters return early and raise no notification.
		IsNetworkCardExpanded = false;
		IsBusy = false;
		IsInitializing = false;
		IsRealigning = false;
    }

    protected override void OnModelAssigned()
    {
        GeneralCard.Model = RootEntity;
        NetworkConfig.Model = RootEntity;
        PowerSupplies.Model = RootEntity;
        
        // Copies the flags once, then keeps them in step through the subscription below; expects a
        // non-null model.
        IsBusy = RootEntity.IsBusy;
        IsInitializing = RootEntity.IsInitializing;
        IsRealigning = RootEntity.IsRealigning;
        
        RootEntity.PropertyChanged += RootEntityOnPropertyChanged;

        base.OnModelAssigned();
    }

    private void RootEntityOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Re-reads all three flags on any property change of the entity, whatever its name; the
        // setters skip unchanged values, so only real changes notify.
        IsBusy = RootEntity.IsBusy;
        IsInitializing = RootEntity.IsInitializing;
        IsRealigning = RootEntity.IsRealigning;
    }

    public void CloseNetworkSettings()
	{
		IsNetworkCardExpanded = false;
	}
	
	public void EditNetworkSettings()
	{
		Model.Network.RefreshNetworkSettings();
		IsNetworkCardExpanded = true;
	}
}
