/*
 * Turns a text string into rich text lines and draws or measures them on a WPF DrawingContext, a
 * WPF Canvas or a GDI+ Graphics. Every public method starts with CreateLines, which turns
 * line-break tags into "\n", splits the text and takes each line from a shared static cache. Draw
 * and GDIDraw then run an alignment pass that sets DrawStartX on each line, and every draw method
 * stacks lines downward by adding each line's returned height to Y. Cached lines are shared
 * objects, so an alignment pass on one text also changes DrawStartX for any other text with the
 * same line. The cache is static, has no lock, and is shared by all calls and instances.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Point = System.Windows.Point;

namespace RalteTec.WpfForm.WPFCanvasCore
{
    /// <summary>
    /// 不能线程同步
    /// </summary>
    public class KDCTextUtils
    {
        /// <summary>
        /// Set only by the DrawingContext constructor; after the parameterless constructor it stays
        /// null and instance Draw passes it on unchanged.
        /// </summary>
        readonly DrawingContext dc;

        //static
        static readonly Dictionary<string, KDCRichLine> lineCache = new Dictionary<string, KDCRichLine>();

        /// <summary>
        /// 获取不同格式的单行
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        static KDCRichLine CreateLine(string text)
        {
            KDCRichLine line = null;
            // A key can be present with a null value; that entry is removed first because
            // Dictionary.Add throws on an existing key.
            if (lineCache.ContainsKey(text)) {
                line = lineCache[text];
                if (line == null) {
                    lineCache.Remove(text);
                }
            }
            if (line == null) {
                line = new KDCRichLine(text);
                lineCache.Add(text, line);
            }
            return line;
        }
        /// <summary>
        /// 建立k多个单行富文本
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        static List<KDCRichLine> CreateLines(string text)
        {
            List<KDCRichLine> lineList = new List<KDCRichLine>();
            // Empty text gives an empty list, so callers draw nothing and Measure returns 0 by 0;
            // null text throws on Length.
            if (text.Length > 0) {
                //替换换行
                text = text.Replace("<br/>", "\n");
                text = text.Replace("<br>", "\n");
                // Split keeps empty pieces: "a<br>b\n" becomes three lines, "a", "b" and "", and
                // each becomes its own cached line.
                string[] lines = text.Split('\n');
                foreach (string line in lines) {
                    KDCRichLine cline = CreateLine(line);
                    lineList.Add(cline);
                }
            }
            return lineList;
        }

        /// <summary>
        /// 计算每行DrawStartX
        /// </summary>
        /// <param name="lines"></param>
        static void MeasureDrawStartX(List<KDCRichLine> lines)
        {
            //得到都大多宽
            KDCAlign firstAlign = KDCAlign.Left;//第一个对齐方式
            // The alignment of the first text run of the first line is used for every line; if
            // there are no lines or no runs, the lines are left-aligned.
            if (lines.Count > 0) {
                var textList = lines[0].GetTextList();
                if (textList.Count > 0) {
                    firstAlign = textList[0].Align;
                }
            }
            // Both loops are needed because every offset depends on the widest line. Example:
            // widths 100 and 60 with Center give the narrow line an X of 50 - 30 = 20; Right gives
            // 40; the widest line gets 0.
            double allMaxWidth = double.MinValue;
            foreach (var line in lines) {
                var size = line.Measure();
                allMaxWidth = Math.Max(allMaxWidth, size.Width);
            }
            //更新画的开始offset（对齐）
            foreach (var line in lines) {
                var size = line.Measure();
                if (firstAlign == KDCAlign.Center) {
                    double x = allMaxWidth / 2 - size.Width / 2;
                    if (x < 0) {
                        x = 0;
                    }
                    line.DrawStartX = (float)x;
                }
                else if (firstAlign == KDCAlign.Right) {
                    double x = allMaxWidth - size.Width;
                    if (x < 0) {
                        x = 0;
                    }
                    line.DrawStartX = (float)x;
                }
                else {
                    line.DrawStartX = 0;
                }
            }
        }
        /// <summary>
        /// Same alignment rule as MeasureDrawStartX, but widths come from MeasureGDI(scale), so
        /// DrawStartX is in the scaled GDI units.
        /// </summary>
        static void MeasureGDIDrawStartX(List<KDCRichLine> lines, float scale)
        {
            //得到都大多宽
            var firstAlign = KDCAlign.Left;//第一个对齐方式
            if (lines.Count > 0) {
                var textList = lines[0].GetTextList();
                if (textList.Count > 0) {
                    firstAlign = textList[0].Align;
                }
            }
            double allMaxWidth = double.MinValue;
            foreach (var line in lines) {
                var size = line.MeasureGDI(scale);
                allMaxWidth = Math.Max(allMaxWidth, size.Width);
            }
            //更新画的开始offset（对齐）
            foreach (var line in lines) {
                var size = line.MeasureGDI(scale);
                if (firstAlign == KDCAlign.Center) {
                    double x = allMaxWidth / 2 - size.Width / 2;
                    if (x < 0) {
                        x = 0;
                    }
                    line.DrawStartX = (float)x;
                }
                else if (firstAlign == KDCAlign.Right) {
                    double x = allMaxWidth - size.Width;
                    if (x < 0) {
                        x = 0;
                    }
                    line.DrawStartX = (float)x;
                }
                else {
                    line.DrawStartX = 0;
                }
            }
        }
        public static void Draw(DrawingContext context, string text, Point point)
        {
            // point is a struct passed by value, so moving Y down here does not change the
            // caller's point.
            var lines = CreateLines(text);
            MeasureDrawStartX(lines);
            foreach (var line in lines) {
                var size = line.DrawInPoint(context, point);
                point.Y += size.Height;
            }
        }

        public static void DrawNode(DrawingContext context, string text, Point point)
        {
            var lines = CreateLines(text);
            // No alignment pass runs here; X is moved by 0.2 and a 1-unit gap is left after each
            // line. Example: two 12-high lines start at Y and Y + 13.
            point.X += 0.2f;
            foreach (var line in lines) {
                var size = line.DrawNodeInPoint(context, point);
                point.Y += size.Height + 1;
            }
        }

        /// <summary>
        /// GDI画 amap 两步走
        /// </summary>
        /// <param name="g"></param>
        /// <param name="text"></param>
        /// <param name="point"></param>
        /// <param name="scale"></param>
        public static void GDIDraw(Graphics g, string text, PointF point, float scale)
        {
            var lines = CreateLines(text);
            MeasureGDIDrawStartX(lines, scale);
            foreach (var line in lines) {
                // The height from GDIDrawInPoint is added to Y as returned, with no multiplication
                // by scale.
                var size = line.GDIDrawInPoint(g, point, scale);
                point.Y += (float)size.Height;
            }
        }
        public static void GDIDrawNode(Graphics g, string text, PointF point, float scale)
        {
            var lines = CreateLines(text);
            // The 0.2 X offset is scaled but the 1-unit gap is not. Example: at scale 2, a 10-high
            // line moves the next line down by 21.
            point.X += 0.2f * scale;
            foreach (var line in lines) {
                var size = line.GDIDrawNodeInPoint(g, point, scale);
                point.Y += (float)size.Height * scale + 1;
            }
        }

        public KDCTextUtils()
        {

        }

        public KDCTextUtils(DrawingContext dc)
        {
            this.dc = dc;
        }
        /// <summary>
        /// 得到一个point的坐标 然后画
        /// </summary>
        /// <param name="text"></param>
        /// <param name="point"></param>
        public void Draw(string text, Point point)
        {
            // Same steps as the static Draw, using the DrawingContext stored by the constructor.
            var lines = CreateLines(text);
            MeasureDrawStartX(lines);
            foreach (var line in lines) {
                var size = line.DrawInPoint(dc, point);
                point.Y += size.Height;
            }
        }
        /// <summary>
        /// 得到一个Canvas和point的坐标 添加
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="text"></param>
        /// <param name="point"></param>
        public void Add(Canvas canvas, string text, Point point)
        {
            // No alignment pass runs before adding, and there is no gap: each line is placed
            // directly under the previous one's returned height.
            var lines = CreateLines(text);
            foreach (var line in lines) {
                var size = line.AddInCanvas(canvas, point);
                point.Y += size.Height;
            }
        }

        /// <summary>
        /// 得到这个文本最终大小
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public KDCRichSize Measure(string text)
        {
            // Width is the widest line, height is the sum of line heights, and OffsetY is the
            // smallest line offset. OffsetY starts at 0, so it is never positive. Example: offsets
            // -3 and 2 give -3.
            float width = 0;
            float height = 0;
            float offsetY = 0;
            var lines = CreateLines(text);
            foreach (var line in lines) {
                var size = line.Measure();
                height += (float)size.Height;
                width = Math.Max((float)size.Width, width);
                offsetY = Math.Min(offsetY, (float)size.OffsetY);
            }
            return new KDCRichSize(width, height) { OffsetY = offsetY };
        }

        public KDCRichSize MeasureType(string text)
        {
            float width = 0;
            float height = 0;
            float offsetY = 0;
            var lines = CreateLines(text);
            foreach (var line in lines) {
                var size = line.MeasureType();
                // Adds the same 1-unit gap per line that DrawNode leaves, so two 12-high lines
                // measure 26.
                height += (float)size.Height + 1;
                width = Math.Max((float)size.Width, width);
                offsetY = Math.Min(offsetY, (float)size.OffsetY);
            }
            return new KDCRichSize(width, height) { OffsetY = offsetY };
        }

        public float[] GetBounds(string text)
        {
            // Gives the same numbers as Measure as the array { 0, OffsetY, width, height }; x is
            // always 0.
            float x = 0;
            float y = 0;
            float maxWidth = 0;
            float totalHeight = 0;
            var lines = CreateLines(text);
            foreach (var line in lines) {
                var size = line.Measure();
                totalHeight += (float)size.Height;
                maxWidth = Math.Max((float)size.Width, maxWidth);
                y = Math.Min(y, (float)size.OffsetY);
            }
            return new float[] { x, y, maxWidth, totalHeight };
        }

    }
}
