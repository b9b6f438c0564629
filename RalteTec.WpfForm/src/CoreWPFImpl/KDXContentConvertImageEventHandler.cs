using RalteTec.WpfForm.Enums;
using TalleFen;
using System.Collections.Generic;

namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// KDXContent的转化
    /// </summary>
    /// <param name="convertType"></param>
    /// <param name="bounds"></param>
    /// <param name="optPaths"></param>
    /// <param name="limitW"></param>
    /// <param name="limitH"></param>
    public delegate string KDXContentConvertImageEventHandler(KDXConvertResultType convertType,KDRectangle bounds, List<List<KDPath>> optPaths, float limitW, float limitH);

}
