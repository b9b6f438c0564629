using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace TextEditerControl.Document
{
    /// <summary>
    /// Reads and writes the rich-text HTML of the program: lines joined by &lt;br/&gt;, each line
    /// a run of &lt;span font size fstyle drawtype color align&gt; elements as BaseSpan.ToHtml
    /// writes them. Text outside a span gets a default span.
    /// </summary>
    public static class HtmlPars
    {
        /// <summary>
        /// Marks HTML on the clipboard as the program's own rich text.
        /// </summary>
        public const string RalteTecHtml = "<!--RalteTecHtml-->";

        /// <summary>
        /// Alternatives are tried in order: opening span, closing span, line break, any other tag
        /// (ignored), then a run of text.
        /// </summary>
        private static readonly Regex Token = new Regex("<span([^>]*)>|</span>|<br\\s*/?>|<[^>]*>|[^<]+", RegexOptions.IgnoreCase);
        /// <summary>
        /// Only double-quoted values are read; other attributes are skipped.
        /// </summary>
        private static readonly Regex Attribute = new Regex("(\\w+)\\s*=\\s*\"([^\"]*)\"");

        public static List<List<BaseSpan>> ParseHtml(string html)
        {
            var lines = new List<List<BaseSpan>>();
            var line = new List<BaseSpan>();
            BaseSpan style = null;
            // Removed only at the very start; the same marker as ClipObjectTool.KDTextHtmlPrefix.
            if (html.StartsWith(RalteTecHtml))
            {
                html = html.Substring(RalteTecHtml.Length);
            }
            foreach (Match m in Token.Matches(html))
            {
                string token = m.Value;
                if (m.Groups[1].Success)
                {
                    // Spans do not nest: a new span replaces the style, and any </span> resets to
                    // the default.
                    style = ReadStyle(m.Groups[1].Value);
                }
                else if (token.Equals("</span>", StringComparison.OrdinalIgnoreCase))
                {
                    style = null;
                }
                else if (token.StartsWith("<br", StringComparison.OrdinalIgnoreCase))
                {
                    lines.Add(line);
                    line = new List<BaseSpan>();
                }
                else if (!token.StartsWith("<"))
                {
                    // Each run gets its own clone so spans never share one style object.
                    BaseSpan span = style != null ? (BaseSpan)style.Clone() : new BaseSpan();
                    span.Text = Decode(token);
                    line.Add(span);
                }
            }
            // Empty input gives no lines; "ab<br/>" gives two, the second empty.
            if (line.Count > 0 || lines.Count > 0)
            {
                lines.Add(line);
            }
            return lines;
        }

        public static string ToHtml(List<List<BaseSpan>> lines)
        {
            var html = new StringBuilder();
            for (int i = 0; i < lines.Count; i++)
            {
                if (i > 0)
                {
                    html.Append("<br/>");
                }
                foreach (BaseSpan span in lines[i])
                {
                    html.Append(span.ToHtml());
                }
            }
            return html.ToString();
        }

        private static BaseSpan ReadStyle(string attributes)
        {
            var span = new BaseSpan();
            foreach (Match a in Attribute.Matches(attributes))
            {
                string value = a.Groups[2].Value;
                switch (a.Groups[1].Value.ToLowerInvariant())
                {
                    case "font": span.Font = value; break;
                    case "size":
                        // Current culture first, then invariant, so "12.5" is read even where the
                        // culture uses a decimal comma.
                        if (float.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out float size)
                            || float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out size))
                        {
                            span.Size = size;
                        }
                        break;
                    // Unparsable numbers leave the default; parsed values are not checked against
                    // the enum.
                    case "fstyle": if (int.TryParse(value, out int fstyle)) span.FontStyle = (FontStyleEnum)fstyle; break;
                    case "drawtype": if (int.TryParse(value, out int drawType)) span.DrawType = (DrawTypeEnum)drawType; break;
                    case "color": span.Color = value; break;
                    case "align": if (int.TryParse(value, out int align)) span.Align = (AlignEnum)align; break;
                }
            }
            return span;
        }

        private static string Decode(string text)
        {
            // &amp; is replaced last, so "&amp;lt;" becomes "&lt;" and not "<"; other entities
            // stay as written.
            return text.Replace("&nbsp;", " ").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&");
        }
    }
}
