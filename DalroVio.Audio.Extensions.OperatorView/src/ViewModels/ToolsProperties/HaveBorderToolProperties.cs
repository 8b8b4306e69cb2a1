/*
 * Shows one border toggle for the selected tools that have a border property. Setup dims the
 * toggle to 0.3 when the tools disagree. When they agree, it copies the common value. It also sets
 * the caption from the localization table. Changing BoolValue writes the value to each tool that
 * differs and restores full opacity.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DalroVio.Audio.Extensions.OperatorView.Localization;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties
{
    [Export]
    public class HaveBorderToolProperties : GenericToolProperties, IConfigure<IHaveBorderProperty>
    {
        #region Private Fields
        private bool m_boolValue;
        private string m_boolValueText;
        private double m_opacityValue;
        #endregion

        #region Public Properties        
        public IEnumerable<IHaveBorderProperty> Tools
        {
            get { return SelectedTools.Select(s => (IHaveBorderProperty)s); }
        }

        public bool BoolValue
        {
            get { return m_boolValue; }
            set
            {
                m_boolValue = value;
                // Only tools whose value differs are written, so Setup's copy-back changes
                // nothing.
                Tools.ForEach(f => { if (f.BoolValue != value) { f.BoolValue = value; } });
                // An explicit choice ends the mixed state, so the dimmed opacity is cleared before
                // the view is told of the new value.
                OpacityValue = 1;
                NotifyOfPropertyChange(() => BoolValue);
            }
        }

        public string BoolValueText
        {
            get { return m_boolValueText; }
            set
            {
                // Skips the notification when the caption is unchanged, as on repeated Setup
                // calls.
                if (value == m_boolValueText) return;
                m_boolValueText = value;
                NotifyOfPropertyChange(() => BoolValueText);
            }
        }

        public double OpacityValue
        {
            get { return m_opacityValue; }
            set
            {
                m_opacityValue = value;
                NotifyOfPropertyChange(() => OpacityValue);
            }
        }
        #endregion

        #region Public Methods

        public override void Setup()
        {
            var same = Tools.Select(s => s.BoolValue).AllTheSame();
            OpacityValue = same ? 1 : 0.3;
            if (same)
            {
                // First throws if no tools are selected.
                BoolValue = Tools.First().BoolValue;
            }
            BoolValueText = LocalizationTable.PROPERTIES_Border;
        }
        #endregion

    }
}
