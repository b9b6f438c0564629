using System;

namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// Position and font of a rich text box. left and top are floats; fontStyle and callbackType
    /// are int codes not defined here.
    /// </summary>
    public class RichTextDataObject
    {
        /// <summary>
        /// 坐标位置
        /// </summary>
        public float left { get; set; }
        /// <summary>
        /// 坐标位置
        /// </summary>
        public float top { get; set; }
        /// <summary>
        /// html字体格式
        /// </summary>
        public string faceHtml { get; set; }
        /// <summary>
        /// false:只允许meta文本不能编辑；true:可编辑
        /// </summary>
        public Boolean enterEnable { get; set; }
        /// <summary>
        /// false;true:角数字和电子数字
        /// </summary>
        public Boolean ch2 { get; set; }
        /// <summary>
        /// 字号大小
        /// </summary>
        public int fontSize { get; set; }
        /// <summary>
        /// 字体风格
        /// </summary>
        public string fontFamily { get; set; }
        /// <summary>
        /// 字体模式
        /// </summary>
        public int fontStyle { get; set; }
        /// <summary>
        /// 回调函数类型
        /// </summary>
        public int callbackType { get; set; }
    }

}
