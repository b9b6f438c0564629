/*
 * Models styled text runs and turns them into drawing fonts, measured sizes and base64 span
 * markup. GSpan holds one run with string-coded style attributes and nested child runs. GSpanUtil
 * splits a span list into lines at "<br>" spans, builds System.Drawing fonts from span attributes
 * and measures strings. It also turns a plain label into one span per character, joins their tag
 * text and base64-encodes it as UTF-8. FontDict and SizeDict are static caches that every caller
 * shares, and the code here only adds entries to them.
 */
using RalteTec.WpfForm.CoreWPFImpl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using System.Windows.Media;

using System.Runtime.CompilerServices;

using System.Web;
using RalteTec.Common;


using RalteTec.WpfForm.PublicClass;
using RalteTec.Config;
using System.Drawing;

namespace RalteTec.WpfForm.Html
{
    /// <summary>
    /// One run of styled text; every style attribute is a string code that GSpanUtil reads, not a
    /// typed value.
    /// </summary>
    public class GSpan : ICloneable
    {
        /// <summary>
        /// GetTextFont shrinks the font to 70% for "1", "2" and "4"; GetEncodeChemFaceHtml sets "4"
        /// for digits, "3" for other characters in chemistry mode and "0" otherwise.
        /// </summary>
        public string drawtype { set; get; } = "0";
        public string font { set; get; } = "Arial";
        public string size { set; get; } = "10";

        /// <summary>
        /// GetTextFont maps "2" to bold, "3" to italic and "4" to bold italic; "1" and any other
        /// value give regular.
        /// </summary>
        public string fstyle { set; get; } = "1";
        public string color { set; get; } = "";

        public string align { set; get; } = "";
        public string uline { set; get; } = "0";
        /// <summary>
        /// The exact value "&lt;br&gt;" marks a line break for GetMultiLineSpanList rather than
        /// text to draw.
        /// </summary>
        public string text { get; set; } = "";
        /// <summary>
        /// Child runs; Clone copies them deeply, but ToString does not output them.
        /// </summary>
        public List<GSpan> FollowList { get; set; } = new List<GSpan>();
        public virtual object Clone()
        {
            // The string properties can be shared with the source because strings are immutable;
            // string.Clone returns the same instance, and it throws if text is null.
            GSpan copy = new GSpan()
            {
                font = font,
                size = size,
                fstyle = fstyle,
                color = color,
                align = align,
                drawtype = drawtype,
                uline = uline,
                text = (string)text.Clone(),              
                FollowList = new List<GSpan>(),
            };
            // Each child is cloned recursively, so the copy and the original share no GSpan
            // objects at any depth.
            foreach (var item in FollowList)
            {
                copy.FollowList.Add((GSpan)item.Clone());
            }

            return copy;
        }

        public override string ToString()
        {
            // Attributes are written in a fixed order with values and text concatenated as they
            // are; a default span with text "A" gives <span font="Arial" size="10" fstyle="1"
            // drawtype="0" color="" align="" uline="0">A</span>.
            return "<span font=\"" + font + "\" size=\"" + size + "\" fstyle=\"" + fstyle + "\" drawtype=\"" + drawtype + "\" color=\"" + color + "\" align=\"" + align + "\" uline=\"" + uline + "\">" + text + "</span>";
        }
    }
    public partial class GSpanUtil
    {
        /// <summary>
        /// span的文件字典，减少一些重复的耗时计算
        /// </summary>
        public static Dictionary<string, System.Drawing.Font> FontDict = new Dictionary<string, System.Drawing.Font>();
        /// <summary>
        /// 字符串绘制的宽高字典，减少绘制的耗时操作
        /// </summary>
        public static Dictionary<string, System.Drawing.SizeF> SizeDict = new Dictionary<string, System.Drawing.SizeF>();
        /// <summary>
        /// 将spanList拆分成多行的span列表，概念类似纯文本中的换行符
        /// </summary>
        /// <param name="spanList"></param>
        /// <returns></returns>
        public static List<List<GSpan>> GetMultiLineSpanList(List<GSpan> spanList)
        {
            // The "<br>" spans themselves are dropped; for example [A, <br>, B] gives [[A],[B]],
            // and [<br>, A] gives [[], [A]] because a leading or repeated break still closes a
            // line.
            List<List<GSpan>> Face_SpanList_List = new List<List<GSpan>>();
            List<GSpan> Face_SpanList = new List<GSpan>();
            foreach (var item in spanList)
            {
                if (item.text == "<br>")
                {
                    Face_SpanList_List.Add(Face_SpanList);
                    Face_SpanList = new List<GSpan>();
                }
                else
                {
                    Face_SpanList.Add(item);
                }
            }

            // Only a non-empty last group is added, so [A, <br>] gives [[A]] with no trailing
            // empty line; an empty input gives an empty list.
            if (Face_SpanList.Count > 0)
            {
                Face_SpanList_List.Add(Face_SpanList);
            }
            return Face_SpanList_List;
        }

        /// <summary>
        /// 根据span来获取笔刷
        /// </summary>
        /// <param name="span"></param>
        /// <returns></returns>
        public static System.Drawing.Brush GetTextBrush(GSpan span, System.Drawing.Pen pen)
        {
            // The span is not consulted; the brush always comes from the pen.
            return pen.Brush;
        }
        /// <summary>
        /// 根据span来获取文字字体
        /// </summary>
        /// <param name="span"></param>
        /// <returns></returns>
        public static System.Drawing.Font GetTextFont(GSpan span)
        {
            // Default style is regular when fstyle is not one of the codes handled below.
            var fstyle = System.Drawing.FontStyle.Regular;
            if (span.fstyle == "2")
            {
                fstyle = System.Drawing.FontStyle.Bold;
            }
            else if (span.fstyle == "3")
            {
                fstyle = System.Drawing.FontStyle.Italic;
            }
            else if (span.fstyle == "4")
            {
                fstyle = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic;
            }

            // The default is written back into the caller's span, so the span itself is changed,
            // not just this calculation.
            if (string.IsNullOrEmpty(span.size))
            {
                span.size = "10";
            }
            // 记录一下上下标的未放大的字体，减少大量上下标的绘制的耗时
            var span_font_value = span.drawtype + ";" + span.font + ";" + span.size + ";" + span.fstyle + ";" + span.text;

            System.Drawing.Font font = null;
            // 如果字体字典中没有则新建，并添加进去
            if (!FontDict.ContainsKey(span_font_value))
            {
                // Any han character or non-breaking space in the text forces Arial, whatever
                // span.font says.
                if (IsHanZi(span))
                {
                    font = new System.Drawing.Font("Arial", span.size.ToFloat(), fstyle);
                }
                else
                {
                    font = new System.Drawing.Font(span.font, span.size.ToFloat(), fstyle);
                }

                FontDict.Add(span_font_value, font);
            }
            else
            {
                font = FontDict[span_font_value];
            }
            // The 70% font is created on every call from the cached full-size font and is not
            // itself cached; size 10 becomes 7.
            if (span.drawtype == "4" || span.drawtype == "1" || span.drawtype == "2")
            {
                if (IsHanZi(span))
                {
                    font = new System.Drawing.Font("Arial", (float)(font.Size * 0.7), font.Style);
                }
                else
                {
                    font = new System.Drawing.Font(font.FontFamily, (float)(font.Size * 0.7), font.Style);
                }
            }
            return font;
        }

        /// <summary>
        /// Returns true at the first non-breaking space or character that RichTextDrawUtil.IsHanZi
        /// accepts; empty text gives false.
        /// </summary>
        public static bool IsHanZi(GSpan span)
        {
            bool is_han_zi = false;
            for (int i = 0; i < span.text.ToCharArray().Length; i++)
            {
                string character = span.text[i].ToString();
                if ("\u00A0" == character || RichTextDrawUtil.IsHanZi(character))
                {
                    is_han_zi = true;
                    break;
                }
            }
            return is_han_zi;
        }

        public static System.Drawing.SizeF GetTextSize(System.Drawing.Graphics graphics,System.Drawing.Font font, string str)
        {
            // The cache key is font family, size, bold, italic and the raw string; size 10 Arial
            // regular "A" keys as family text, "10", "False", "False" and "A" joined by
            // semicolons.
            var font_size = font.FontFamily?.ToString() + ";" + font.Size.ToString() + ";"
                + font.Bold.ToString() + ";" + font.Italic.ToString() + ";" + str;

            // 当文本字典中没有相关的宽和高时，调用测量文本的方法去测量，并添加进去
            if (!SizeDict.ContainsKey(font_size))
            {
                // Measurement uses the HTML-decoded string, so "&amp;" is measured as "&", while
                // the cache key keeps the raw form.
                var text_size = PublicClass.MeasureFont.MeasureText(font, RichTextDrawUtil.ReplaceSpecialText(str));

                SizeDict.Add(font_size, text_size);

                return text_size;
            }
            // 返回文本宽高度数据
            return SizeDict[font_size];
        }

        #region FaceHtml用于支持富文本转换，将原始富文本文本转为Base64并制作成Face基团的代码
        /// <summary>
        /// 将噢bjDatatable的本文转换为带base64的针对面基团的Html文本
        /// </summary>
        /// <param name="label"></param>
        /// <returns></returns>
        public static string GetEncodeChemFaceHtml(string label, bool isChem)
        {
            // A null or empty label yields an empty string, not an encoded empty document.
            if (String.IsNullOrEmpty(label))
            {
                return "";
            }

            List<string> SpanList = new List<string>();
            // Every character becomes its own span, so a label of n characters produces up to n
            // span tags.
            for (var i = 0; i < label.Length; i++)
            {
                GSpan text_span = new GSpan();
                text_span.text = label[i].ToString();
                if (text_span.text == "\n")
                {
                    text_span.text = "<br>";
                }
                else if (text_span.text == "\r")
                {
                    // A "\r" directly followed by "\n" is skipped so the pair yields one <br>; a
                    // lone "\r" becomes a <br> itself, so "a\r\nb" and "a\rb" both give spans a,
                    // <br>, b.
                    if (i + 1 < label.Length && label[i + 1] == '\n')
                    {
                        continue;
                    }
                    text_span.text = "<br>";
                }
                // Size, style and font are fixed here regardless of any defaults on the span.
                text_span.size = "10";
                text_span.fstyle = "1";
                text_span.font = "Arial";
                if (isChem)
                {
                    // Break spans also pass through this branch and get drawtype "3" in chemistry
                    // mode, since "<br>" text comes from a non-digit.
                    if (Char.IsDigit(label[i]))
                    {
                        text_span.drawtype = "4";
                    }
                    else
                    {
                        text_span.drawtype = "3";
                    }
                }
                else
                {
                    text_span.drawtype = "0";
                }
                SpanList.Add(text_span.ToString());

            }
            // The span tags are joined with no separator before UTF-8 and base64 encoding.
            return EncodeFaceHtml(string.Join("", SpanList));

        }

        /// <summary>
        /// 将字符串编码为针对面基团的Base64文本
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string EncodeFaceHtml(string str)
        {
            // The result is the empty string if encoding throws; GetBytes sits outside the try, so
            // a null input is not caught here.
            string out_str = "";
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
            try
            {
                out_str = Convert.ToBase64String(bytes);
            }
            catch (Exception)
            {
            }
            return out_str;
        }

        /// <summary>
        /// 将Base64的文本转换为正常的带Span标签的文本
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string DecodeFaceHtml(string str)
        {
            string out_str = "";
            try
            {
                // Malformed base64 returns an empty string; this is the inverse of EncodeFaceHtml
                // for any string that method produced.
                byte[] bytes = Convert.FromBase64String(str);
                out_str = System.Text.Encoding.UTF8.GetString(bytes);
            }
            catch (Exception)
            {
                return "";
            }
            return out_str;
        }        
        #endregion
    }

    /// <summary>
    /// Character classification and entity decoding that GSpanUtil uses for font choice and text
    /// measurement.
    /// </summary>
    public class RichTextDrawUtil
    {
        /// <summary>
        /// 判断传入的字符是中文还是英文，0是英文，1是中文
        /// </summary>
        /// <param name="ch"></param>
        /// <returns></returns>
        public static bool IsHanZi(string ch)
        {
            // The result depends on Encoding.Default on the running system: under a double-byte
            // ANSI code page a CJK character encodes to 2 bytes and an ASCII letter to 1; a
            // two-letter string like "ab" also gives 2 and returns true.
            if (System.Text.Encoding.Default.GetBytes(ch).Length == 2)
            {
                //中文
                return true;
            }
            return false;

        }
        public static string ReplaceSpecialText(string origin)
        {
            // Entities such as "&lt;" become "<" so the measured text matches what is shown.
            return System.Web.HttpUtility.HtmlDecode(origin);
        }
    }
}
