/*
 * Abstract lookup for element records (GAtom) reached through a static Instance, which throws
 * until an implementation is assigned. Implementations resolve an atom by name or by number, or
 * find the counterpart with the opposite charge for a given atom.
 */
using RalteTec.Model;
using System;

namespace RalteTec.WpfForm.KDData
{
    public abstract class KDPeriodicTable
    {
        private static KDPeriodicTable instance;

        public static KDPeriodicTable Instance
        {
            get
            {
                CheckInstance();
                return instance;
            }
            set
            {
                instance = value;
            }
        }

        private static void CheckInstance()
        {
            if (instance == null)
            {
                throw new Exception("元素周期表数据源未初始化");
            }
        }

        public abstract GAtom FindAtomByName(string name);

        /// <summary>
        /// 查询正离子和负离子的对象
        /// </summary>
        /// <param name="gAtom">Current GAtom</param>
        /// <param name="chg">-1或1</param>
        /// <returns>相反电荷的元素对象</returns>
        public abstract GAtom FindQualityAtom(GAtom gAtom, int chg);
        /// <summary>
        /// Looks up an element by its numeric index.
        /// </summary>
        public abstract GAtom FindAtomByNumber(int index);
    }
}
