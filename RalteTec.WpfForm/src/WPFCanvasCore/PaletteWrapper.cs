/*
 * Holds the state of one open palette document: file identity and path, the linked palette, the
 * page, content and ruler canvases, drawing helpers, and flags for selection, tab switching and
 * undo/redo. It has no behaviour of its own; other code sets and reads every value, and only
 * PaletteType has an explicit backing field. PalleteWrapperId builds a new GUID string without
 * dashes on each read, so two reads give different values and a caller that needs one stable id
 * must keep the first value it reads.
 */
using RalteTec.WpfForm.CoreWPFImpl;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.UserControls.RichTextMenu;
using System;
using System.Windows;
using System.Windows.Controls;


namespace RalteTec.WpfForm.WPFCanvasCore
{
    /// <summary>
    /// Because it derives from Grid, the wrapper is itself a WPF panel that can hold child
    /// elements. Its properties do not raise change notifications.
    /// </summary>
    public class PaletteWrapper : Grid
    {
        /// <summary>
        /// 标记是否正在加载文件
        /// </summary>
        public bool IsFileLoad { get; set; }

        /// <summary>
        /// Backing field for PaletteType; the property reads and writes it with no checks.
        /// </summary>
        private RalteTec.WpfForm.Model.PaletteWrapperType paletteType;


        /// <summary>
        /// 唯一ID
        /// </summary>
        public string PalleteWrapperId { get => Guid.NewGuid().ToString("N"); }

        /// <summary>
        /// Palette唯一标识，关联文件标识
        /// </summary>
        public string PaletteId { get; set; }

        /// <summary>
        /// 关联的palette
        /// </summary>
        public TalleFen.RalteTecPalette Palette { get; set; }
        /// <summary>
        /// 文件的绝对路径
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 文件的短名
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 是否是ole对象
        /// </summary>
        public bool IsOLE { get; set; }
        /// <summary>
        /// 标题 tab上显示的
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 剪贴板方式打开的的ole 文件到WIN时候显示标题
        /// </summary>
        public string DocmentTitle { get; set; }

        /// <summary>
        /// 当前Palette赋值为false 否则赋值true
        /// </summary>
        public bool CleanedUp { get; set; }

        /// <summary>
        /// 当前Palette是否选中了元素 当ruler对象需要更新显示时 不能得到selectedelement 故使用改参数记录
        /// </summary>
        public bool HasSelectedElement { get; set; }

        /// <summary>
        /// 在选择检查框的情况下 选中检查框选中的子元素 不是父元素
        /// </summary>
        public bool ElementCanBeSelectedWhenCheckRectTool { get; set; }

        /// <summary>
        /// 是否切换Tab
        /// </summary>
        public bool IsTabChanging { get; set; }

        /// <summary>
        /// The five canvas properties are separate KDDrawingCanvas references that none of this
        /// code creates; each stays null until other code assigns it.
        /// </summary>
        public KDDrawingCanvas ActualDrawCanvas { get; set; }

        public KDDrawingCanvas PageDrawCanvas { get; set; }

        public KDDrawingCanvas TopRulerCanvas { get; set; }

        public KDDrawingCanvas LeftRulerCanvas { get; set; }

        public KDDrawingCanvas CornerCoverCanvas { get; set; }

        /// <summary>
        /// The property has the same name as its type; inside this class, C# resolves the name to
        /// either one depending on use.
        /// </summary>
        public AuxiliaryLinesDrawingImpl AuxiliaryLinesDrawingImpl { get; set; }
        /// <summary>
        /// 表示前向后快捷键是否可用
        /// </summary>
        public bool IsBackStepAvailable { get; set; }
        /// <summary>
        /// 表示后向前快捷键是否可用
        /// </summary>
        public bool IsForwardStepAvailable { get; set; }
        /// <summary>
        /// This setter and the WpfCanvasPaletteDrawImpl setter are internal, so only code in the
        /// same assembly can assign them.
        /// </summary>
        public KDFileType FileType { get; internal set; }
        public KDPaletteVisualDrawing WpfCanvasPaletteDrawImpl { get; internal set; }
        public KDPageDrawingImpl PageDrawingImpl { get; set; }
        /// <summary>
        /// 记录PaletteWrapper在TabControl上的类型
        /// ps：（3D编辑模块的PaletteWrapper使用EditPalette的模式）
        /// </summary>
        public RalteTec.WpfForm.Model.PaletteWrapperType PaletteType { get => paletteType; set => paletteType = value; }

        /// <summary>
        /// Null until assigned; this class never reads or sets it.
        /// </summary>
        public PaletteEditerContent RichEditerContent { get; set; }
    }
}
