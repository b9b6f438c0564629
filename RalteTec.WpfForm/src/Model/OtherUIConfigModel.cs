using System.Collections.Generic;

namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// 文件页 的单页设置实体
    /// </summary>
    public class OtherUIConfigModel
    {
        /// <summary>
        /// 文件明细是否显示
        /// </summary>
        public bool FileManageViewStatus { get; set; }
        /// <summary>
        /// 色板颜色选色器
        /// </summary>
        public RalteTec.WpfForm.Enums.PaletteColorMode ColorMode { get; set; }
        /// <summary>
        /// 色板颜色显示方式切换
        /// </summary>
        public int PaletteCShowStyle { get; set; }
        /// <summary>
        /// 颜色面板显示监听
        /// 默认为隐藏
        /// </summary>
        public bool ColorToolStatus { get; set; }
        /// <summary>
        /// 对齐面板显示监听
        /// 默认为隐藏
        /// </summary>
        public bool AlignToolStatus { get; set; }
        /// <summary>
        /// 网格线显示状态监听
        /// 首次启动，初始为true
        /// </summary>
        public bool GridlineStatus { get; set; }
        /// <summary>
        /// 标尺线显示状态监听
        /// 首次启动，初始为true
        /// </summary>
        public bool RulerlineStatus { get; set; }
        /// <summary>
        /// 是否显示智能向导监听
        /// 首次启动，初始为true
        /// </summary>
        public bool SmartGuidesStatus { get; set; }
        /// <summary>
        /// 获取或设置格式签名
        /// 一次性赋值，过程中不再更改
        /// 可被其他色板页、文件页 模板加载页 快捷键、粗细页、旋转翻转页 共用
        /// </summary>
        public TalleFen.GFormatValue formatValue { get; set; }
        /// <summary>
        /// 是否禁用 复制CDX格式  的提示对话框
        /// </summary>
        public bool DisableHintCopyCDX { get; set; }
        /// <summary>
        /// 获取或设置最近选中的页面模型
        /// 不能因为删除页面 而设为null
        /// </summary>
        public RalteTec.WpfForm.Pages.KDPageModel pageModel { get; set; }
        /// <summary>
        /// 最近片段库表名
        /// </summary>
        public string lastTableName { get; set; }
        #region 代理设置
        /// <summary>
        /// 代理设置，为了在程序控件中能够正确读取到用户之前的设置
        /// ProxySetModel的null值必须用string.empty来赋值，否则在程序控件中读取的时候会报错
        /// </summary>
        public ProxySetModel ProxyData { get; set; }
        #endregion
        #region 临时存储的方法
        /// <summary>
        /// 配置文件中 色板选中颜色的集合
        /// </summary>
        public List<string> TempColors { get; set; }

        /// <summary>
        /// 配置文件中 解离状态 记录气泡菜单是否锁定状态和位置信息
        /// </summary>
        public RichTextMenuConfig RichMenuConfig { get; set; }

        /// <summary>
        /// 记录登录框tabControler状态 0:账户密码登陆， 1:验证码登陆， 2:二维码登陆
        /// 登陆窗体后 保存此位置状态
        /// </summary>
        public int LoginType { get; set; }

        /// <summary>
        /// 色板颜色解离记录位置的实体
        /// </summary>
        public System.Drawing.Point colorPoint { get; set; }
        /// <summary>
        /// 对齐面板解离记录位置的实体
        /// </summary>
        public System.Drawing.Point alignPoint { get; set; }
        #endregion
    }
}
