/*
 * Reads the GlobalRoaming table of the local work-folder SQLite database through SqliteHelper,
 * returning the full country list, one country's roaming value, or one country's row. Every method
 * takes the shared connection from SqliteHelper.GetConnection and leaves it open for later
 * callers. The list and the single-row lookup pick the name column by page language in the same
 * way, so a country found by short code carries the same name the list shows.
 */
using RalteTec.Config;
using RalteTec.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using RalteTec.Common;

namespace RalteTec.DAL
{
    public class GlobalRoamingDAL
    {
        public static List<GlobalRoamingModel> GetGlobalRoamingDataList(LanguagePageConfig languagePage)
        {

            SQLiteConnection conn = SqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
                                               
            string selectColumn = "";
            // en_US and zh_TW read the English names (CountryEng) under the alias Country, so the
            // model mapping sees one column name; every other language reads the Chinese names in
            // Country.
            switch (languagePage.LanguageEnumType)
            {
                case LanguageCode.en_US:
                    selectColumn = "CountryEng as Country, Value, ShortCode";
                    break;
                case LanguageCode.zh_TW:
                    selectColumn = "CountryEng as Country, Value, ShortCode";
                    break;
                default:
                    selectColumn = "Country, Value, ShortCode";
                    break;
            }

            // Rows come back sorted by the Value column; the lowercase name still matches Value
            // because SQLite identifiers are case-insensitive.
            string commandText = "select " + selectColumn + " from GlobalRoaming order by value;";


            System.Data.DataTable dtablevalue = SqliteHelper.ExecuteDataTable(conn, commandText);
            return DtConverToList.DataTableToList<GlobalRoamingModel>(dtablevalue);
        }

        public static string GetGlobalRoamingCodeByCountry(string countryShortCode, string defaultGlobalRoaming)  //根据传来的国家简码获取对应的国家GlobalRoaming号码
        {
            SQLiteConnection conn = SqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
            string commandText = "select Value from GlobalRoaming" + " where ShortCode = @shortCode";

            // The short code is bound as a parameter rather than joined into the SQL text.
            object value = SqliteHelper.ExecuteScalar(conn, commandText, SqliteHelper.CreateInParameter("@shortCode", System.Data.DbType.String, countryShortCode));

            // ExecuteScalar yields null when no row matches, so an unknown short code returns
            // defaultGlobalRoaming; a matching row whose Value is NULL gives DBNull, whose
            // ToString is an empty string.
            return (((value == null) ? defaultGlobalRoaming : value)).ToString();
        }

        public static GlobalRoamingModel GetCountryNameByCountry(string countryShortCode, LanguagePageConfig languagePage)   //根据简码获取国家名称
        {
            SQLiteConnection conn = SqliteHelper.GetConnection(DBConfig.LocalWorkFolderDB);
            // The name is read from the column that GetGlobalRoamingDataList lists for this
            // language, so it is one of that list's entries.
            string commandText = languagePage.LanguageEnumType == LanguageCode.en_US || languagePage.LanguageEnumType == LanguageCode.zh_TW
                ? "select CountryEng as Country, Value, ShortCode from GlobalRoaming where ShortCode = @shortCode"
                : "select Country, Value, ShortCode from GlobalRoaming" + " where ShortCode = @shortCode";

            System.Data.DataTable dtablevalue = SqliteHelper.ExecuteDataTable(conn, commandText, SqliteHelper.CreateInParameter("@shortCode", System.Data.DbType.String, countryShortCode));

            // When several rows share the short code only the first is used; with none, null is
            // returned and callers must check for it.
            if (dtablevalue.Rows.Count > 0)
            {
                DataRow dt = dtablevalue.Rows[0];
                // ShortCode is copied from the argument rather than read from the row.
                return new GlobalRoamingModel() { Value = dt["Value"].ToString(), ShortCode = countryShortCode, Country = dt["Country"].ToString() };
            }
            else
            {
                return null;
            }
        }
    }
}
