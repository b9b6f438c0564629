/*
 * Displays one cloud file entry and exposes its display data as dependency properties for XAML
 * binding: thumbnail path, name, size, type label, modified-time text, operation status, time-text
 * visibility, a marks list and several brushes. Each CLR property only forwards to
 * GetValue/SetValue on its registered property. The one piece of logic runs when FileTypeText
 * changes. The new text is upper-cased and looked up in
 * FileTypePairColorConfig.FileTypeColorPairDic, and the brush found there, or Transparent when
 * there is no match or the text is null, is written into FileTypeTextBackground, so that property
 * follows FileTypeText.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using RalteTec.Common;
using RalteTec.Model;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// CloudFileManageItem.xaml 的交互逻辑
    /// </summary>
    public partial class CloudFileManageItem : UserControl
    {
        /// <summary>
        /// The default is a single SolidColorBrush held in the metadata, so every instance that
        /// never sets ControlBackground shares that one brush object.
        /// </summary>
        public static readonly DependencyProperty ControlBackgroundProperty =
            DependencyProperty.RegisterAttached("ControlBackground", typeof(Brush), typeof(CloudFileManageItem), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(67,127,163))));

        /// <summary>
        /// The thumbnail is kept as a string, null by default, not as an image object.
        /// </summary>
        public static readonly DependencyProperty ThumbnailProperty =
            DependencyProperty.RegisterAttached("Thumbnail", typeof(String), typeof(CloudFileManageItem), new UIPropertyMetadata(null));

        public static readonly DependencyProperty FileNameProperty =
            DependencyProperty.RegisterAttached("FileName", typeof(String), typeof(CloudFileManageItem), new UIPropertyMetadata(""));

        public static readonly DependencyProperty FileSizeProperty =
            DependencyProperty.RegisterAttached("FileSize", typeof(String), typeof(CloudFileManageItem), new UIPropertyMetadata(""));

        /// <summary>
        /// WPF does not invoke FileTypeTextChanged for the default "KING" or when the same value is
        /// set again. FileTypeTextBackground therefore keeps its own default brush until
        /// FileTypeText is first set to a different value.
        /// </summary>
        public static readonly DependencyProperty FileTypeTextProperty =
            DependencyProperty.RegisterAttached("FileTypeText", typeof(String), typeof(CloudFileManageItem), new UIPropertyMetadata("KING", FileTypeTextChanged));

        /// <summary>
        /// The default text is produced once, when the type initializes, by
        /// DateTime.MinValue.ToString(), so its format follows the culture that is current at that
        /// moment.
        /// </summary>
        public static readonly DependencyProperty FileModifyDateTimeStampStringProperty =
           DependencyProperty.RegisterAttached("FileModifyDateTimeStampString", typeof(String), typeof(CloudFileManageItem), new UIPropertyMetadata(DateTime.MinValue.ToString()));

        /// <summary>
        /// This is only the starting brush; the first real change of FileTypeText replaces it with
        /// a dictionary brush or Transparent.
        /// </summary>
        public static readonly DependencyProperty FileTypeTextBackgroundProperty =
            DependencyProperty.RegisterAttached("FileTypeTextBackground", typeof(Brush), typeof(CloudFileManageItem), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(67, 127, 163))));

        public static readonly DependencyProperty OperateStatusProperty =
                DependencyProperty.RegisterAttached("OperateStatus", typeof(String), typeof(CloudFileManageItem), new UIPropertyMetadata(""));

        public static readonly DependencyProperty OperateStatusForegroundProperty =
            DependencyProperty.RegisterAttached("OperateStatusForeground", typeof(Brush), typeof(CloudFileManageItem), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(67, 127, 163))));

        public static readonly DependencyProperty TimeTextVisibleProperty =
                DependencyProperty.RegisterAttached("TimeTextVisible", typeof(Visibility), typeof(CloudFileManageItem), new UIPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Accepts any IEnumerable and defaults to null.
        /// </summary>
        public static readonly DependencyProperty MarksSourceProperty =
            DependencyProperty.RegisterAttached("MarksSource", typeof(IEnumerable), typeof(CloudFileManageItem), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// A plain CLR auto-property with no dependency property behind it, so a binding to it gets
        /// no change notification.
        /// </summary>
        public SolidColorBrush FileTypeBackgroundColor { get; set; }
        public Brush ControlBackground
        {
            get
            {
                return (Brush)this.GetValue(ControlBackgroundProperty);
            }
            set
            {
                this.SetValue(ControlBackgroundProperty, value);
            }
        }

        public string Thumbnail
        {
            get
            {
                return (string)this.GetValue(ThumbnailProperty);
            }
            set
            {
                this.SetValue(ThumbnailProperty, value);
            }
        }

        public string FileName
        {
            get
            {
                return (string)this.GetValue(FileNameProperty);
            }
            set
            {
                this.SetValue(FileNameProperty, value);
            }
        }

        public string FileSize
        {
            get
            {
                return (string)this.GetValue(FileSizeProperty);
            }
            set
            {
                this.SetValue(FileSizeProperty, value);
            }
        }

        public string FileTypeText
        {
            get
            {
                return (string)this.GetValue(FileTypeTextProperty);
            }
            set
            {
                this.SetValue(FileTypeTextProperty, value);
            }
        }

        /// <summary>
        /// Casts the sender to this control and passes on the upper-cased new text, or null when
        /// the new value is null. For example, setting "pdf" passes "PDF".
        /// </summary>
        private static void FileTypeTextChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((CloudFileManageItem)obj).ChangeFileTypeTextBackgroundColor(e.NewValue?.ToString().ToUpper());
        }

        public string FileModifyDateTimeStampString
        {
            get
            {
                return (string)this.GetValue(FileModifyDateTimeStampStringProperty);
            }
            set
            {
                this.SetValue(FileModifyDateTimeStampStringProperty, value);
            }
        }

        public Brush FileTypeTextBackground
        {
            get
            {
                return (Brush)this.GetValue(FileTypeTextBackgroundProperty);
            }
            set
            {
                this.SetValue(FileTypeTextBackgroundProperty, value);
            }
        }

        public string OperateStatus
        {
            get
            {
                return (string)this.GetValue(OperateStatusProperty);
            }
            set
            {
                this.SetValue(OperateStatusProperty, value);
            }
        }

        public Brush OperateStatusForeground
        {
            get
            {
                return (Brush)this.GetValue(OperateStatusForegroundProperty);
            }
            set
            {
                this.SetValue(OperateStatusForegroundProperty, value);
            }
        }

        public Visibility TimeTextVisible
        {
            get
            {
                return (Visibility)this.GetValue(TimeTextVisibleProperty);
            }
            set
            {
                this.SetValue(TimeTextVisibleProperty, value);
            }
        }

        /// <summary>
        /// Bindable(true) marks MarksSource for designers and tools as a property meant for data
        /// binding.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public IEnumerable MarksSource
        {
            get
            {
                return (IEnumerable)this.GetValue(MarksSourceProperty);
            }
            set
            {
                this.SetValue(MarksSourceProperty, value);
            }
        }

        /// <summary>
        /// Picks the type label background by exact key lookup. For example, if "PDF" is a key, its
        /// brush is used, while "XYZ" with no entry gives Transparent. Callers pass upper-case
        /// text, so a key stored in lower case matches only if the dictionary's comparer ignores
        /// case.
        /// </summary>
        private void ChangeFileTypeTextBackgroundColor(string newFileType)
        {
            // The null test comes first so a null type never reaches ContainsKey or the indexer.
            if (newFileType != null && FileTypePairColorConfig.FileTypeColorPairDic.ContainsKey(newFileType))
            {
                FileTypeTextBackground = FileTypePairColorConfig.FileTypeColorPairDic[newFileType];
            }
            else
            {
                // Writing Transparent, rather than leaving the property alone, clears the colour
                // left by an earlier matched type.
                FileTypeTextBackground = Brushes.Transparent;
            }
        }

        public CloudFileManageItem()
        {
            // Loads the XAML and connects its named elements; nothing that touches those elements
            // may run before this call.
            InitializeComponent();
        }
    }
}
