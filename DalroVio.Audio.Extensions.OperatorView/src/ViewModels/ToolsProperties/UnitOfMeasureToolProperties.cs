/*
 * Property panel for the selected designer tools that carry a unit of measure, offering ms and m.
 * Setup shows the shared unit when the tools' values agree and lowers OpacityValue to 0.3 when
 * they do not. Choosing a unit writes it to every selected tool.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using DalroVio.Audio.Extensions.OperatorView.Localization;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using Caliburn.Micro;
using DalroVio.Extensions;
using DalroVio.MVVM;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties
{
    [Export]
    public class UnitOfMeasureToolProperties : GenericToolProperties, IConfigure<IHaveUnitOfMeasureProperty>
    {
        #region private fields
        private string m_dropDownText;
        private double m_opacityValue;
        private string m_selectedValue;
        private ObservableCollection<string> m_values;
        #endregion
        #region public properties

        public string SelectedValue
        {
            get
            {
                return m_selectedValue;
            }
            set
            {
                if (value == m_selectedValue)
                    return;
                m_selectedValue = value;
                // Only tools whose value differs are written. Choosing a value restores
                // OpacityValue to 1 even after a mixed selection lowered it.
                Tools.ForEach(i => {
                    if (i.SelectedValue != value)
                        i.SelectedValue = value;
                    });
                OpacityValue = 1;
                NotifyOfPropertyChange(() => SelectedValue);
            }
        }

        /// <summary>
        /// Re-evaluated on each use, so it follows the current selection. Every selected tool must
        /// implement the interface, or the cast throws.
        /// </summary>
        public IEnumerable<IHaveUnitOfMeasureProperty> Tools => SelectedTools.Select(s => (IHaveUnitOfMeasureProperty) s);

        public ObservableCollection<string> Values
        {
            get
            {
                return m_values;
            }
            set
            {
                m_values = value;
                NotifyOfPropertyChange(() => Values);
            }
        }

        public string DropDownText
        {
            get
            {
                return m_dropDownText;
            }
            set
            {
                if (value == m_dropDownText)
                    return;
                m_dropDownText = value;
                NotifyOfPropertyChange(() => DropDownText);
            }
        }

        public double OpacityValue
        {
            get
            {
                return m_opacityValue;
            }
            set
            {
                m_opacityValue = value;
                NotifyOfPropertyChange(() => OpacityValue);
            }
        }
        #endregion
        public UnitOfMeasureToolProperties()
        {
            Values = new ObservableCollection<string>{ "ms", "m"};
            DropDownText = LocalizationTable.PROPERTIES_Unit;
        }

        public override void Setup()
        {
            // When AllTheSame reports the tools' values alike, opacity is 1 and the first tool's
            // value becomes SelectedValue. Otherwise opacity is 0.3 and SelectedValue keeps its
            // previous value.
            var notNull = Tools.Select(s => s.SelectedValue).AllTheSame();
            OpacityValue = notNull ? 1 : 0.3;
            if(notNull)
                SelectedValue = Tools.First().SelectedValue;
        }
    }
}
