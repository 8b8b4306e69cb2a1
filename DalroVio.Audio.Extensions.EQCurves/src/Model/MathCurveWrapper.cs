/*
 * Wraps a curve list item for math operations and keeps its raw curve, from which each read of
 * Curve builds a new result: a clone, whose points are replaced by the EQ interaction result when
 * EqInteract is set, then trimmed to the raw curve's LFDisplay to HFDisplay range. IsSelected and
 * SelectionIndex raise a property change only when the value really changes.
 */
using Caliburn.Micro;
using DalroVio.CurvesOperations;
using DalroVio.CurvesOperations.Interfaces;

namespace DalroVio.Audio.Extensions.EQCurves.Model;

public class MathCurveWrapper : BaseMathWrapper<CurveListItem>
{
    private readonly ICustomCurve m_rawCurve;

    public ICustomCurve RawCurve => m_rawCurve;

    public IBaseCurve Curve
    {
        get
        {
            // Because the result is rebuilt on every get, it follows the raw curve's current flags
            // and display range.
            var curve = m_rawCurve.Clone();
            if (m_rawCurve.EqInteract)
            {
                var eqCurve = CurvesManager.Istance.CalculateEqInteraction(m_rawCurve);
                curve.SetPoints(eqCurve.Magnitude.Points, eqCurve.Phase.Points, eqCurve.Coherence.Points);
            }

            CurvesMath.Trim(curve, m_rawCurve.LFDisplay, m_rawCurve.HFDisplay);
            return curve;
        }
    }

    private bool m_isSelected;
    public bool IsSelected
    {
        get { return m_isSelected; }
        set
        {
            if (value == m_isSelected) return;
            m_isSelected = value;
            OnPropertyChanged();
        }
    }

    private int m_selectionIndex;
    public int SelectionIndex
    {
        get { return m_selectionIndex; }
        set
        {
            if (value == m_selectionIndex) return;
            m_selectionIndex = value;
            OnPropertyChanged();
        }
    }

    public MathCurveWrapper(CurveListItem curve) : base(curve)
    {
        m_rawCurve = curve.Curve;
        // The fields are set directly here, so construction raises no change notifications; the
        // index starts at -1.
        m_selectionIndex = -1;
        m_isSelected = false;
    }
}
