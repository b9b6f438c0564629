/*
 * Small view contracts for a rich-text toolbar: a checkable tool with a click callback, and
 * getter/setter pairs for font name and integer font size.
 */
using System.Windows;
using TextEditerControl.Document;

namespace TextEditerRichControl
{
    public delegate void RichTextEventHandler();

    public interface BaseToolView
    {
        void ToolCheck(bool isCheck);

        bool IsToolCheck();

        void SetClickListener(RichTextEventHandler Click);
    }

    public interface FontFamilyToolView
    {
        string GetFontName();

        void SetFontName(string value);
    }

    public interface FontSizeToolView
    {
        int GetFontSize();

        void SetFontSize(int value);
    }
}
