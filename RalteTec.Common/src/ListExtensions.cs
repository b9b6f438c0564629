/*
 * Builds a DataTable whose columns are named after T's public properties. It adds one row per item
 * holding each property's value.
 */
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace RalteTec.Common
{
    public static class ListExtensions
    {
        public static DataTable ToDataTable<T>(this IEnumerable<T> list)
        {
            DataTable tempDataTable = new DataTable();
            foreach (PropertyInfo column in typeof(T).GetProperties())
            {
                DataColumn tempDataColumn = new DataColumn() { ColumnName = column.Name };
                tempDataTable.Columns.Add(tempDataColumn);
            }

            foreach (T t in list)
            {
                DataRow tempRow = tempDataTable.NewRow();
                // Values are read from each item's runtime type. Every property that type has must
                // also exist as a column taken from T, or the row assignment throws.
                foreach (PropertyInfo column in t.GetType().GetProperties())
                {
                    object value = column.GetValue(t, null);
                    tempRow[column.Name] = value;
                }
                tempDataTable.Rows.Add(tempRow);
            }
            return tempDataTable;
        }
    }
}
