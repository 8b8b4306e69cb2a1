/*
 * Shows one colour and its description for the selected coloured tools. Setup compares the tools'
 * colours by their string form and dims the editor to 0.3 when they differ. When they agree, it
 * copies the first tool's brush. Assigning ColorValue pushes the brush to the tools and restores
 * full opacity. The description always comes from the first selected tool.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Media;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties
{
    [Export]
    public class HaveColorToolProperties : GenericToolProperties, IConfigure<IHaveColor>
    {
        #region Private Fields
        private SolidColorBrush m_colorValue;
        private string m_colorValueDescription;
        private double m_opacityValue;
        #endregion

        #region Public Properties        
        public IEnumerable<IHaveColor> Tools
        {
            get { return SelectedTools.Select(s => (IHaveColor)s); }
        }

        public SolidColorBrush ColorValue
        {
            get { return m_colorValue; }
            set
            {
                m_colorValue = value;
                // Equals compares the brush objects here, not their colour strings as Setup does,
                // so a different brush with the same colour is still written.
                Tools.ForEach(f => { if (!Equals(value, f.ColorValue)) { f.ColorValue = value; } });
                OpacityValue = 1;
                NotifyOfPropertyChange(() => ColorValue);
            }
        }

        public string ColorValueDescription
        {
            get { return m_colorValueDescription; }
            set
            {
                if (value == m_colorValueDescription) return;
                m_colorValueDescription = value;
                NotifyOfPropertyChange(() => ColorValueDescription);
            }
        }

        public double OpacityValue
        {
            get { return m_opacityValue; }
            set
            {
                // Unlike the other opacity setters in these classes, repeated equal values raise
                // no notification.
                if (value == m_opacityValue) return;
                m_opacityValue = value;
                NotifyOfPropertyChange(() => OpacityValue);
            }
        }
        #endregion

        #region Public Methods

        public override void Setup()
        {
            // The colour string form, such as "#FFFF0000", makes two brushes of the same colour
            // count as equal.
            var same = Tools.Select(s => s.ColorValue.Color.ToString()).AllTheSame();
            OpacityValue = same ? 1 : 0.3;
            if (same)
            {
                ColorValue = Tools.First().ColorValue;
            }
            // Taken from the first tool whether or not the colours agree, so it needs at least one
            // selected tool.
            ColorValueDescription = Tools.First().ColorValueDescription;
        }
        #endregion

    }
}
