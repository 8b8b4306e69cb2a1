using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DalroVio.Controls
{
    /// <summary>
    /// Mixer-style slider. Derived faders reach the track of the template through <see cref="m_track"/>.
    /// </summary>
    public class Fader : Slider
    {
        private const string PART_TRACK = "PART_Track";

        /// <summary>
        /// The track of the template; null until the template is applied or when it has none.
        /// </summary>
        protected Track m_track;

        static Fader()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Fader), new FrameworkPropertyMetadata(typeof(Fader)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            m_track = GetTemplateChild(PART_TRACK) as Track;
        }
    }
}
