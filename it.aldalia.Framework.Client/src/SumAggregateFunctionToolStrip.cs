/*
 * A status-strip label that sums a named column over a set of rows. ClearState resets the total,
 * AddRow adds each row's value read through PropertyNavigator, and Compute shows the total through
 * LabelText and returns it.
 */
using System;
using System.Windows.Forms;
using it.aldalia.Util;

namespace it.aldalia.Framework.Client
{
    class SumAggregateFunctionToolStrip : ToolStripStatusLabel, IAggregateFunction
    {
        /// <summary>
        /// The {0} placeholder receives the sum, so 12.5 shows as "Sum: 12.5" formatted with the
        /// current culture.
        /// </summary>
        private string _labelText = "Sum: {0}";
        private decimal sum;
        private string _columnName;

        public string LabelText
        {
            get { return _labelText; }
            set { _labelText = value; }
        }

        public string ColumnName
        {
            get { return _columnName; }
            set { _columnName = value; }
        }

        public SumAggregateFunctionToolStrip()
        {
            AggregateFunctionStylesHelper.ApplyCommonAggregationLabelStyle(this);
        }

        public void AddRow(object data)
        {
            // Convert.ToDecimal turns null into 0 and throws for values it cannot convert, such as
            // non-numeric strings.
            decimal value = Convert.ToDecimal(PropertyNavigator.GetPropertyValue(data,_columnName));
            sum += value;
        }

        public void ClearState()
        {
            sum = 0;
        }

        public object Compute()
        {
            this.Text = string.Format(_labelText, sum);            

            return sum;
        }
    }
}
