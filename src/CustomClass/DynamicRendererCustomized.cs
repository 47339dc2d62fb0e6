/*
 * Draws live ink while the pen moves, as a line with a wider outline behind it. OnStylusDown and
 * OnStylusUp clear the stored points and the previous end marker. Each OnDraw call adds the new
 * points and drops the oldest ones in pairs, so only the recent part of the stroke is redrawn. It
 * then strokes the outline path and the line path over it. The outline colour comes from
 * DrawingAttributes property data when that names one of three colours, and otherwise from
 * BorderColor. The pens are per thread, so OnDraw rebuilds them when they are missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input.StylusPlugIns;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Ink;
using System.Windows.Controls;

namespace CustomClass
{
    public class DynamicRendererCustomized : DynamicRenderer
    {
        // 描画の線の色、太さ
        [ThreadStatic]
        private static Pen penFill;

        // 描画の輪郭の色、太さ
        [ThreadStatic]
        private static Pen penBorder;

        // 点の配列
        List<Point> listPoints;

        // 1個前の点の位置
        Point ptPrePos;

        // ユーザ定義のボーダの色（描画スレッドのペンにはOnDrawで渡す）
        Color colorBorder = Colors.Transparent;

        /// <summary>
        /// ユーザ定義のボーダの色を設定する
        /// </summary>
        public Color BorderColor
        {
            // The pens are per thread, so the colour is kept in a field that OnDraw gives to the
            // pen of the drawing thread. A border colour in the DrawingAttributes still wins.
            get { return colorBorder; }
            set { colorBorder = value; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public DynamicRendererCustomized()
        {
            // 線の色、太さを決める
            penFill = new Pen(Brushes.Black, 10);
            penFill.StartLineCap = PenLineCap.Round;
            penFill.EndLineCap = PenLineCap.Round;
            penFill.LineJoin = PenLineJoin.Round;

            // ボーダの色、太さを決める
            penBorder = new Pen(Brushes.Transparent, 20);
            penBorder.StartLineCap = PenLineCap.Round;
            penBorder.EndLineCap = PenLineCap.Round;
            penBorder.LineJoin = PenLineJoin.Round;

            // 各値を初期化
            listPoints = new List<Point>();
            // (-1,-1) marks that nothing has been drawn yet. OnDraw skips pruning while either
            // coordinate equals -1.
            ptPrePos = new Point(-1, -1);
        }

        // ペンが下に来る時
        protected override void OnStylusDown(RawStylusInput rawStylusInput)
        {
            // 値を初期化
            listPoints.Clear();
            // Clearing at both pen down and pen up keeps the points of one stroke out of the path
            // of the next stroke.
            ptPrePos = new Point(-1, -1);

            // 基本の処理を実行
            base.OnStylusDown(rawStylusInput);
        }

        // ペンを上げる時
        protected override void OnStylusUp(RawStylusInput rawStylusInput)
        {
            // 値を初期化
            listPoints.Clear();
            ptPrePos = new Point(-1, -1);

            // 基本の処理を実行
            base.OnStylusUp(rawStylusInput);
        }

        // 描く時
        protected override void OnDraw(DrawingContext drawingContext, StylusPointCollection stylusPoints, Geometry geometry, Brush fillBrush)
        {
            // 線の色、太さはインクキャンバスの色、太さと同等になるように設定
            if (penFill == null)
            {
                // ThreadStatic fields start as null on every thread except the one that ran the
                // constructor. OnDraw can run on such a thread, so it builds the same round-capped
                // pen here.
                penFill = new Pen(Brushes.Black, 10);
                penFill.StartLineCap = PenLineCap.Round;
                penFill.EndLineCap = PenLineCap.Round;
                penFill.LineJoin = PenLineJoin.Round;
            }
            // Brush and width are read again on every call from fillBrush and
            // DrawingAttributes.Width, so a change of ink colour or size shows on the next drawn
            // part. Height is not used.
            penFill.Brush = fillBrush;
            penFill.Thickness = DrawingAttributes.Width;

            // ボーダの太さは、太さに依って処理を行う
            if (penBorder == null)
            {
                penBorder = new Pen(Brushes.Transparent, 20);
                penBorder.StartLineCap = PenLineCap.Round;
                penBorder.EndLineCap = PenLineCap.Round;
                penBorder.LineJoin = PenLineJoin.Round;
            }
            // The outline is wider by half the line width, clamped to the range 2..15. A width of
            // 10 gives 15, a width of 2 gives 4 (1 raised to 2), and a width of 40 gives 55 (20
            // capped at 15).
            penBorder.Thickness = penFill.Thickness + Math.Min(Math.Max(penFill.Thickness / 2, 2), 15);

            // 色を設定する
            SetBorderColor();

            int i;
            int j;

            // 点が配列の中に存在しない時、配列に追加する
            for (i = 0; i < stylusPoints.Count; i++)
            {
                // Contains checks against every point kept so far, not only the last one, so an
                // exact repeat of any stored position is skipped.
                if (!(listPoints.Contains((Point)stylusPoints[i])))
                {
                    listPoints.Add((Point)stylusPoints[i]);
                }
            }

            // 点が多すぎる場合は、処理が遅くなるので、余分の点を除去する
            if ((ptPrePos.X != -1) && (ptPrePos.Y != -1) && (listPoints.Count >= 3))
            {
                // PreDist is how far the newest point has moved from the end point of the previous
                // call.
                double PreDist = System.Math.Sqrt(System.Math.Pow(listPoints[listPoints.Count - 1].X - ptPrePos.X, 2)
                                                  + System.Math.Pow(listPoints[listPoints.Count - 1].Y - ptPrePos.Y, 2));

                // CurDist is the distance from the newest point to the third kept point (index 2).
                double CurDist = System.Math.Sqrt(System.Math.Pow(listPoints[listPoints.Count - 1].X - listPoints[2].X, 2)
                                                  + System.Math.Pow(listPoints[listPoints.Count - 1].Y - listPoints[2].Y, 2));
                
                // The oldest points are removed two at a time while the third point lies farther
                // from the new end than the last move plus half the outline width. The count check
                // always leaves at least three points. Example: outline 15 and PreDist 3 give a
                // limit of 10.5. If point 2 is 12 away, points 0 and 1 are removed and the point
                // that becomes index 2 is tested next.
                while ((CurDist > PreDist + penBorder.Thickness / 2) && (listPoints.Count >= 5))
                {
                    listPoints.RemoveAt(0);
                    listPoints.RemoveAt(0);

                    CurDist = System.Math.Sqrt(System.Math.Pow(listPoints[listPoints.Count - 1].X - listPoints[2].X, 2)
                                                  + System.Math.Pow(listPoints[listPoints.Count - 1].Y - listPoints[2].Y, 2));
                }
            }

            // 前回の位置を更新する
            ptPrePos = listPoints[listPoints.Count - 1];

            // The path joins the kept points in order with straight line segments.
            PathFigure myPathFigure = new PathFigure();
            myPathFigure.StartPoint = listPoints[0];
            for (j = 0; j < listPoints.Count; j++)
            {
                myPathFigure.Segments.Add(new LineSegment(listPoints[j], true));
            }

            // パスの集合
            PathGeometry myPathGeometry = new PathGeometry();
            myPathGeometry.Figures.Add(myPathFigure);

            // 指定した経路を塗る
            GeometryDrawing aGeometryDrawing = new GeometryDrawing(Brushes.Transparent, penFill, myPathGeometry);

            // double-roundを実現するために、輪郭を描きます。
            // The outline follows the same path as the line, so it surrounds the line on curves.
            drawingContext.DrawGeometry(Brushes.Transparent, penBorder, myPathGeometry);
            
            // This is drawn after the outline, so the line sits on top of it.
            drawingContext.DrawDrawing(aGeometryDrawing);
        }

        private void SetBorderColor()
        {
            // This key has to match the one that writes the border colour into the
            // DrawingAttributes. When the key is absent or the value is unknown, the BorderColor
            // colour is used.
            Guid GuidDwgAttBorderColor = new Guid(MyPhotoEditor.Properties.Resources.GuidDwgAttBorderColor);

            // The Guid constructor throws FormatException if the resource string is not a valid
            // GUID. The matches below are exact, case-sensitive string comparisons.
            if (DrawingAttributes.ContainsPropertyData(GuidDwgAttBorderColor))
            {
                object obj = DrawingAttributes.GetPropertyData(GuidDwgAttBorderColor);

                // A value that is not a string gets the same treatment as an unknown name and
                // falls through to colorBorder.
                if (obj is string)
                {
                    if ((string)obj == MyPhotoEditor.Properties.Resources.BorderColorTransparent)
                    {
                        penBorder.Brush = new SolidColorBrush(Colors.Transparent);
                        return;
                    }

                    if ((string)obj == MyPhotoEditor.Properties.Resources.BorderColorBlack)
                    {
                        penBorder.Brush = new SolidColorBrush(Colors.Black);
                        return;
                    }

                    if ((string)obj == MyPhotoEditor.Properties.Resources.BorderColorWhite)
                    {
                        penBorder.Brush = new SolidColorBrush(Colors.White);
                        return;
                    }
                }
            }

            penBorder.Brush = new SolidColorBrush(colorBorder);
        }

    }
}
