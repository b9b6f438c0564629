/*
 * Declares the integer-backed enums, callback delegates and rectangle struct shared across
 * TalleFen. Several enums give more than one name to the same value, so a value compares equal
 * under any of its names. Each bool parameter on the delegates is marshalled as a single byte. The
 * rectangle struct keeps sequential layout, so its field order is also its memory order.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;

namespace TalleFen
{	
	/// <summary>
	/// Round, ROUND_CAP and kdlcRound are aliases, since all three are 1.
	/// </summary>
	public enum KDLineCap : int
	{
		None = 0,
		Round = 1,
		ROUND_CAP = 1,
		kdlcRound = 1,
	}

    //线型
    public enum  KDLineStyle : int		{
        /// <summary>
        /// Every non-solid name below shares the value 1, so a stored value cannot tell Dashed,
        /// Dash and Dotted apart.
        /// </summary>
        Solid = 0,//实线
        Dashed = 1,    //虚线
        Dash = 1,
        Dotted = 1,
        kdlsDashed = 1,
    };
    
    /// <summary>
    /// MIDDLE is 0, so an unset or default KDAlign means MIDDLE, not TOP.
    /// </summary>
    public enum KDAlign : int//统一sdk 里面的
    {
		TOP = 1,
		MIDDLE = 0,
		BOTTOM = 2,
		USER_TOP = 3,			//单个上对齐
		USER_MIDDLE = 4,		//单个 居中
		USER_BOTTOM = 5,		//单个下对齐
	};

	/// <summary>
	/// Two naming sets map onto the same values 0 to 10; for example, LEFT_AND_RIGHT and
	/// CenterSymmetricHorizontal are both 8.
	/// </summary>
	public enum KDAlignType : int
	{
        LEFT = 0,
                TOP = 1,
                RIGHT = 2,
                BOTTOM = 3,

                CENTER_VERTICAL = 4,//垂直
                CENTRE_HORIZONTAL = 5,//水平
                LAYER_TOP = 6,
                LAYER_BOTTOM = 7,
                LEFT_AND_RIGHT = 8,
                TOP_AND_BOTTOM = 9,
                TILED = 10,
		Left = 0,
		Top = 1,
		Right = 2,
		Bottom = 3,
		Vcenter = 4,
		Hcenter = 5,
		FrontTop = 6,
		FrontBottom = 7,
		CenterSymmetricHorizontal = 8,
		CenterSymmetricVertical = 9,
		DistributeAll = 10,
	};

    public enum ToolsCreateType : int
    {
        GCreate_By_Node = 0,     //创建单个节点
        GCreate_By_Bond = 1,     //创建结构
        GCreate_By_Point = 2,    //创建一个节点并且创建一个结构绑定到节点上
    };
    
    /// <summary>
    /// Values run in blocks, five per closed shape, then lines and arcs. There is no zero member,
    /// so default(FlowStyle) matches no name.
    /// </summary>
    public enum FlowStyle : int{
        G_FLOW_CIRCLE = 1,
        G_FLOW_DSAHCIRCLE = 2,
        G_FLOW_3DCIRCLE =3,
        G_FLOW_SOLIDCIRCLE =4,
        G_FLOW_SHADOWCIRCLE =5,
        
        G_FLOW_ELLIPSE =6,
        G_FLOW_DSAHELLIPSE =7,
        G_FLOW_3DELLIPSE =8,
        G_FLOW_SOLIDELLIPSE =9,
        G_FLOW_SHADOWELLIPSE =10,
        
        G_FLOW_ROUNDEDRECT =11,
        G_FLOW_DSAHROUNDEDRECT = 12,
        G_FLOW_3DROUNDEDRECT =13,
        G_FLOW_SOLIDROUNDEDRECT =14,
        G_FLOW_SHADOWROUNDEDRECT =15,
        
        G_FLOW_RECT =16,
        G_FLOW_DSAHRECT =17,
        G_FLOW_3DRECT =18,
        G_FLOW_SOLIDRECT =19,
        G_FLOW_SHADOWRECT =20,
        
        G_FLOW_LINE =21,
        G_FLOW_DASHLINE =22,
        G_FLOW_ARCLINE =23,
        G_FLOW_BLODLINE =24,          //单根线加粗
        
        G_FLOW_ARC270 =25,
        G_FLOW_DASHARC270 =26,
        
        G_FLOW_ARC180 =27,
        G_FLOW_DASHARC180 =28,
        
        G_FLOW_ARC120 =29,
        G_FLOW_DASHARC120 =30,
        
        G_FLOW_ARC90 =31,
        G_FLOW_DASHARC90 =32
    };
	
	/// <summary>
	/// Left, Top and Right alias User_Left to User_Right (1 to 3). Only User_Bottom has the value
	/// 4.
	/// </summary>
	public enum KDAutoNodeDirect : int
	{
		Auto = 0,
		User_Left	= 1,//当自动调整节点的方向为左的时候 参数从左到右优先级排序
		User_Top	= 2,
		User_Right	= 3,
		User_Bottom = 4,
		KDNodeAuto = 0,
		Left = 1,
		Top = 2,
		Right = 3,
		/// <summary>
		/// Horizontal placement; callers switch on it beside the other directions, so it has a
		/// value of its own.
		/// </summary>
		Level = 5,
		KDNodeHorizontal = 5,
	};
	
	/// <summary>
	/// Inside namespace TalleFen this type wins over System.Drawing.FontStyle from the using
	/// directive. Its values start at 1, so the default of 0 has no name.
	/// </summary>
	public enum FontStyle: int
	{
		Regular = 1,
		Bold = 2,
		Italic = 3,
		BoldItalic = 4,
	};
	
	public enum NodePropertyType : int
	{
		GLONEPAIR = 1,			  //孤对电子
		GRADICAL = 2,			  //自由基
		GRADICALCATION = 3,	   //自由基阳离子
		GRADICALANION = 4,		//自由基阴离子
		CHARGE = 5,               //电荷
	};
	
	public enum NodeTextDirect : int
	{
		Left   = 1,//相对于X轴从左到右的方向显示
		Top    = 2,//相对于X轴从上到下方向显示
		Right  = 3,//相对于X轴从右到左方向显示
		Bottom = 4,//相对于X轴从下到上方向显示
	};
	
	public enum KDFormatType : int
	{
		KDRalteTec = 1,
		KD96 = 2,
		KDUserDefined = 3,
	};
	
	public enum KDProtocolType : int
	{
		GKD_king = 1,	    //king
		GKD_mol = 2,		//mol
		GKD_molV3000 = 3, //mol V3000 版本
		GKD_cdx = 4,		//cdx
		GKD_sup = 5,		//sup
	};
	
	/// <summary>
	/// The void* parameter makes this delegate usable only from unsafe code.
	/// </summary>
	public unsafe delegate  void  PaletteChangedToolEventHandler( string toolName, void* parma);
	
	/// <summary>
	/// U1 marshals the bool as one byte rather than the default four-byte form when the delegate
	/// crosses to native code.
	/// </summary>
	public delegate  void  SelectedElementsChangedEventHandler( [MarshalAs(UnmanagedType.U1)]bool selected);
	
	public delegate  void  ScaleChangedEventHandler( float scaleValue);
	
	public delegate  void  OnStartInputEventHandler( [MarshalAs(UnmanagedType.U1)]bool isNode, string faceHtml, float x,  float y);
	
	public delegate  void  ForwardStepCallBackEventHandler( [MarshalAs(UnmanagedType.U1)]bool available);
	
	public delegate  void  PasteAvailableEventHandler([MarshalAs(UnmanagedType.U1)]bool available);
	
	public delegate  string  PasteCallBackEventHandler();
	
	public delegate  void   ScaleZoomInAvailableEventHandler( [MarshalAs(UnmanagedType.U1)]bool available);
	
	public delegate  void   ScaleZoomOutAvailableEventHandler( [MarshalAs(UnmanagedType.U1)]bool available);
	
	/// <summary>
	/// Stores four edges, not an origin and a size. Width is right minus left; for example, left 10
	/// and right 30 give 20.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct KDSDKRect
	{
		public float left;
		public float right;
		public float top;
		public float bottom;
	};
}
