using System.Windows.Media;

namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 画板大小比例改变代理，画板坐标系矩阵改变代理
    /// </summary>
    /// <param name="matrix"></param>
    public delegate void PaletteMatrixChanedEventHandler(Matrix matrix);
}
