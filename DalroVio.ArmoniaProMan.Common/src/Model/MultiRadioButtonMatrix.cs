/*
 * Models a grid of radio-button rows under a list of column headers. Each row records its chosen
 * column in SelectedIndex and raises a change notification when it moves. In exclusive mode,
 * AddRow gives each new row its own column, so headers must be filled before rows are added.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;

namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// Matrix of field and through to organize an inner model over many RadioButton
    /// </summary>
    public class MultiRadioButtonMatrix : PropertyChangedBase
    {
        #region Private Data

        readonly bool m_exclusiveColumn;

        #endregion Private Data

        public MultiRadioButtonMatrix(bool exclusiveColumn)
        {
            m_exclusiveColumn = exclusiveColumn;
            Rows = new List<MultiRadioButtonRow>();
            Header = new List<string>();
        }

        public List<MultiRadioButtonRow> Rows { get; private set; }

        public List<string> Header { get; private set; }

        public void AddRow(MultiRadioButtonRow row)
        {
            if (m_exclusiveColumn)
            {
                // Row n starts on column n, so with 3 headers the fourth AddRow throws, and adding
                // a row before any header throws at once.
                if (Rows.Count >= Header.Count)
                    throw new ArgumentOutOfRangeException(nameof(row),
                        "Cannot have more rows than header in exclusive context");

                if (Rows.Count >= ushort.MaxValue)
                    throw new ArgumentOutOfRangeException(nameof(row),
                        $"Maximum {ushort.MaxValue} rows are allowed");

                // The check above keeps Rows.Count inside the ushort range for this cast.
                row.SelectedIndex = (ushort) Rows.Count;
            }
            else
            {
                row.SelectedIndex = 0;
            }

            Rows.Add(row);
        }
    }

    public class MultiRadioButtonRow : PropertyChangedBase
    {
        private ushort m_selectedIndex;

        public string Content { get; set; }

        public ushort SelectedIndex
        {
            get { return m_selectedIndex; }
            set
            {
                if (m_selectedIndex == value) return;

                m_selectedIndex = value;

                NotifyOfPropertyChange(() => SelectedIndex);
            }
        }
    }
}
