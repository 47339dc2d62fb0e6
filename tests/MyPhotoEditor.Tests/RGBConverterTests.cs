using MyPhotoEditor;
using Xunit;

namespace MyPhotoEditor.Tests
{
    // RGBConverter carries the HSV correction and the red-eye correction.
    public class RGBConverterTests
    {
        private readonly RGBConverter converter = new RGBConverter();

        [Fact]
        public void GreyAndBlackHaveNoHueAndComeBackGrey()
        {
            Assert.Equal(new double[] { -1, 0, 128 / 255.0 }, converter.ConvertToHSV(128, 128, 128));
            Assert.Equal(new double[] { -1, -1, 0 }, converter.ConvertToHSV(0, 0, 0));

            Assert.Equal(new[] { 0, 0, 0 }, converter.ConvertFromHSV(-1, -1, 0));
            Assert.Equal(new[] { 51, 51, 51 }, converter.ConvertFromHSV(200, 0, 0.2));
            Assert.Equal(new[] { 51, 51, 51 }, converter.ConvertFromHSV(200, -0.5, 0.2));
        }

        [Fact]
        public void RedMaxHueBelowZeroWrapsAround()
        {
            // 60 * (0 - 51) / 255 = -12
            Assert.Equal(348, converter.ConvertToHSV(255, 0, 51)[0]);
        }

        [Theory]
        [InlineData(0, 255, 0, 0)]
        [InlineData(60, 255, 255, 0)]
        [InlineData(120, 0, 255, 0)]
        [InlineData(180, 0, 255, 255)]
        [InlineData(240, 0, 0, 255)]
        [InlineData(300, 255, 0, 255)]
        public void ConvertFromHSVCoversSixHueSectors(double hue, int red, int green, int blue)
        {
            Assert.Equal(new[] { red, green, blue }, converter.ConvertFromHSV(hue, 1, 1));
        }

        [Fact]
        public void OrdinaryColoursComeBackUnchanged()
        {
            int[][] arrNamed = { new[] { 200, 120, 40 }, new[] { 10, 200, 90 }, new[] { 255, 128, 0 } };
            foreach (int[] rgb in arrNamed)
            {
                double[] hsv = converter.ConvertToHSV(rgb[0], rgb[1], rgb[2]);
                Assert.Equal(rgb, converter.ConvertFromHSV(hsv[0], hsv[1], hsv[2]));
            }

            // Every fifth level of each component.
            for (int r = 0; r <= 255; r += 5)
            {
                for (int g = 0; g <= 255; g += 5)
                {
                    for (int b = 0; b <= 255; b += 5)
                    {
                        double[] hsv = converter.ConvertToHSV(r, g, b);
                        Assert.Equal(new[] { r, g, b }, converter.ConvertFromHSV(hsv[0], hsv[1], hsv[2]));
                    }
                }
            }
        }
    }
}
