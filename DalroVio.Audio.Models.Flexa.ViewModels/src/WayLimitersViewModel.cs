/*
 * Presents a way's limiter chain as an ordered list of draggable cards: the voltage, peak, clip,
 * power and current limiter blocks, plus up to three dynamic EQ filters taken from the first
 * dynamic EQ layer. Card order works in both directions. updatePositionsFromModel turns each
 * dynamic EQ filter's insert point and order into card PositionIndex values, while Move renumbers
 * cards after a drag and updateDynamicEqPositionAndOrder writes the resulting insert points and
 * orders back to the filters. Writing those values fires the filters' change events, so the
 * m_isUpdatingDynEq flag keeps the two directions from feeding each other. OnModelAssigned wires
 * the visibility, order, insert point, workspace and copy events, and DisposeComponents removes
 * them; free card and free dynamic EQ counts are recomputed whenever a watched visibility flag
 * changes.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using Common.Windows.Helpers;
using Common.Windows.ViewModels;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Models.Flexa.Enums;
using Enums;
using Helpers;
using DalroVio.Audio.Models.Flexa.Helpers;
using MVVM;
using MVVM.Windows.Interfaces;
using WebSDK.OEM.Interfaces;

[Export]
public class WayLimitersViewModel : WayViewModel
{
    /// <summary>
    /// Card budget for AvailableCards; getAllCards can yield up to eight cards, so the free count
    /// is this limit minus the visible cards, not minus the number of cards.
    /// </summary>
    private const int MAX_CARDS = 6;
    private int m_availableCards;
    private int m_availableDynamicEqs;
    private bool m_canPaste;
    private bool m_isDynamicEqAvailable;
    /// <summary>
    /// True only while updateDynamicEqPositionAndOrder writes insert points and orders;
    /// updatePositionsFromModel returns at once while it is set, so those writes do not re-derive
    /// positions from a half-updated model.
    /// </summary>
    private bool m_isUpdatingDynEq;

    #region Properties

    /// <summary>
    /// Free card slots, set only by refreshAvailableCardCount.
    /// </summary>
    public int AvailableCards
    {
        get => m_availableCards;
        private set
        {
            if ( m_availableCards == value ) 
                return;

            m_availableCards = value;
            OnPropertyChanged( nameof( AvailableCards ) );
        }
    }

    public int AvailableDynamicEqs
    {
        get => m_availableDynamicEqs;
        private set
        {
            if ( m_availableDynamicEqs == value ) 
                return;

            m_availableDynamicEqs = value;
            OnPropertyChanged( nameof( AvailableDynamicEqs ) );
        }
    }

    /// <summary>
    /// Mirrors LimitersCopyPasteHelper.CanPaste for this model; it is recomputed when the model is
    /// assigned and whenever the helper raises Copied.
    /// </summary>
    public bool CanPaste
    {
        get => m_canPaste;
        private set
        {
            if ( m_canPaste == value ) 
                return;

            m_canPaste = value;
            OnPropertyChanged( nameof( CanPaste ) );
        }
    }

    /// <summary>
    /// Yielded by getAllCards as a card, so the clip limiter's view model type must implement
    /// IDraggableLimiterCard.
    /// </summary>
    public FlexaClipLimiterViewModel ClipLimiter =>
        ViewModelManager.GetViewModel<FlexaClipLimiterViewModel>( Model.ClipLimiter );

    public LimiterProcessingBlockViewModel CurrentClamp => ViewModelManager.GetViewModel<LimiterProcessingBlockViewModel>( Model.CurrentClamp );

    public DraggableLimiterBlock CurrentLimiter => ViewModelManager.GetViewModel<DraggableLimiterBlock>( Model.CurrentLimiter );

    /// <summary>
    /// The three dynamic EQ cards map to filters 0, 1 and 2 of the first layer. With no dynamic EQ,
    /// or fewer filters than the index, GetViewModel receives null, which is why callers of
    /// getAllCards drop null cards with a null check or OfType.
    /// </summary>
    public DraggableDynEqBlock DynamicEq1 => ViewModelManager.GetViewModel<DraggableDynEqBlock>( Model.DynamicEq?.Layers[ 0 ].Filters.ElementAtOrDefault( 0 ) as DalroVio.Entities.IViewModelable );
    public DraggableDynEqBlock DynamicEq2 => ViewModelManager.GetViewModel<DraggableDynEqBlock>( Model.DynamicEq?.Layers[ 0 ].Filters.ElementAtOrDefault( 1 ) as DalroVio.Entities.IViewModelable );
    public DraggableDynEqBlock DynamicEq3 => ViewModelManager.GetViewModel<DraggableDynEqBlock>( Model.DynamicEq?.Layers[ 0 ].Filters.ElementAtOrDefault( 2 ) as DalroVio.Entities.IViewModelable );

    /// <summary>
    /// True when the model has a dynamic EQ; refreshed by setupView on Loaded and on a workspace
    /// change, not by OnModelAssigned.
    /// </summary>
    public bool IsDynamicEqAvailable
    {
        get => m_isDynamicEqAvailable;
        private set
        {
            if ( m_isDynamicEqAvailable == value ) 
                return;

            m_isDynamicEqAvailable = value;
            OnPropertyChanged( nameof( IsDynamicEqAvailable ) );
        }
    }

    public DraggableLimiterBlock PeakLimiter => ViewModelManager.GetViewModel<DraggableLimiterBlock>( Model.PeakLimiter );

    public DraggableLimiterBlock PowerLimiter => ViewModelManager.GetViewModel<DraggableLimiterBlock>( Model.PowerLimiter );

    /// <summary>
    /// Shown as the voltage card but backed by the model's RMS limiter;
    /// updateDynamicEqPositionAndOrder uses it as the boundary for the AboveTheRmsClipLimiter
    /// insert point.
    /// </summary>
    public DraggableLimiterBlock VoltageLimiter => ViewModelManager.GetViewModel<DraggableLimiterBlock>( Model.RMSLimiter );

    #endregion

    /// <summary>
    /// Re-derives card positions when a filter's insert point value changes; changes to other
    /// properties of that component are ignored.
    /// </summary>
    private void InsertPoint_PropertyChanged( object sender, PropertyChangedEventArgs e )
    {
        if ( e.PropertyName == nameof( IEditableComponent<DynamicEqFilterInsertPoint>.EditableState ) )
            updatePositionsFromModel();
    }

    /// <summary>
    /// Shared by the six limiter blocks and every dynamic EQ filter; only a change of the
    /// visibility value itself triggers a recount.
    /// </summary>
    private void IsVisibleOnPropertyChanged( object sender, PropertyChangedEventArgs e )
    {
        if (e.PropertyName != nameof(IEditableComponent<bool>.EditableState))
            return;

        refreshAvailableCardCount();
    }

    private void OnLimitersCopied( object sender, EventArgs e )
    {
        updateCanPaste();
    }

    /// <summary>
    /// Re-runs setupView on a workspace change, refreshing IsDynamicEqAvailable from the current
    /// model.
    /// </summary>
    private void onOnWorkspaceChanged( object sender, WebSDK.OEM.Models.CompaniesAggregations.BusinessCompanyUserRole e )
    {
        setupView();
    }

    private void Order_PropertyChanged( object sender, PropertyChangedEventArgs e )
    {
        if ( e.PropertyName == nameof( IEditableComponent<DynamicEqFilterOrder>.EditableState ) )
            updatePositionsFromModel();
    }

    /// <summary>
    /// Fixed card list: five limiter cards, then the three dynamic EQ slots. Entries can be null,
    /// and because LINQ OrderBy is stable, this order breaks ties between equal PositionIndex
    /// values in the callers.
    /// </summary>
    private IEnumerable<IDraggableLimiterCard> getAllCards()
    {
        yield return VoltageLimiter;
        yield return PeakLimiter;
        yield return ClipLimiter;
        yield return PowerLimiter;
        yield return CurrentLimiter;
        yield return DynamicEq1;
        yield return DynamicEq2;
        yield return DynamicEq3;
    }

    private void refreshAvailableCardCount()
    {
        // Counts visible non-null cards against MAX_CARDS; for example, voltage, peak and clip
        // visible plus one dynamic EQ gives 6 - 4 = 2. The current clamp is not a card, so its
        // visibility triggers a recount without changing this total.
        AvailableCards = MAX_CARDS - getAllCards().Where( x => x != null ).Count( c => c.Visible.EditableState );
        // Filter capacity of the first layer minus its visible parametric filters, e.g. capacity 3
        // with one visible gives 2; both terms fall back to 0 when there is no dynamic EQ.
        AvailableDynamicEqs = ( Model.DynamicEq?.Layers[ 0 ].MaxFiltersNumber ?? 0 ) - ( Model.DynamicEq?.Layers[ 0 ].Filters.OfType<DynamicEqParametricFilter>().Count( x => x.IsVisible.EditableState ) ?? 0 );
    }

    /// <summary>
    /// Lets the limiter steps in updatePositionsFromModel skip a null card while the caller still
    /// advances its position counter.
    /// </summary>
    private void safeSetPosition( IDraggableLimiterCard card, int position )
    {
        if ( card == null ) 
            return;

        card.PositionIndex = position;
    }

    private void setupView()
    {
        IsDynamicEqAvailable = Model.DynamicEq != null;
    }

    private void updateCanPaste()
    {
        CanPaste = LimitersCopyPasteHelper.Instance.CanPaste( Model );
    }

    //updates dynamicEq insert points and filter order starting from the current card positions.
    private void updateDynamicEqPositionAndOrder()
    {
        m_isUpdatingDynEq = true;

        var orderedCards = getAllCards().Where( x => x != null ).OrderBy( x => x.PositionIndex ).ToList();

        // Dynamic EQ cards before the voltage card get the below-output insert point. Passing the
        // voltage card, and later the peak card, switches the insert point for the dynamic EQ
        // cards that follow and restarts their order at First.
        var insertPointInOutput = DynamicEqFilterInsertPoint.BelowTheOutputLimiter;
        var order = DynamicEqFilterOrder.First;
        // Hidden dynamic EQ cards are walked too, so every non-null filter card gets an insert
        // point and an order.
        foreach ( var card in orderedCards )
            if ( card == VoltageLimiter )
            {
                insertPointInOutput = DynamicEqFilterInsertPoint.AboveTheRmsClipLimiter;
                order = DynamicEqFilterOrder.First;
            }
            else if ( card == PeakLimiter )
            {
                insertPointInOutput = DynamicEqFilterInsertPoint.AboveTheClipLimiter;
                order = DynamicEqFilterOrder.First;
            }
            else if ( card is DraggableDynEqBlock dynEq )
            {
                dynEq.Model.InsertPoint.EditableState = insertPointInOutput;
                dynEq.Model.Order.EditableState = order;
                // Order counts up within one insert-point group. Example: EQ A at 0, voltage at 1,
                // EQ B at 2, EQ C at 3 and peak at 4 gives A BelowTheOutputLimiter/First, B
                // AboveTheRmsClipLimiter/First and C AboveTheRmsClipLimiter/First+1.
                order++;
            }

        m_isUpdatingDynEq = false;
    }

    private void updatePositionsFromModel()
    {
        // Skipped while updateDynamicEqPositionAndOrder is writing, because each of its writes
        // raises a change event that routes back here.
        if ( m_isUpdatingDynEq ) return;

        // Groups dynamic EQ cards by insert point, then places each group in its slot of the fixed
        // chain, sorted by order. A card whose insert point is none of the three handled values
        // keeps its previous PositionIndex.
        var paramList = getAllCards().OfType<DraggableDynEqBlock>().GroupBy( x => x.Model.InsertPoint.EditableState ).ToList();
        // Example: one dynamic EQ above the RMS clip limiter and all limiters present gives
        // voltage 0, EQ 1, peak 2, clip 3, power 4, current 5.
        var defaultPos = 0;

        /*Above the output Limiter - - DynEq*/
        var fsHighPass = paramList.FirstOrDefault( x => x.Key == DynamicEqFilterInsertPoint.BelowTheOutputLimiter );
        if ( fsHighPass != null )
            foreach ( var filter in fsHighPass.OrderBy( x => x.Model.Order.EditableState ) )
            {
                filter.PositionIndex = defaultPos;
                defaultPos++;
            }

        /*Voltage Limiter*/
        safeSetPosition( VoltageLimiter, defaultPos );
        // The counter advances even when the card is null, so a missing limiter leaves a gap in
        // the indices.
        defaultPos++;

        /*Above Peak Limiter- DynEq*/
        var lightening = paramList.FirstOrDefault( x => x.Key == DynamicEqFilterInsertPoint.AboveTheRmsClipLimiter );
        if ( lightening != null )
            foreach ( var dynEq in lightening.OrderBy( x => x.Model.Order.EditableState ) )
            {
                dynEq.PositionIndex = defaultPos;
                defaultPos++;
            }

        /*Peak Limiter*/
        safeSetPosition( PeakLimiter, defaultPos );
        defaultPos++;

        /*Above clipping Limiter- DynEq*/
        var oor = paramList.FirstOrDefault( x => x.Key == DynamicEqFilterInsertPoint.AboveTheClipLimiter );
        if ( oor != null )
            foreach ( var dynEq in oor.OrderBy( x => x.Model.Order.EditableState ) )
            {
                dynEq.PositionIndex = defaultPos;
                defaultPos++;
            }

        /*ClipLimiter*/
        safeSetPosition( ClipLimiter, defaultPos );
        defaultPos++;

        /*PowerLimiterProcessingBlock*/
        safeSetPosition( PowerLimiter, defaultPos );
        defaultPos++;

        /*CurrentLimiterProcessingBlock*/
        safeSetPosition( CurrentLimiter, defaultPos );
    }

    /// <summary>
    /// Removes exactly the handlers OnModelAssigned added. The copy helper is reached through a
    /// static Instance, so a handler left on its Copied event would keep this view model
    /// referenced.
    /// </summary>
    protected override void DisposeComponents()
    {
        if ( Model != null )
        {
            if ( Model.DynamicEq != null )
            {
                // Walks the filters of every layer, matching the subscriptions made in
                // OnModelAssigned.
                foreach ( var dynamicEQParametricFilter in Model.DynamicEq.Layers.SelectMany(x => x.Filters).OfType<DynamicEqParametricFilter>() )
                {
                    dynamicEQParametricFilter.Order.PropertyChanged -= Order_PropertyChanged;
                    dynamicEQParametricFilter.InsertPoint.PropertyChanged -= InsertPoint_PropertyChanged;
                    dynamicEQParametricFilter.IsVisible.PropertyChanged -= IsVisibleOnPropertyChanged;
                }
            }
            Model.PowerLimiter.IsVisible.PropertyChanged -= IsVisibleOnPropertyChanged;
            Model.CurrentLimiter.IsVisible.PropertyChanged -= IsVisibleOnPropertyChanged;
            Model.CurrentClamp.IsVisible.PropertyChanged -= IsVisibleOnPropertyChanged;
            Model.ClipLimiter.IsVisible.PropertyChanged -= IsVisibleOnPropertyChanged;
            Model.RMSLimiter.IsVisible.PropertyChanged -= IsVisibleOnPropertyChanged;
            Model.PeakLimiter.IsVisible.PropertyChanged -= IsVisibleOnPropertyChanged;
        }
        
        IoC.Get<IOemLoginManager>().WorkspaceChanged -= onOnWorkspaceChanged;
        LimitersCopyPasteHelper.Instance.Copied -= OnLimitersCopied;
        base.DisposeComponents();
    }

    protected override void OnModelAssigned()
    {
        base.OnModelAssigned();

        // Removing before adding keeps a single workspace handler when a model is assigned more
        // than once.
        IoC.Get<IOemLoginManager>().WorkspaceChanged -= onOnWorkspaceChanged;
        IoC.Get<IOemLoginManager>().WorkspaceChanged += onOnWorkspaceChanged;

        Model.PowerLimiter.IsVisible.PropertyChanged += IsVisibleOnPropertyChanged;
        Model.CurrentLimiter.IsVisible.PropertyChanged += IsVisibleOnPropertyChanged;
        Model.CurrentClamp.IsVisible.PropertyChanged += IsVisibleOnPropertyChanged;
        Model.ClipLimiter.IsVisible.PropertyChanged += IsVisibleOnPropertyChanged;
        Model.RMSLimiter.IsVisible.PropertyChanged += IsVisibleOnPropertyChanged;
        Model.PeakLimiter.IsVisible.PropertyChanged += IsVisibleOnPropertyChanged;

        // Derives the initial card order from the filters' stored insert points and orders.
        updatePositionsFromModel();

        if ( Model.DynamicEq != null )
        {
            // Subscribes the filters of all layers, while the cards cover only the first three
            // filters of the first layer.
            foreach ( var dynamicEQParametricFilter in Model.DynamicEq.Layers.SelectMany(x => x.Filters).OfType<DynamicEqParametricFilter>() )
            {
                dynamicEQParametricFilter.Order.PropertyChanged += Order_PropertyChanged;
                dynamicEQParametricFilter.InsertPoint.PropertyChanged += InsertPoint_PropertyChanged;
                dynamicEQParametricFilter.IsVisible.PropertyChanged += IsVisibleOnPropertyChanged;
            }
        }

        // Runs after every visibility subscription so the initial counts match the current model.
        refreshAvailableCardCount();
        LimitersCopyPasteHelper.Instance.Copied += OnLimitersCopied;
        updateCanPaste();
    }

    public void AddDynamicEQ()
    {
        // Picks the first hidden slot in DynamicEq1, DynamicEq2, DynamicEq3 order; when all three
        // are visible, nothing happens.
        var eqToShow = getAllCards().OfType<DraggableDynEqBlock>()
                                    .FirstOrDefault( c => !c.Model.IsVisible.EditableState );
        if ( eqToShow == null )
            return;

        eqToShow.Model.Reset();
        eqToShow.Model.IsVisible.EditableState = true;
        // The filter is reset, shown and placed in the group after the voltage card. These writes
        // may raise the handlers above; the two calls below then rebuild the positions and
        // renumber the orders as consecutive values.
        eqToShow.Model.InsertPoint.EditableState = DynamicEqFilterInsertPoint.AboveTheRmsClipLimiter;

        Model.HideDynamicEqWarning.EditableState = false;

        updatePositionsFromModel();
        updateDynamicEqPositionAndOrder();
    }

    public void CalculateRMSPeakAndClip()
    {
        // Opens a calculator view seeded with the power, current and clip limiter models.
        IoC.Get<IWindowManagerEx>().ShowViewFromViewModel( this, new LimiterCalculatorViewModel( PowerLimiter.Model, CurrentLimiter.Model, ClipLimiter.Model ), null, null, true );
    }

    public bool CanMove( IDraggableLimiterCard source, IDraggableLimiterCard target )
    {
        // Limiter cards may be dropped on any card.
        if ( !(source is DraggableDynEqBlock _) ) 
            return true;

        // Dynamic EQ cards cannot take the power or current slot. On the clip card they are
        // accepted only when moving up from below it, which Move resolves by placing them before
        // the clip card. updatePositionsFromModel has no dynamic EQ slot after the clip card.
        if ( target == PowerLimiter || target == CurrentLimiter )
            return false;

        return target != ClipLimiter || source.PositionIndex > target.PositionIndex;
    }

    public void CopyLimiters()
    {
        LimitersCopyPasteHelper.Instance.Copy( Model );
    }

    public void EnableCurrentLimiter()
    {
        CurrentLimiter.Model.IsVisible.EditableState = true;
    }

    public void EnableTruePowerLimiter()
    {
        PowerLimiter.Model.IsVisible.EditableState = true;
    }

    public void Loaded()
    {
        setupView();
    }

    public void Move( IDraggableLimiterCard source, IDraggableLimiterCard target )
    {
        // Dropping a card on itself, or on a target CanMove refuses, does nothing.
        if ( source == target || !CanMove( source, target ) ) 
            return;

        var orderedCards = getAllCards().Where( x => x != null )
                                        .Where( x => x != source )
                                        .OrderBy( x => x.PositionIndex )
                                        .ToList();

        var tempPos = 0;
        // Read before the loop, because the target is among the renumbered cards and its index
        // changes there.
        var finalPos = target.PositionIndex;

        foreach ( var orderedCard in orderedCards )
        {
            // Renumbers the other cards from 0, skipping the target's old slot, which the source
            // then takes. Example: A0 B1 C2 D3 with D dropped on B gives A0 D1 B2 C3; A dropped on
            // C gives B0 C1 A2 D3.
            if ( tempPos == finalPos )
                tempPos++;

            orderedCard.PositionIndex = tempPos;

            tempPos++;
        }

        source.PositionIndex = finalPos;

        // Writes the new order back to the filters; even a move among limiter cards alone can
        // change which group a dynamic EQ falls into.
        updateDynamicEqPositionAndOrder();
    }

    public void PasteLimiters()
    {
        LimitersCopyPasteHelper.Instance.Paste( Model );
    }


    /// <summary>
    /// Card wrapper for one dynamic EQ filter, adding the drag state and position that Move and
    /// updatePositionsFromModel work with.
    /// </summary>
    public class DraggableDynEqBlock : DynamicEQFilterViewModel, IDraggableLimiterCard
    {
        /// <summary>
        /// The two drag flags are only stored and announced to bindings; no method of the outer
        /// view model reads them.
        /// </summary>
        private bool m_isDraggingOverFromAbove;
        private bool m_isDraggingOverFromBelow;
        private int m_positionIndex;

        public bool IsDraggingOverFromAbove
        {
            get => m_isDraggingOverFromAbove;
            set
            {
                if ( value != m_isDraggingOverFromAbove )
                {
                    m_isDraggingOverFromAbove = value; 
                    OnPropertyChanged( nameof( IsDraggingOverFromAbove ) );
                }
            }
        }

        public bool IsDraggingOverFromBelow
        {
            get => m_isDraggingOverFromBelow;
            set
            {
                if ( value != m_isDraggingOverFromBelow )
                {
                    m_isDraggingOverFromBelow = value; 
                    OnPropertyChanged( nameof( IsDraggingOverFromBelow ) );
                }
            }
        }

        /// <summary>
        /// PropertyChanged fires only when the value differs, so renumbering a card to its current
        /// index raises no event.
        /// </summary>
        public int PositionIndex
        {
            get => m_positionIndex;
            set
            {
                if ( m_positionIndex == value ) 
                    return;

                m_positionIndex = value;
                OnPropertyChanged( nameof( PositionIndex ) );
            }
        }

        /// <summary>
        /// Visibility of the wrapped filter, read by refreshAvailableCardCount.
        /// </summary>
        public IEditableComponent<bool> Visible => Model.IsVisible;
    }

    /// <summary>
    /// Same card contract for a limiter processing block, used by the voltage, peak, power and
    /// current cards.
    /// </summary>
    public class DraggableLimiterBlock : LimiterProcessingBlockViewModel, IDraggableLimiterCard
    {
        private bool m_isDraggingOverFromAbove;
        private bool m_isDraggingOverFromBelow;
        private int m_positionIndex;

        public bool IsDraggingOverFromAbove
        {
            get => m_isDraggingOverFromAbove;
            set
            {
                if ( value != m_isDraggingOverFromAbove )
                {
                    m_isDraggingOverFromAbove = value;
                    OnPropertyChanged( nameof( IsDraggingOverFromAbove ) );
                }
            }
        }

        public bool IsDraggingOverFromBelow
        {
            get => m_isDraggingOverFromBelow;
            set
            {
                if ( value != m_isDraggingOverFromBelow )
                {
                    m_isDraggingOverFromBelow = value;
                    OnPropertyChanged( nameof( IsDraggingOverFromBelow ) );
                }
            }
        }

        public int PositionIndex
        {
            get => m_positionIndex;
            set
            {
                if ( m_positionIndex == value ) 
                    return;

                m_positionIndex = value;
                OnPropertyChanged( nameof( PositionIndex ) );
            }
        }

        public IEditableComponent<bool> Visible => Model.IsVisible;
    }

    /// <summary>
    /// Contract shared by every card in getAllCards; PositionIndex is the only ordering key, and a
    /// lower value comes earlier in the chain.
    /// </summary>
    public interface IDraggableLimiterCard
    {
        bool IsDraggingOverFromAbove { get; set; }
        bool IsDraggingOverFromBelow { get; set; }
        int PositionIndex { get; set; }
        IEditableComponent<bool> Visible { get; }
    }
}
