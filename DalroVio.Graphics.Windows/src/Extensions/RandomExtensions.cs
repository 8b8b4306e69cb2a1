/*
 * Builds a WPF solid colour brush from a colour that the core library's NextColor picks.
 */
using System;
using PrivomexColor = DalroVio.Graphics.Media.Color; using PrivomexRandomExtensions = DalroVio.Graphics.Extensions.RandomExtensions;
using WpfBrush = System.Windows.Media.Brush;
using WpfSolidBrush = System.Windows.Media.SolidColorBrush;

namespace DalroVio.Graphics.Windows.Extensions
{
    public static class RandomExtensions
    {
        public static WpfSolidBrush NextBrush(this Random random)
        {
            // NextColor is called as a static method through the alias because only the alias, not
            // its namespace, is imported here. Each call makes a new brush.
            return new WpfSolidBrush(PrivomexRandomExtensions.NextColor(random).ToWpfColor());
        }
    }
}
