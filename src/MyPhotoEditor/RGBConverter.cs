/*
 * Converts between RGB channel values and HSV. ConvertToHSV returns hue in degrees and saturation
 * and value as fractions, with -1 marking a hue or saturation that is undefined. ConvertFromHSV
 * takes such a triple and returns channels rounded to integers. It turns any saturation that is
 * zero or below straight into grey.
 */
using System;

namespace MyPhotoEditor
{
    class RGBConverter
    {
        public RGBConverter()
        { 
        
        }

        /// <summary>
        /// RGBをHSVに変換する
        /// </summary>
        /// <param name="R">赤</param>
        /// <param name="G">緑</param>
        /// <param name="B">青</param>
        public double[] ConvertToHSV(int R, int G, int B)
        {
            double H = 0;
            double S = 0;
            double V = 0;

            // RGBの最大値と最小値を求める
            int max = 0;
            int min = 1;
            int r_MaxOrMin = -1;

            // Ties go to R first, then to G, and this also chooses the hue formula below. Example:
            // R=255, G=255, B=0 uses the R case, 60*(255-0)/255 = 60.
            if (R >= G && R >= B)
            {
                max = R;
                r_MaxOrMin = 0;
            }
            else if (G >= R && G >= B)
            {
                max = G;
                r_MaxOrMin = 1;
            }
            else
            {
                max = B;
                r_MaxOrMin = 2;
            }

            if (R <= G && R <= B)
            {
                min = R;
            }
            else if (G <= R && G <= B)
            {
                min = G;
            }
            else
            {
                min = B;
            }

            // Hue is -1 for black and for any grey (max == min), where there is no colour angle.
            if (max == 0)
            {
                H = -1;
            }
            else if (max == min)
            {
                H = -1;
            }
            else
            {
                switch (r_MaxOrMin)
                { 
                    case 0:
                        // Computed in floating point, so R=255, G=128, B=0 gives 30.1, not 30.
                        H = 60.0 * (G - B) / (max - min);
                        break;
                    case 1:
                        H = 60.0 * (B - R) / (max - min) + 120;
                        break;
                    case 2:
                        H = 60.0 * (R - G) / (max - min) + 240;
                        break;
                }

                // Only the R case can give a negative result. R=255, G=0, B=255 gives -60, which
                // is wrapped to 300.
                while (H >= 360)
                {
                    H -= 360;
                }
                
                while (H < 0)
                {
                    H += 360;
                }
            }

            // S is -1 only for black, and otherwise (max-min)/max in the range 0..1. V expects
            // channels in the range 0..255.
            if (max == 0)
            {
                S = -1;
            }
            else
            {
                S = ((double)max - min) / max;
            }
            V = max / 255.0;

            return new double[] { H, S, V};
        }

        /// <summary>
        /// HSVをRGBに変換する
        /// </summary>
        /// <param name="H">色相</param>
        /// <param name="S">彩度</param>
        /// <param name="V">明度</param>
        /// <returns></returns> 
        public int[] ConvertFromHSV(double H, double S, double V)
        {
            double r = 0.0;
            double g = 0.0;
            double b = 0.0;
            int hi = 0;
            double f = 0.0, p = 0.0, q = 0.0, t = 0.0;

            // This branch handles both markers from ConvertToHSV. Black (S=-1) and grey (S=0) come
            // back as r=g=b=V, so the undefined hue of -1 is never used.
            if (S == 0 || S < 0)
            {
                r = g = b = V;
            }
            else
            {
                // hi picks the 60-degree sector and f the position inside it. H must lie in
                // [0,360), because a hi outside 0..5 matches no case and leaves r, g and b at 0.
                // Example: H=300, S=1, V=1 gives hi=5, f=0, p=0 and q=1, which yields 255, 0, 255.
                hi = (int)System.Math.Floor(H / 60);
                f = H / 60 - hi;
                p = V * (1 - S);
                q = V * (1 - f * S);
                t = V * (1 - (1 - f) * S);

                switch (hi)
                {
                    case 0:
                        r = V;
                        g = t;
                        b = p;
                        break;
                    case 1:
                        r = q;
                        g = V;
                        b = p;
                        break;
                    case 2:
                        r = p;
                        g = V;
                        b = t;
                        break;
                    case 3:
                        r = p;
                        g = q;
                        b = V;
                        break;
                    case 4:
                        r = t;
                        g = p;
                        b = V;
                        break;
                    case 5:
                        r = V;
                        g = p;
                        b = q;
                        break;
                }
            }

            // Nothing is clamped, so a V above 1 gives channel values above 255.
            r = r * 255.0;
            g = g * 255.0;
            b = b * 255.0;

            // Rounded, so a colour converted to HSV and back comes back as itself.
            return new int[] { (int)Math.Round(r), (int)Math.Round(g), (int)Math.Round(b)};
        }
    }
}
