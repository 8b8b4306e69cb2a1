using DalroVio.Graphics;
using DalroVio.Graphics.Media;
using Xunit;

namespace Armonia.Tests.Graphics
{
    public class ConvertersTests
    {
        [Fact]
        public void PointsRectsAndColorsGoThroughTheirText()
        {
            Assert.Equal("1.5,-2", new PointConverter().ConvertToInvariantString(new Point(1.5, -2)));
            Assert.Equal(new Point(1.5, -2), new PointConverter().ConvertFromInvariantString(" 1.5 , -2"));
            Assert.Equal(new Rect(10, -24, 24990, 48), new RectConverter().ConvertFromInvariantString("10,-24,24990,48"));
            Assert.Equal(Rect.Empty, new RectConverter().ConvertFromInvariantString(new RectConverter().ConvertToInvariantString(Rect.Empty)));
            Assert.Equal("#805F9EA0", new ColorConverter().ConvertToInvariantString(Color.FromArgb(0x80, 0x5F, 0x9E, 0xA0)));
            Assert.Equal(Color.CadetBlue, new ColorConverter().ConvertFromInvariantString("#5f9ea0"));
        }

        [Theory]
        [InlineData(typeof(PointConverter), "1;2")]
        [InlineData(typeof(RectConverter), "1,2,3")]
        [InlineData(typeof(ColorConverter), "5F9EA0")]
        [InlineData(typeof(ColorConverter), "#12345")]
        public void MalformedTextIsRefused(Type converter, string text)
        {
            var c = (System.ComponentModel.TypeConverter)Activator.CreateInstance(converter);
            Assert.Throws<FormatException>(() => c.ConvertFromInvariantString(text));
        }

        [Fact]
        public void ARectOfNegativeSizeIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new RectConverter().ConvertFromInvariantString("0,0,-1,2"));
        }
    }
}
