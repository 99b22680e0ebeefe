/*
 * Converts colours between RGB and the HSV and HSL models. Each model has a small mutable holder
 * class. RGB values are 0–255, hue is 0–360, and saturation, value and lightness are scaled to
 * 0–255 rather than 0–1. Each conversion first normalises channels to 0–1 floats, works in float,
 * and truncates back to int with a cast, so a round trip can drift by a unit. The two directions
 * of each model are meant to be used as a pair: RgbToHsv with HsvToRgb, and RgbToHsl with
 * HslToRgb.
 */
using System;
using System.Drawing;
using System.Linq;

namespace RptBuild
{
    public class ColorHelper
    {
        #region RGB-HSV

        /// <summary>
        /// Holds hue in 0–360 and S and V in 0–255, but only the property setters clamp. The
        /// constructor stores its arguments unchecked, so out-of-range values passed to it survive
        /// until a setter is used.
        /// </summary>
        public class ColorHSV
        {
            private int _h = 0;
            private int _s = 0;
            private int _v = 0;

            public ColorHSV(int h, int s, int v)
            {
                _h = h;
                _s = s;
                _v = v;
            }

            public int H
            {
                get { return _h; }
                // Clamps into 0..360. For example, 400 becomes 360 and -5 becomes 0.
                set { _h = value; _h = _h > 360 ? 360 : _h; _h = _h < 0 ? 0 : _h; }
            }

            public int S
            {
                get { return _s; }
                set { _s = value; _s = _s > 255 ? 255 : _s; _s = _s < 0 ? 0 : _s; }
            }

            public int V
            {
                get { return _v; }
                set { _v = value; _v = _v > 255 ? 255 : _v; _v = _v < 0 ? 0 : _v; }
            }
        }

        /// <summary>
        /// The constructor writes the fields directly, so only values set through R, G or B are
        /// clamped to 0..255.
        /// </summary>
        public class ColorRGB
        {
            private int _r = 0;
            private int _g = 0;
            private int _b = 0;

            public ColorRGB(int r, int g, int b)
            {
                _r = r;
                _g = g;
                _b = b;
            }

            public int R
            {
                get { return _r; }
                set { _r = value; _r = _r > 255 ? 255 : _r; _r = _r < 0 ? 0 : _r; }
            }

            public int G
            {
                get { return _g; }
                set { _g = value; _g = _g > 255 ? 255 : _g; _g = _g < 0 ? 0 : _g; }
            }

            public int B
            {
                get { return _b; }
                set { _b = value; _b = _b > 255 ? 255 : _b; _b = _b < 0 ? 0 : _b; }
            }

            /// <summary>
            /// Color.FromArgb throws if a channel lies outside 0..255, which is possible when
            /// out-of-range values came in through the constructor.
            /// </summary>
            public Color GetColor()
            {
                return Color.FromArgb(_r, _g, _b);
            }
        }

        /// <summary>
        /// RGB转HSV
        /// </summary>
        /// <param name="rgb">RGB颜色</param>
        /// <returns>HSV颜色</returns>
        public static ColorHSV RgbToHsv(ColorRGB rgb)
        {
            float min, max, delta, fH, fS, fV;
            float r = (rgb.R * 1.0f) / 255;
            float g = (rgb.G * 1.0f) / 255;
            float b = (rgb.B * 1.0f) / 255;

            // delta is reused as scratch for the two-way min and max before it ends up holding
            // max(r,g).
            delta = Math.Min(r, g);
            min = Math.Min(delta, b);

            delta = Math.Max(r, g);
            max = Math.Max(delta, b);

            fH = 0;
            // Grey (max equals min) has no defined hue, so 0 is used. The branches below pick the
            // 60-degree sector from whichever channel is largest; the +360 keeps red-dominant hues
            // with b greater than g positive. For example, pure green (0,255,0) gives
            // 60*(0-0)/1+120 = 120.
            if (max == min)
            {
                fH = 0;
            }
            else if (max == r && g >= b)
            {
                fH = 60 * (g - b) * 1.0f / (max - min) + 0;
            }
            else if (max == r && g < b)
            {
                fH = 60 * (g - b) * 1.0f / (max - min) + 360;
            }
            else if (max == g)
            {
                fH = fH = 60 * (b - r) * 1.0f / (max - min) + 120;
            }
            else if (max == b)
            {
                fH = fH = 60 * (r - g) * 1.0f / (max - min) + 240;
            }

            // Black (max 0) would divide by zero, so its saturation is fixed at 0.
            if (max == 0)
            {
                fS = 0;
            }
            else
            {
                fS = (max - min) * 1.0f / max;
            }

            fV = max;

            // Scales S and V back to 0..255 and truncates. For example, pure red (255,0,0) yields
            // HSV(0,255,255).
            return new ColorHSV((int)fH, (int)(fS * 255), (int)(fV * 255));
        }

        /// <summary>
        /// HSV转RGB
        /// </summary>
        /// <param name="hsv">HSV颜色</param>
        /// <returns>RGB颜色</returns>
        public static ColorRGB HsvToRgb(ColorHSV hsv)
        {
            // Hue 360 is the same as 0 but would make the sector index 6. Writing 359 through the
            // setter changes the caller's object.
            if (hsv.H == 360)
                hsv.H = 359;

            float fR = 0, fG = 0, fB = 0;
            // With zero saturation the colour is grey, and V is used directly as each 0..255
            // channel.
            if (hsv.S == 0)
            {
                return new ColorRGB(hsv.V, hsv.V, hsv.V);
            }
            else
            {
                float fS1 = (hsv.S * 1.0f) / 255;
                float fV1 = (hsv.V * 1.0f) / 255;

                // H is the 60-degree sector index and f is the fractional position inside it. p, q
                // and t are the standard HSV intermediates that the switch assigns to channels per
                // sector. For example, HSV(0,255,255) gives f=0, p=0 and t=0, so sector 0 returns
                // (255,0,0).
                int H = (int)((hsv.H * 1.0f) / 60);
                int h = hsv.H;
                float f = (h * 1.0f) / 60 - H;
                float p = fV1 * (1 - fS1);
                float q = fV1 * (1 - f * fS1);
                float t = fV1 * (1 - (1 - f) * fS1);

                switch (H)
                {
                    case 0:
                        fR = fV1;
                        fG = t;
                        fB = p;
                        break;
                    case 1:
                        fR = q;
                        fG = fV1;
                        fB = p;
                        break;
                    case 2:
                        fR = p;
                        fG = fV1;
                        fB = t;
                        break;
                    case 3:
                        fR = p;
                        fG = q;
                        fB = fV1;
                        break;
                    case 4:
                        fR = t;
                        fG = p;
                        fB = fV1;
                        break;
                    case 5:
                        fR = fV1;
                        fG = p;
                        fB = q;
                        break;
                    // Reached only when H is outside 0..359, which can happen through the
                    // unclamped constructor. All channels then stay 0.
                    default:
                        break;
                }

                fR = fR * 255;
                fG = fG * 255;
                fB = fB * 255;

                // Brings each channel back into 0..255 by stepping it by 255 before the int cast.
                while (fR > 255)
                    fR -= 255;
                while (fR < 0)
                    fR += 255;
                while (fG > 255)
                    fG -= 255;
                while (fG < 0)
                    fG += 255;
                while (fB > 255)
                    fB -= 255;
                while (fB < 0)
                    fB += 255;

                return new ColorRGB((int)fR, (int)fG, (int)fB);
            }
        }
        #endregion

        #region HSL-RGB

        /// <summary>
        /// Like ColorHSV, only the setters clamp: H to 0..360, S and L to 0..255.
        /// </summary>
        public class ColorHSL
        {
            private int _h = 0;
            private int _s = 0;
            private int _l = 0;

            public ColorHSL(int h, int s, int l)
            {
                _h = h;
                _s = s;
                _l = l;
            }

            public int H
            {
                get { return _h; }
                set { _h = value; _h = _h > 360 ? 360 : _h; _h = _h < 0 ? 0 : _h; }
            }

            public int S
            {
                get { return _s; }
                set { _s = value; _s = _s > 255 ? 255 : _s; _s = _s < 0 ? 0 : _s; }
            }

            public int L
            {
                get { return _l; }
                set { _l = value; _l = _l > 255 ? 255 : _l; _l = _l < 0 ? 0 : _l; }
            }
        }

        /// <summary>
        /// RGB转HSL
        /// </summary>
        /// <param name="rgb">RGB颜色</param>
        /// <returns>HSL颜色</returns>
        public static ColorHSL RgbToHsl(ColorRGB rgb)
        {
            float min, max, delta, fH, fS, fL;
            float r = (rgb.R * 1.0f) / 255;
            float g = (rgb.G * 1.0f) / 255;
            float b = (rgb.B * 1.0f) / 255;

            // Min, max and hue are computed exactly as in RgbToHsv, so both models give the same
            // hue for a colour.
            delta = Math.Min(r, g);
            min = Math.Min(delta, b);

            delta = Math.Max(r, g);
            max = Math.Max(delta, b);

            fH = 0;
            if (max == min)
            {
                fH = 0;
            }
            else if (max == r && g >= b)
            {
                fH = 60 * (g - b) * 1.0f / (max - min) + 0;
            }
            else if (max == r && g < b)
            {
                fH = 60 * (g - b) * 1.0f / (max - min) + 360;
            }
            else if (max == g)
            {
                fH = fH = 60 * (b - r) * 1.0f / (max - min) + 120;
            }
            else if (max == b)
            {
                fH = fH = 60 * (r - g) * 1.0f / (max - min) + 240;
            }

            // Lightness is the midpoint of the largest and smallest channel.
            fL = 0.5f * (max + min);

            fS = 0f;
            // Black and grey get zero saturation, which also avoids dividing by zero when L is 0.
            // Otherwise the divisor is 2L below one half and 2-2L from one half up. For example,
            // (255,0,0) gives L=0.5 and S=1/(2-1)=1, so the result is HSL(0,255,127).
            if (fL == 0f || max == min)
                fS = 0f;
            else if (0f < fL && fL < 0.5)
                fS = (max - min) / (fL * 2);
            else if (fL >= 0.5)
                fS = (max - min) / (2 - 2 * fL);

            return new ColorHSL((int)fH, (int)(fS * 255), (int)(fL * 255));
        }

        /// <summary>
        /// Converts back by building two bounds, temp1 and temp2, from L and S. Each channel's hue
        /// is offset by +1/3, 0 and -1/3 of a turn, and the piecewise ramp in the loop maps each
        /// offset to a level between those bounds.
        /// </summary>
        public static ColorRGB HslToRgb(ColorHSL hsl)
        {
            float r = 0, g = 0, b = 0;
            float s = (hsl.S * 1.0f) / 255;
            float l = (hsl.L * 1.0f) / 255;
            // Zero saturation means grey: every channel equals L.
            if (s == 0)
            {
                r = l;
                g = l;
                b = l;
            }
            else
            {
                float temp1, temp2;
                // temp2 is the upper bound of the channel range and temp1 the lower one, mirrored
                // around L.
                if (l < 0.5f)
                    temp2 = l * (1.0f + s);
                else
                    temp2 = l + s - l * s;
                temp1 = 2 * l - temp2;

                float t3;
                float[] fTemp = new float[3];
                float[] rgb = new float[3];

                float h = (hsl.H * 1.0f) / 360;

                // Each hue offset is wrapped once into 0..1. One step is enough because h lies in
                // 0..1 for clamped input.
                t3 = h + 1.0f / 3;
                if (t3 < 0)
                    t3++;
                if (t3 > 1)
                    t3--;
                fTemp[0] = t3;

                t3 = h;
                if (t3 < 0)
                    t3++;
                if (t3 > 1)
                    t3--;
                fTemp[1] = t3;

                t3 = h - 1.0f / 3;
                if (t3 < 0)
                    t3++;
                if (t3 > 1)
                    t3--;
                fTemp[2] = t3;

                // For each channel: rising ramp below 1/6, flat at temp2 below 1/2, falling ramp
                // below 2/3, otherwise temp1. Example: HSL(0,255,127) gives l≈0.498, temp2≈0.996
                // and temp1=0. Red at 1/3 hits the flat part and green at 0 hits the ramp start
                // (0), so the result is about (253,0,0), short of 255 because L was truncated
                // earlier.
                for (int n = 0; n < 3; n++)
                {
                    if (fTemp[n] * 6 < 1)
                        rgb[n] = temp1 + (temp2 - temp1) * 6 * fTemp[n];
                    else if (fTemp[n] * 2 < 1)
                        rgb[n] = temp2;
                    else if (fTemp[n] * 3 < 2)
                        rgb[n] = temp1 + (temp2 - temp1) * (2.0f / 3 - fTemp[n]) * 6;
                    else
                        rgb[n] = temp1;
                }

                r = rgb[0]; //RGB
                g = rgb[1];
                b = rgb[2];
            }

            // No wrapping is done here, unlike HsvToRgb. Channels are scaled and truncated only.
            r = r * 255;
            g = g * 255;
            b = b * 255;
            return new ColorRGB((int)r, (int)g, (int)b);
        }

        #endregion
    }
}
