/*
 * View model for a popover that combines chosen curves with a math operation. It mirrors the
 * injected item collection as math wrappers and rebuilds them whenever that collection changes.
 * The selection count and the chosen operation decide whether the operation command can run.
 * Running it either registers a live curve over the raw curves or computes a new curve, then
 * stores, caches and registers it. After both paths the selection is cleared, and disposal unhooks
 * both collection handlers.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Extensions.EQCurves.Curves;
using DalroVio.Audio.Extensions.EQCurves.Model;
using DalroVio.BaseImplementations;
using DalroVio.CurvesOperations;
using DalroVio.CurvesOperations.Enums;
using DalroVio.Extensions;
using DalroVio.Windows.Input;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace DalroVio.Audio.Extensions.EQCurves.ViewModels
{
    public class MathPopoverViewModel : DisposablePropertyChangedBase
    {
        private readonly IObservableCollection<BaseListItem> m_sourceCollection;
        private bool m_generateLiveCurve;
        private double m_mergeBandwidth;
        private double m_mergeFrequency;
        private double m_multiplyDivedeNumber;
        private MathOperation m_selectedOperation;
        private bool m_useCoherenceWeight;

        #region Public Properties

        protected IProvideCustomCurves CustomCurvesProvider { get; private set; }

        public BindableCollection<BaseMathWrapper> Curves { get; private set; }

        /// <summary>
        /// Filled by the view; every add or remove raises a change notice for the operation
        /// command, so its enabled state follows the selection count.
        /// </summary>
        public ObservableCollection<MathCurveWrapper> SelectedCurves { get; private set; }

        public MathOperation SelectedOperation
        {
            get { return m_selectedOperation; }
            set
            {
                if (m_selectedOperation == value)
                    return;
                m_selectedOperation = value;
                OnPropertyChanged("SelectedOperation");
                // The command is also announced, so a bound button fetches a fresh command and
                // re-checks the rules for the new operation.
                OnPropertyChanged("DoOperationClickCommand");
            }
        }

        public bool UseCoherenceWeight
        {
            get { return m_useCoherenceWeight; }
            set
            {
                if (m_useCoherenceWeight == value)
                    return;
                m_useCoherenceWeight = value;
                OnPropertyChanged("UseCoherenceWeight");
            }
        }

        public double MergeFrequency
        {
            get { return m_mergeFrequency; }
            set
            {
                if (m_mergeFrequency == value)
                    return;
                // The bandwidth is kept at least 10 below the frequency. From 5000/50, setting 55
                // gives 55-50=5, so the bandwidth becomes 45. The field is written only
                // afterwards, so the bandwidth setter still compares against the old frequency.
                if (value - MergeBandwidth <= 10)
                    MergeBandwidth = value - 10;
                m_mergeFrequency = value;
                OnPropertyChanged("MergeFrequency");
            }
        }

        public double MergeBandwidth
        {
            get { return m_mergeBandwidth; }
            set
            {
                if (m_mergeBandwidth == value)
                    return;
                // With frequency 5000, a request for 4995 gives 5000-4995=5, so it drops to 4990.
                // The result is then clamped to 0..5000.
                if (MergeFrequency - value < 10)
                    value = MergeFrequency - 10;
                if (value < 0)
                    value = 0;
                if (value > 5000)
                    value = 5000;
                m_mergeBandwidth = value;
                OnPropertyChanged("MergeBandwidth");
            }
        }

        public double MultiplyDivedeNumber
        {
            get { return m_multiplyDivedeNumber; }
            set
            {
                if (m_multiplyDivedeNumber == value)
                {
                    return;
                }

                m_multiplyDivedeNumber = value;
                OnPropertyChanged("MultiplyDivedeNumber");
            }
        }

        public bool GenerateLiveCurve
        {
            get { return m_generateLiveCurve; }
            set
            {
                if (m_generateLiveCurve == value)
                    return;
                m_generateLiveCurve = value;
                OnPropertyChanged("GenerateLiveCurve");
            }
        }

        public ICommand DoOperationClickCommand
        {
            // A new command is built on every read, which is why change notices for this property
            // refresh its can-execute state.
            get { return new DelegateCommand<object>(doOperationExecuted, canDoOperation); }
        }

        #endregion Public Properties

        #region Ctor

        public MathPopoverViewModel(IObservableCollection<BaseListItem> items)
        {
            CustomCurvesProvider = IoC.Get<IProvideCustomCurves>();
            this.Curves = new BindableCollection<BaseMathWrapper>();
            this.m_sourceCollection = items;
            this.Curves.AddRange(this.m_sourceCollection.Select(ListItemsUtilities.GetMathWrapper));
            this.m_sourceCollection.CollectionChanged += items_CollectionChanged;
            // Set through the property, so the operation change is also announced.
            this.SelectedOperation = MathOperation.Average;
            this.SelectedCurves = new ObservableCollection<MathCurveWrapper>();
            this.SelectedCurves.CollectionChanged += SelectedCurves_CollectionChanged;
            // These defaults are written to the fields to bypass the setters. Setting a bandwidth
            // of 50 through its setter while the frequency is still 0 would clamp it to 0.
            m_mergeBandwidth = 50;
            m_mergeFrequency = 5000;
            m_useCoherenceWeight = true;
            m_multiplyDivedeNumber = 1;
            m_generateLiveCurve = false;
        }

        #endregion Ctor

        #region Private methods

        /// <summary>
        /// Any change at all rebuilds everything. The selection is cleared first, because it points
        /// at wrappers that are about to be disposed.
        /// </summary>
        private void items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SelectedCurves.Clear();
            Curves.DisposeAllThenClear();
            Curves.AddRange(this.m_sourceCollection.Select(ListItemsUtilities.GetMathWrapper));
        }

        private void SelectedCurves_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("DoOperationClickCommand");
        }

        private bool canDoOperation(object arg)
        {
            return canDoOperation(SelectedOperation);
        }

        /// <summary>
        /// Most operations need two or more curves. Normalize and Divide need exactly one, and any
        /// other operation needs exactly two.
        /// </summary>
        private bool canDoOperation(MathOperation operation)
        {
            switch (operation)
            {
                case MathOperation.Nop:
                case MathOperation.Multiply:
                case MathOperation.AbsoluteValue:
                case MathOperation.Average:
                case MathOperation.Merge:
                    return SelectedCurves.Count >= 2;
                case MathOperation.Normalize:
                case MathOperation.Divide:
                    return SelectedCurves.Count == 1;
                default:
                    return SelectedCurves.Count == 2;
            }
        }

        /// <summary>
        /// Checks the count rule again because it may be called directly. It also does nothing when
        /// any selected curve has no magnitude points.
        /// </summary>
        private void doOperation(MathOperation operation)
        {
            if (!canDoOperation(operation))
                return;
            if (SelectedCurves.Any(selectedCurve => !selectedCurve.Curve.Magnitude.Points.Any()))
                return;
            // With Nop and live mode on, the raw curves are handed to a live curve and nothing is
            // computed or stored.
            if (operation == MathOperation.Nop && GenerateLiveCurve)
            {
                LiveMathOperationCurve curve = new LiveMathOperationCurve(operation, SelectedCurves.Select(x => x.RawCurve).ToArray());
                CustomCurvesProvider.AddCustomCurve(curve);
                ClearSelection();
                return;
            }
            // The computed result is named after the operation, for example "New Average curve".
            // It is then stored, added to the stored cache and registered with the provider, in
            // that order.
            DetailedCurve details = new DetailedCurve(CurvesMath.DoCurvesOperation(SelectedCurves.Select(x => x.Curve).ToList(), operation, UseCoherenceWeight, MergeFrequency, MergeBandwidth, MultiplyDivedeNumber, true), String.Format("New {0} curve", operation));
            var storedCurve = CurvesManager.Istance.StoreCurveFile(details, "");
            CurvesManager.Istance.AddCurveToStoredCache(storedCurve, false);
            CustomCurvesProvider.AddCustomCurve(storedCurve); 
            ClearSelection();
        }

        private void doOperationExecuted(object obj)
        {
            doOperation(SelectedOperation);
        }

        /// <summary>
        /// Clears both the selection list and each wrapper's own flag. Refresh then makes bound
        /// views redraw the flags.
        /// </summary>
        internal void ClearSelection()
        {
            SelectedCurves.Clear();
            foreach (var baseMathWrapper in Curves.OfType<MathCurveWrapper>())
            {
                baseMathWrapper.IsSelected = false;
            }

            Curves.Refresh();
        }

        #endregion Private methods

        #region Overrides

        protected override void DisposeManagedResources()
        {
            // Unhooking from the source collection stops it from calling back into a disposed view
            // model. The wrappers are then disposed.
            m_sourceCollection.CollectionChanged -= items_CollectionChanged;
            this.SelectedCurves.CollectionChanged -= SelectedCurves_CollectionChanged;
            Curves.ForEach(x => x.Dispose());
            base.DisposeManagedResources();
        }

        #endregion Overrides
    }
}
