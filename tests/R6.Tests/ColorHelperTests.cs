/*
 * Checks ColorHelper's conversions: an RGB to HSV round trip within a small tolerance, and the HSL
 * saturation of pure red.
 */
using RptBuild;
using Xunit;

namespace R6.Tests
{
    public class ColorHelperTests
    {
        [Fact]
        public void RgbToHsvAndBackGivesTheSameColour()
        {
            var rgb = new ColorHelper.ColorRGB(200, 120, 40);
            ColorHelper.ColorHSV hsv = ColorHelper.RgbToHsv(rgb);
            ColorHelper.ColorRGB back = ColorHelper.HsvToRgb(hsv);
            // The conversions truncate, so each channel may drift by a few steps.
            Assert.InRange(back.R, 196, 204);
            Assert.InRange(back.G, 116, 124);
            Assert.InRange(back.B, 36, 44);
        }

        [Fact]
        public void PureRedIsFullySaturatedInHsl()
        {
            // Saturation is expected on a 0 to 255 scale, so full saturation reads 255.
            Assert.Equal(255, ColorHelper.RgbToHsl(new ColorHelper.ColorRGB(255, 0, 0)).S);
        }
    }
}
