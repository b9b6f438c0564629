using RalteTec.Config;
using RalteTec.WpfForm.Model;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Raltetec.ClipObject
{
    /// <summary>
    /// Reads and writes the clipboard in the forms the editor pastes: CDX data, the editor's own
    /// rich text, King text, files, pictures, plain text, and the last structure copied in the
    /// program (RalteTecClipboard): that structure until someone else changes the clipboard after
    /// the copy, and later when the clipboard holds nothing else.
    /// </summary>
    public static class ClipObjectTool
    {
        /// <summary>
        /// Clipboard format of CDX data.
        /// </summary>
        public const string CdxFormat = "ChemDraw Interchange Format";

        /// <summary>
        /// Prefix that marks the HTML of the program's own rich text (the rich-text editor checks
        /// the same prefix, HtmlPars.RalteTecHtml).
        /// </summary>
        public const string KDTextHtmlPrefix = "<!--RalteTecHtml-->";

        private const string KingHeader = "Begin Header";

        /// <summary>
        /// The clipboard's sequence number right after the program's last copy or cut of a
        /// structure.
        /// </summary>
        private static uint copiedSequence;

        [DllImport("user32")]
        private static extern uint GetClipboardSequenceNumber();

        /// <summary>
        /// Called after a copy or cut has set RalteTecClipboard.ContentKdJson and written the
        /// clipboard.
        /// </summary>
        public static void SetCopied()
        {
            copiedSequence = GetClipboardSequenceNumber();
        }

        public static ClipObjectType CheckData()
        {
            try
            {
                if (!string.IsNullOrEmpty(RalteTecClipboard.ContentKdJson) && GetClipboardSequenceNumber() == copiedSequence)
                {
                    return ClipObjectType.ClipKDJson;
                }
                IDataObject data = Clipboard.GetDataObject();
                if (data == null)
                {
                    return string.IsNullOrEmpty(RalteTecClipboard.ContentKdJson) ? ClipObjectType.None : ClipObjectType.ClipKDJson;
                }
                if (data.GetDataPresent(CdxFormat))
                {
                    return ClipObjectType.ClipCDX;
                }
                string html = data.GetDataPresent(DataFormats.Html) ? data.GetData(DataFormats.Html) as string : null;
                if (!string.IsNullOrEmpty(html) && html.StartsWith(KDTextHtmlPrefix))
                {
                    return ClipObjectType.KingText;
                }
                if (data.GetDataPresent(DataFormats.FileDrop))
                {
                    return ClipObjectType.ClipFile;
                }
                if (data.GetDataPresent(DataFormats.Bitmap))
                {
                    return ClipObjectType.ClipImage;
                }
                if (data.GetDataPresent(DataFormats.UnicodeText))
                {
                    string text = data.GetData(DataFormats.UnicodeText) as string;
                    if (!string.IsNullOrEmpty(text))
                    {
                        return text.TrimStart().StartsWith(KingHeader) ? ClipObjectType.ClipKing : ClipObjectType.ClipText;
                    }
                }
                return string.IsNullOrEmpty(RalteTecClipboard.ContentKdJson) ? ClipObjectType.None : ClipObjectType.ClipKDJson;
            }
            catch (Exception)
            {
                return ClipObjectType.Error;
            }
        }

        /// <summary>
        /// Hands the clipboard content to callback: streams for CDX and King data, a path for
        /// files and pictures (a picture is saved as a PNG first), the text itself for text, rich
        /// text (its HTML) and the copied structure (its JSON).
        /// </summary>
        public static void GetData(Action<ClipObjectType, MemoryStream, string> callback)
        {
            ClipObjectType type = CheckData();
            MemoryStream stream = null;
            string ext = null;
            try
            {
                switch (type)
                {
                    case ClipObjectType.ClipCDX:
                        object cdx = Clipboard.GetData(CdxFormat);
                        stream = cdx is MemoryStream memory ? memory : cdx is byte[] bytes ? new MemoryStream(bytes) : null;
                        break;
                    case ClipObjectType.KingText:
                        ext = (Clipboard.GetData(DataFormats.Html) as string).Substring(KDTextHtmlPrefix.Length);
                        break;
                    case ClipObjectType.ClipFile:
                        StringCollection files = Clipboard.GetFileDropList();
                        ext = files.Count > 0 ? files[0] : null;
                        break;
                    case ClipObjectType.ClipImage:
                        ext = SaveClipboardImage();
                        break;
                    case ClipObjectType.ClipKing:
                        stream = new MemoryStream(Encoding.UTF8.GetBytes(Clipboard.GetText()));
                        break;
                    case ClipObjectType.ClipText:
                        ext = Clipboard.GetText();
                        break;
                    case ClipObjectType.ClipKDJson:
                        ext = RalteTecClipboard.ContentKdJson;
                        break;
                    default:
                        return;
                }
                if (stream == null && ext == null)
                {
                    return;
                }
                callback(type, stream, ext);
            }
            finally
            {
                stream?.Dispose();
            }
        }

        public static void CopyText(string text)
        {
            Clipboard.SetDataObject(new DataObject(DataFormats.UnicodeText, text), true);
        }

        /// <summary>
        /// Rich text: plain text for other programs, the marked HTML for this one.
        /// </summary>
        public static void CopyKDText(string text, string html)
        {
            var data = new DataObject();
            data.SetData(DataFormats.UnicodeText, text ?? "");
            data.SetData(DataFormats.Html, KDTextHtmlPrefix + html);
            Clipboard.SetDataObject(data, true);
        }

        public static void CopyCDX(MemoryStream cdx)
        {
            var data = new DataObject();
            data.SetData(CdxFormat, cdx);
            Clipboard.SetDataObject(data, true);
        }

        private static string SaveClipboardImage()
        {
            BitmapSource image = Clipboard.GetImage();
            return image == null ? null : RalteTec.WpfForm.PublicClass.FileCommonTool.SaveTempPng(image);
        }
    }

    /// <summary>
    /// Which clipboard contents the paste commands accept.
    /// </summary>
    public static class ClipObjectRule
    {
        public static bool CheckHasAvailableData(ClipObjectType type)
        {
            return type != ClipObjectType.None && type != ClipObjectType.Error;
        }

        /// <summary>
        /// Text that "paste as" (SMILES, MOL, name) can read.
        /// </summary>
        public static bool HasText(ClipObjectType type)
        {
            return type == ClipObjectType.ClipText || type == ClipObjectType.KingText || type == ClipObjectType.ClipKing;
        }

        public static bool HasCurrentAvailableData()
        {
            return CheckHasAvailableData(ClipObjectTool.CheckData());
        }
    }
}
