/*
 * Ink stroke that draws itself twice: first a wider copy in an outline colour, then itself with
 * its own attributes on top, so the line looks framed. The outline size follows the stroke's width
 * and height. Its colour comes from the same property-data key that the live renderer reads. When
 * no colour is found there, the outline stays transparent.
 */
using System;
using System.Linq;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Input;

namespace CustomClass
{
    public class StrokeCustomized : Stroke
    {
        // 輪郭の描画属性
        private static DrawingAttributes borderDrawingAttributes;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="stylusPoints"></param>
        public StrokeCustomized(StylusPointCollection stylusPoints)
            : base(stylusPoints)
        {
            // The field is static, so all instances share one object and each constructor replaces
            // it. DrawCore sets every field it changes before each draw.
            borderDrawingAttributes = new DrawingAttributes();
            borderDrawingAttributes.Color = Colors.Transparent;
        }

        /// <summary>
        /// 描く時の処理
        /// </summary>
        /// <param name="drawingContext"></param>
        /// <param name="drawingAttributes"></param>
        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {           
            // This is the same widening as the live renderer, applied to height and width
            // separately. A value of 10 gives 15, and 3 gives 5 (half is 1.5, raised to 2).
            borderDrawingAttributes.Height = drawingAttributes.Height + Math.Min(Math.Max(drawingAttributes.Height / 2, 2), 15);
            borderDrawingAttributes.Width = drawingAttributes.Width + Math.Min(Math.Max(drawingAttributes.Width / 2, 2), 15);
            borderDrawingAttributes.FitToCurve = drawingAttributes.FitToCurve;
            // Resetting on every draw stops the colour of a previously drawn stroke from carrying
            // over when this stroke has no matching data.
            borderDrawingAttributes.Color = Colors.Transparent;

            SetBorderColor(drawingAttributes);

            // The outline is drawn first, then the stroke itself on top of it.
            base.DrawCore(drawingContext, borderDrawingAttributes);
            base.DrawCore(drawingContext, drawingAttributes);
        }

        private void SetBorderColor(DrawingAttributes drawingAttributes)
        {
            Guid GuidDwgAttBorderColor = new Guid(MyPhotoEditor.Properties.Resources.GuidDwgAttBorderColor);

            // Unlike the live renderer there is no fallback colour. An absent key, a value that is
            // not a string, or an unknown name leaves the outline transparent.
            if (drawingAttributes.ContainsPropertyData(GuidDwgAttBorderColor))
            {
                object obj = drawingAttributes.GetPropertyData(GuidDwgAttBorderColor);

                if (obj is string)
                {
                    if ((string)obj == MyPhotoEditor.Properties.Resources.BorderColorTransparent)
                    {
                        borderDrawingAttributes.Color = Colors.Transparent;
                        return;
                    }

                    if ((string)obj == MyPhotoEditor.Properties.Resources.BorderColorBlack)
                    {
                        borderDrawingAttributes.Color = Colors.Black;
                        return;
                    }

                    if ((string)obj == MyPhotoEditor.Properties.Resources.BorderColorWhite)
                    {
                        borderDrawingAttributes.Color = Colors.White;
                        return;
                    }
                }
            }
        }
    }
}
