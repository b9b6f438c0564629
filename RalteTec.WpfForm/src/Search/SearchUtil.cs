/*
 * Filters a JSON list of LocalSmilesModel records against a query SMILES string using two
 * KDDataLibUtil checks. It returns the kept records as JSON, with IsExtract set to 1 only for
 * records that pass the first check.
 */
using RalteTec.Common;
using RalteTec.Model.FileMonitor;
using RalteTec.WpfForm.CoreDataLibImpl;
using System.Collections.Generic;
using System.Linq;

namespace RalteTec.WpfForm.Search
{
    public class SearchUtil
    {

        public static string StructSearchSmiles(string smiles, string jsonData)
        {
            List<LocalSmilesModel> list = RalteTec.Common.JsonHelper.Deserializer<List<LocalSmilesModel>>(jsonData);
            List<LocalSmilesModel> result = new List<LocalSmilesModel>();
            foreach (LocalSmilesModel smilesModel in list)
            {
                // An empty query keeps every record, each with IsExtract 0, while records with no
                // Smiles of their own are dropped.
                if (string.IsNullOrEmpty(smiles))
                {
                    smilesModel.IsExtract = 0;
                    result.Add(smilesModel);
                }
                else if (string.IsNullOrEmpty(smilesModel.Smiles))
                {
                    smilesModel.IsExtract = 0;
                }
                else if (KDDataLibUtil.nativeStructMatch(smiles, smilesModel.Smiles))
                {
                    // Records that pass the first check are flagged 1; those that pass only the
                    // second are kept with 0, and the rest are dropped.
                    smilesModel.IsExtract = 1;
                    result.Add(smilesModel);
                }
                else if (KDDataLibUtil.substructMatch(smiles, smilesModel.Smiles))
                {
                    smilesModel.IsExtract = 0;
                    result.Add(smilesModel);
                }
                else
                {
                    smilesModel.IsExtract = 0;
                }
            }
            // OrderByDescending is stable, so flagged records come first and each group keeps its
            // input order.
            result = result.OrderByDescending(s => s.IsExtract).ToList();
            return JsonHelper.Serializer(result);
        }
    }
}
