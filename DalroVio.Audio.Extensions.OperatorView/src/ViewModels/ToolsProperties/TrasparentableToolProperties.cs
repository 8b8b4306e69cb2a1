/*
 * Shows and sets the opacity of the selected tools through a value bounded by Min and Max. Setup
 * seeds the value from the tools when they agree and dims the control when they differ. Changing
 * Value writes the new opacity to every tool.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties
{
    [Export]
    public class TrasparentableToolProperties : GenericToolProperties, IConfigure<IHaveOpacity>
    {
        

        private double m_max;
        public double Max
        {
            get { return m_max;}
            set
            {
                // The equality checks make redundant assignments raise no notification.
                if (value == m_max) return;
                m_max = value;
                NotifyOfPropertyChange(() => Max);
            }
        }

        private double m_min;
        public double Min
        {
            get { return m_min;}
            set
            {
                if (value == m_min) return;
                m_min = value;
                NotifyOfPropertyChange(() => Min);
            }
        }

        private double m_value;
        public double Value
        {
            get { return m_value;}
            set
            {
                // An unchanged value returns early, so it neither touches the tools nor resets
                // OpacityValue.
                if (value == m_value) return;
                m_value = value;
                // The new opacity is pushed to every selected tool, which makes the selection
                // agree, so the control is shown fully opaque.
                Tools.ForEach(f => f.OpacityValue = value);
                OpacityValue = 1d;
                NotifyOfPropertyChange(() => Value);
            }
        }

        public IEnumerable<IHaveOpacity> Tools => SelectedTools.Select(s => (IHaveOpacity)s);

        private double m_opacityValue;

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

        public override void Setup()
        {
            var allSame = Tools.Select(s => s.OpacityValue).AllTheSame();
            // 1 means the tools agree, 0.3 marks a mixed selection.
            OpacityValue = allSame ? 1 : 0.3;

            if(allSame)
            {
                // Assigning Value also writes this opacity back to all tools; the result is
                // unchanged because they already share it.
                Value = Tools.First().OpacityValue;
            }
        // The slider range is fixed at 0.2 to 1 on every Setup, whatever the tools report.
        Max = 1;
        Min = 0.2;

       
    }
    }
}
