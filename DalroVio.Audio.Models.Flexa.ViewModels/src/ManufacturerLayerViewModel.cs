/*
 * Keeps a manufacturer EQ layer's selected curve file in step with its model in both directions.
 * When the model is assigned, it exposes the layer's curve dictionary for binding, subscribes to
 * the model's active curve and resolves the current selection. Setting ActiveCurve from the UI
 * loads the chosen file into the model. Changes that come from the model only update the property.
 * The subscription is removed on disposal.
 */
using System.ComponentModel;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.Blocks.ManufacturerEq;
using DalroVio.Collections.ObjectModel;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Entities.Components.Base;
using DalroVio.Audio.Windows.RoutingLayout;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class ManufacturerLayerViewModel : GenericProcessingBlockViewModel<ManufacturerLayer>
    {
        ManufacturerEqCurveFile m_activeCurve;
        public ManufacturerEqCurveFile ActiveCurve
        {
            get => m_activeCurve;
            set => SetActiveCurve(value, true);
        }

        public IObservableDictionary<string, ManufacturerEqCurveFile> CurveFiles { get; private set; }

        void ActiveCurve_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only EditableState names the active curve, so other property changes are ignored.
            if (e.PropertyName != "EditableState")
                return;

            UpdateActiveCurve();
        }

        protected override void DisposeComponents()
        {
            var model = Model;
            if (model != null)
            {
                model.ActiveCurve.PropertyChanged -= ActiveCurve_PropertyChanged;
            }

            base.DisposeComponents();
        }

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            CurveFiles = Model.CurvesFiles.AsReadOnlyBindable();

            Model.ActiveCurve.PropertyChanged += ActiveCurve_PropertyChanged;
            UpdateActiveCurve();
        }

        /// <summary>
        /// Stores the curve and raises ActiveCurve only when the reference changes. With loadStatus
        /// true it also pushes the curve to the model through LoadCurveFile. With false, as in
        /// UpdateActiveCurve, a curve read from the model is not loaded back into it.
        /// </summary>
        protected void SetActiveCurve(ManufacturerEqCurveFile value, bool loadStatus)
        {
            if (ReferenceEquals(m_activeCurve, value))
                return;

            m_activeCurve = value;
            OnPropertyChanged(nameof(ActiveCurve));

            var model = Model;
            if (!loadStatus || model == null)
            {
                return;
            }

            model.LoadCurveFile(value);
        }

        public void UpdateActiveCurve()
        {
            var model = Model;
            if (model == null)
            {
                return;
            }

            var key = model.ActiveCurve.EditableState;

            ManufacturerEqCurveFile curve;
            // A null state is looked up as an empty key. An unknown key gives null unless it is
            // "FLAT", which maps to ManufacturerEqCurveFile.Flat.
            if (!model.CurvesFiles.TryGetValue(key ?? "", out curve))
            {
                //Pick flat connect virtual files
                curve = key == "FLAT" ? ManufacturerEqCurveFile.Flat : null;
            }

            SetActiveCurve(curve, false);
        }
    }
}
