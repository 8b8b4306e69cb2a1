/*
 * Declares a concrete meter control. Its static constructor points the default style key at its
 * own type, so WPF looks up a BarMeter style. All behaviour comes from Meter.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio;
using DalroVio.Controls.Converters;
using DalroVio.Extensions;
using DalroVio.Interop;
using System.Windows.Threading;

namespace DalroVio.Controls
{
    public class BarMeter : Meter
    {
        static BarMeter()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BarMeter), new FrameworkPropertyMetadata(typeof(BarMeter)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BarMeter"/> class.
        /// </summary>
        public BarMeter()
        {
            
        }
    }
}
