namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    using System.Collections.Generic;
    using System.ComponentModel;

    using DalroVio.Collections.Threading;
    using DalroVio.CurvesOperations.Interfaces;
    using DalroVio.MVVM;
    using DalroVio.MVVM.Windows.Collections;

    /// <summary>
    /// Provides a robust environment for objects that support EQ custom curves
    /// </summary>
    public interface IProvideCustomCurves : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets a bindable collection of EQ curves that are available to be selected
        /// </summary>
        ReadOnlyCaliburnBindableCollection<ICustomCurve> CustomCurves { get; }

        /// <summary>
        /// Gets a bindable collection of EQ curves that are selected
        /// </summary>
        ReadOnlyCaliburnBindableCollection<ICustomCurve> SelectedCustomCurves { get; }

        /// <summary>
        /// Gets the only selected EQ curve.
        /// Returns NULL if no or more that one custom curve is selected
        /// </summary>
        ICustomCurve SelectedCustomCurve { get; }

        /// <summary>
        /// Gets the EQ curve for last selected EQ to facilitate quick switch to bypath and back
        /// </summary>
        ThreadSafeObservableDictionary<string, IBaseCurve> LastEqCurves { get; }

        /// <summary>
        /// Gets or sets the last select EQ identifier
        /// </summary>
        string LastSelectedEqId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether EQ can be changed for this object
        /// </summary>
        bool IsEqInteractionEnabled { get; set; }

        /// <summary>
        /// Gets or sets the reason why EQ cannot be changed
        /// </summary>
        string EqInteractionDisabledReason { get; set; }

        /// <summary>
        /// Adds a custom curve
        /// </summary>
        /// <param name="curve">The custom curve</param>
        void AddCustomCurve(ICustomCurve curve);

        /// <summary>
        /// Removes a custom curve
        /// </summary>
        /// <param name="curve">The custom curve</param>
        void RemoveCustomCurve(ICustomCurve curve);

        /// <summary>
        /// Remove a range of custom curves
        /// </summary>
        /// <param name="curves">The range of custom curves to sequentially remove</param>
        void RemoveCustomCurve(IEnumerable<ICustomCurve> curves);

        /// <summary>
        /// Selects a custom curve
        /// </summary>
        /// <param name="curve">The custom curve</param>
        void SelectCustomCurve(ICustomCurve curve);

        /// <summary>
        /// Selects a range of custom curves
        /// </summary>
        /// <param name="curves">The range of custom curves to sequentially select</param>
        void SelectCustomCurveRange(IEnumerable<ICustomCurve> curves);

        /// <summary>
        /// Deselects a custom curve
        /// </summary>
        /// <param name="curve">The custom curve</param>
        void DeselectCustomCurve(ICustomCurve curve);

        /// <summary>
        /// Deselects a range of custom curves
        /// </summary>
        /// <param name="curves">The range of custom curves to sequentially deselect</param>
        void DeselectCustomCurveRange(IEnumerable<ICustomCurve> curves);

        /// <summary>
        /// Deselects all custom curves
        /// </summary>
        void DeselectAllCustomCurves();
    }
}
