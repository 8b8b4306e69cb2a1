/*
 * Holds the curves imported for one featured item, exposes them through the Curves override, and
 * lets the control add and remove entries. Add ignores a curve the collection already contains, so
 * each curve appears at most once. Detaching the feature empties the list.
 */
using System;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Windows;
using DalroVio.Collections.ObjectModel;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Features.ImportedCurves
{
    public class ImportedCurvesFeature : CurvesFeature
    {
        private readonly SimpleObservableCollection<IFilterCurve> m_Curves;

        public override System.Collections.Generic.IEnumerable<IFilterCurve> Curves => m_Curves.AsReadOnlyDispatched();
        



        #region Construction
        public ImportedCurvesFeature(FeatureFactory factory)
            : base(factory)
        {
            m_Curves = new SimpleObservableCollection<IFilterCurve>();
        }
        #endregion


        #region Methods
        public void Add(IFilterCurve curve)
        {
            if (!m_Curves.Contains(curve))
            {
                m_Curves.Add(curve);
            }
        }

        /// <summary>
        /// Returns false and changes nothing when the curve is not in the list.
        /// </summary>
        public bool Remove(IFilterCurve curve)
        {
            return m_Curves.Remove(curve);
        }
        #endregion

        #region Event callbacks
        protected override void OnAttached()
        {
            
        }

        protected override void OnDetached()
        {
            m_Curves.Clear();
        }
        #endregion
    }
}
