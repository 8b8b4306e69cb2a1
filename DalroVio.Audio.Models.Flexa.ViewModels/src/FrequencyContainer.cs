/*
 * Holds a value range (Min 10, Max 25000) and a space-separated tick list for binding; each setter
 * raises its own change notification only when the value differs.
 */
using System;
using DalroVio.BaseImplementations;

namespace DalroVio.Audio.Models.Flexa.ViewModels;

public class FrequencyContainer : PropertyChangedBase
{
    #region fields

    private int m_Max = 25000;

    private int m_Min = 10;

    /// <summary>
    /// The ticks step by tens below 100, hundreds below 1000, and so on; changing Min or Max does
    /// not update them.
    /// </summary>
    private string m_Ticks =
        "10 20 30 40 50 60 70 80 90 100 200 300 400 500 600 700 800 900 1000 2000 3000 4000 5000 6000 7000 8000 9000 10000 20000 25000";

    #endregion

    #region public properties

    public int Max
    {
        get => m_Max;
        set
        {
            if (m_Max == value) return;
            m_Max = value;
            OnPropertyChanged(nameof(Max));
        }
    }

    public int Min
    {
        get => m_Min;
        set
        {
            if (m_Min == value) return;
            m_Min = value;
            OnPropertyChanged(nameof(Min));
        }
    }

    public string Ticks
    {
        get => m_Ticks;
        set
        {
            // The comparison is ordinal, so a value that differs only in letter case still counts
            // as a change.
            if (String.Equals(m_Ticks, value, StringComparison.Ordinal)) return;
            m_Ticks = value;
            OnPropertyChanged(nameof(Ticks));
        }
    }

    #endregion
}
