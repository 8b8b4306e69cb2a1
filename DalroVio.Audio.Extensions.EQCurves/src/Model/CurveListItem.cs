#region Using Directives

using System.ComponentModel;
using System.Windows.Documents;
using DalroVio.Audio.Extensions.EQCurves.Curves;
using DalroVio.Audio.Extensions.EQCurves.Interfaces;
using DalroVio.BaseImplementations;

#endregion

namespace DalroVio.Audio.Extensions.EQCurves.Model
{
    /// <summary>
    /// Container for <see cref="ImportedEQCurve"/>.
    /// </summary>
    public class CurveListItem : BaseListItem, IVisibilityManaged
    {
        #region BaseListItem members

        /// <summary>
        /// The ListItem name.  Also the name of <see cref="Curve"/>.
        /// </summary>
        public override string Name
        {
            // The name is kept only on the curve, so renaming the item renames the curve.
            get { return Curve.Name; }

            set { Curve.Name = value; }
        }

        #endregion

        /// <summary>
        /// The imported EQ Curve contained by the CurveListItem.
        /// </summary>
        public ImportedEQCurve Curve { get; private set; }

        /// <summary>
        /// Constructor for Curve List Item.
        /// </summary>
        /// <param name="curve">The <see cref="ImportedEQCurve"/> to contain.</param>
        public CurveListItem(ImportedEQCurve curve)
        {
            Curve = curve;
            // The handler keeps this item attached to the curve until DisposeManagedResources
            // removes it.
            Curve.PropertyChanged += Curve_PropertyChanged;
        }

        private void Curve_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Name changes are forwarded; a null or empty PropertyName, which means all
            // properties changed, would throw here or be ignored.
            if (e.PropertyName.Equals("Name")) OnPropertyChanged("Name");
        }

        #region Disposable Members

        protected override void DisposeManagedResources()
        {
            // Unsubscribe before base cleanup so a disposed item no longer raises Name changes.
            Curve.PropertyChanged -= Curve_PropertyChanged;
            base.DisposeManagedResources();
        }
        #endregion

        #region IVisibilityManaged

        /// <summary>
        /// Saves the current curve visibility on the instance.
        /// </summary>
        /// <param name="visibilityToSet">The visibility desired for the curve.</param>
        public void StoreVisibility(bool visibilityToSet)
        {
            // Visibility is stored on the curve rather than on this item, so it persists with the
            // curve.
            Curve.StoreVisibility(visibilityToSet);
        }

        /// <summary>
        /// Restores the visibility of the curve that was previously stored.
        /// </summary>
        public void RestoreVisibility()
        {
            Curve.RestoreVisibility();
        }
        #endregion
    }
}
