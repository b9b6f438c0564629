/*
 * Serves periodic-table atoms from a static in-memory list that is filled from the GAtom table of
 * the SQLite atom database whenever a lookup finds the list empty. Reading methods call
 * CheckTableCache first and then filter or copy the list. SetCollect writes the isCollect column
 * and reloads the whole cache so that later reads see the change. ReLoadPeriodicTable also
 * rebuilds the static AllAtomDictionary, keyed by atom name, so both collections are shared by all
 * instances.
 */
using RalteTec.Model;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace RalteTec.WpfForm.KDData
{
    class KDPeriodicTableDB : KDPeriodicTable
    {
        public static Dictionary<string, GAtom> AllAtomDictionary = new Dictionary<string, GAtom>();
        /// <summary>
        /// An empty list means not loaded: if loading fails or the table has no rows, every later
        /// lookup queries the database again.
        /// </summary>
        static List<GAtom> CacheGAtomList = new List<GAtom>();
        public List<GAtom> CollectPeriodicTable()
        {
            CheckTableCache();
            // Returns a new list, but the GAtom objects in it are the cached ones, so changing
            // them changes the cache.
            return CacheGAtomList.Where(s => s.IsCollect == true).ToList();
        }
        public List<GAtom> GetPeriodicTable()
        {
            CheckTableCache();
            return CacheGAtomList.ToList();
        }
        public bool SetCollect(int index, bool isCollect)
        {
            try
            {
                // Success means the update changed exactly one row with that index; 0 rows or an
                // exception return false and leave the cache unchanged.
                if (RalteTec.Common.KDSqliteHelper.ExcuteNonQuery(RalteTec.Common.KDSqliteHelper.GetConnection(RalteTec.Config.DBConfig.AtomDB),
                        String.Format("update {0} set isCollect = {1} where [index] = {2}", "GAtom", isCollect == true ? 1 : 0, index)) == 1)
                {
                    ReLoadPeriodicTable();
                    return true;

                }
                else
                {
                    return false;
                }

            }
            catch (Exception)
            {

            }
            return false;
        }

        public override GAtom FindAtomByNumber(int index)
        {
            CheckTableCache();
            return CacheGAtomList.FirstOrDefault(s => s.Index == index);
        }
        public override GAtom FindAtomByName(string name)
        {
            CheckTableCache();
            // The match is exact and case-sensitive, and the first atom with that name wins.
            return CacheGAtomList.FirstOrDefault(s => s.Name.ToString() == name);
        }

        public override GAtom FindQualityAtom(GAtom gAtom, int chg)
        {
            if (gAtom == null)
            {
                return null;
            }
            // Counts chg places down the atomic numbers: Index 8 with chg 2 looks up 6, and chg -1
            // looks up 9.
            int chgIndex = gAtom.Index - chg;
            if (chgIndex < 1)
            {
                // For example, Index 1 with chg 1 gives 0, so a new placeholder with Index 0 and
                // Valences "0" is returned; it is not in the cache.
                return new GAtom() { Valences = "0", Index = 0 };
            }
            GAtom result = FindAtomByNumber(chgIndex);
            // A number past the table, such as 200, finds nothing, so the original atom is
            // returned.
            if (result == null) { result = gAtom; }
            return result;
        }

        void CheckTableCache()
        {
            if (CacheGAtomList.Count <= 0)
            {
                ReLoadPeriodicTable();
            }

        }
        void ReLoadPeriodicTable()
        {
            try
            {
                var dt = RalteTec.Common.KDSqliteHelper.ExecuteDataTable(RalteTec.Common.KDSqliteHelper.GetConnection(RalteTec.Config.DBConfig.AtomDB),
                "select * from GAtom");
                // The old list is replaced before the rows are read, so if a conversion fails
                // part-way the cache holds only the rows read so far.
                CacheGAtomList = new List<GAtom>();
                AllAtomDictionary.Clear();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    var row = dt.Rows[i];
                    GAtom model = new GAtom()
                    {
                        Index = Convert.ToInt16(row["index"]),
                        Name = row["name"].ToString(),
                        NameZh = row["nameZh"].ToString(),
                        Weight = Convert.ToSingle(row["weight"]),
                        Abundances = row["abundances"].ToString(),
                        Valences = row["valences"].ToString(),
                        MeltingPoint = Convert.ToSingle(row["meltingPoint"]),
                        BoilingPoint = Convert.ToSingle(row["boilingPoint"]),
                        Density = Convert.ToSingle(row["density"]),
                        Electronegativity = Convert.ToSingle(row["electronegativity"]),
                        IonizationPotential = Convert.ToSingle(row["ionizationPotential"]),
                        Radius = Convert.ToSingle(row["radius"]),
                        ColorHex = row["colorHex"].ToString(),
                        IsCollect = Convert.ToBoolean(row["isCollect"]),
                        EleLevel = Convert.ToInt16(row["eleLevel"]),
                        OutmostElectrons = Convert.ToInt16(row["outmostElectrons"]),
                        GroupCode = Convert.ToInt16(row["groupCode"])
                    };

                    CacheGAtomList.Add(model);
                    // Add throws on a second row with the same name; the catch then ends the load
                    // with only the earlier rows cached.
                    AllAtomDictionary.Add(model.Name, model);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("KDPeriodicTableDB ReLoadPeriodicTable:\n" + ex.ToString() + " " + ex.StackTrace);
            }
        }

    }
}
