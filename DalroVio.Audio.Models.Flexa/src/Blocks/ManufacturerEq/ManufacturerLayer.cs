using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.Flexa.Blocks.ManufacturerEq
{
    /// <summary>
    /// One category layer (A, B or C) of the manufacturer equalizer: the raised-cosine shelf filters
    /// the equalizer generates, up to the category's filter count.
    /// </summary>
    public class ManufacturerLayer : DynamicLayer, DalroVio.Audio.Windows.Interfaces.IHaveManufacturerEqCategoryInfo
    {
        public ManufacturerLayer(string blockDesc, string blockId, int? id, int filterPerLayer, IComponentContainer parent)
            : base(blockDesc, blockId, id, null, filterPerLayer, parent)
        {
            CurvesFiles = new ObservableDictionary<string, ManufacturerEqCurveFile>();

            ActiveCurve = new EditableComponent<string>(this, new StateDetails<string>(ManufacturerEqCurveFile.FLAT_NAME))
            {
                Name = nameof(ActiveCurve)
            };
            AddComponent(ActiveCurve);

            // As a routing layout's category starts: FLAT by default, flat allowed.
            DefaultCurve = new EditableComponent<string>(this, new StateDetails<string>(ManufacturerEqCurveFile.FLAT_NAME))
            {
                Name = nameof(DefaultCurve)
            };
            AddComponent(DefaultCurve);

            FlatCurveAvailable = new EditableComponent<bool>(this, new StateDetails<bool>(true))
            {
                Name = nameof(FlatCurveAvailable)
            };
            AddComponent(FlatCurveAvailable);
        }

        /// <summary>
        /// The curve the speaker preset makes the category's default.
        /// </summary>
        public EditableComponent<string> DefaultCurve { get; }

        /// <summary>
        /// Whether the speaker preset lets the category be flat (no curve).
        /// </summary>
        public EditableComponent<bool> FlatCurveAvailable { get; }

        bool DalroVio.Audio.Windows.Interfaces.IHaveManufacturerEqCategoryInfo.FlatCurveAvailable => FlatCurveAvailable.EditableState;

        int DalroVio.Audio.Windows.Interfaces.IHaveManufacturerEqCategoryInfo.MaxFiltersCount => MaxFiltersNumber;

        string DalroVio.Audio.Windows.Interfaces.IHaveManufacturerEqCategoryInfo.DefaultCurve => DefaultCurve.EditableState;

        System.Collections.Generic.IReadOnlyDictionary<string, ManufacturerEqCurveFile> DalroVio.Audio.Windows.Interfaces.IHaveManufacturerEqCategoryInfo.CurvesFiles => CurvesFiles;

        /// <summary>
        /// The name of the category's active curve file (FLAT: no curve).
        /// </summary>
        public EditableComponent<string> ActiveCurve { get; }

        /// <summary>
        /// The curve files the loaded speaker preset offers for the category, by name.
        /// </summary>
        public ObservableDictionary<string, ManufacturerEqCurveFile> CurvesFiles { get; }

        /// <summary>
        /// Makes the curve the category's active one: the category's filters are replaced by the
        /// curve file's status (a flat curve, or none, leaves the category without filters).
        /// </summary>
        public void LoadCurveFile(ManufacturerEqCurveFile curve)
        {
            RemoveAllFilters();

            var status = curve?.Status?.Status;
            if (status != null)
            {
                SetStatus(status);
            }

            ActiveCurve.EditableState = curve?.Name ?? string.Empty;
        }
    }
}
