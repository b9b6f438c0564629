/*
 * Stores template sections and their templates in two tables of the template SQLite database, and
 * fetches a connection through GetLiteConnection for every statement. Sections 1 to 9 are built in
 * and get a localized name, while numbers above 9 are user sections. Templates point to their
 * section by its number and to a slot within it by row. GetMaxSection gives the next section
 * number, HaveTemplateModelByRow tells whether a slot is taken, and getNewId reads the rowid left
 * by the last insert. Errors are printed to the console and returned as null, a possibly partial
 * list, 0 or false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Text;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.Logic;

namespace RalteTec.WpfForm.KDData
{
    public class KDTemplateTable
    {
        private const string TemplateSectionTableName= "GDKTempSectionModel";
        private const string TemplateTableName= "GKDTemplateModel";

        private SQLiteConnection GetLiteConnection()
        {
            return KDSqliteHelper.GetConnection(DBConfig.TemplateDB);
        }

        public List<KDTempSectionModel> getAllSections()
        {
            try
            {
                List<KDTempSectionModel> tempSectionList = new List<KDTempSectionModel>();
                // Sections come back sorted by number. Any exception, including a non-numeric UI
                // language string or a value too large for Convert.ToInt16, makes the whole method
                // return null.
                DataTable dt = KDSqliteHelper.ExecuteDataTable(GetLiteConnection(), $"select * from {TemplateSectionTableName} ORDER BY section ASC");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    var row = dt.Rows[i];
                    int section = Convert.ToInt16(row["section"]);
                    string sectionName="";
                    //版面为1-9，为系统版面，从表中取对应的中英文名称。
                    if (section>9)
                    {
                        // User sections always show the name they were saved with.
                        sectionName = row["name"].ToString();
                    }
                    else
                    {
                        var uiLanguage = LanguageConfigHelper.GetUILanguage();
                        // The English name is used only when the stored UI language parses to the
                        // English code; an empty or other language falls back to name.
                        if(!string.IsNullOrEmpty(uiLanguage) && (int)LanguageCode.English == int.Parse(uiLanguage))
                        {
                            sectionName = row["nameEn"].ToString();
                        }
                        else
                        {
                            sectionName = row["name"].ToString();
                        }
                    }

                    KDTempSectionModel tempSection = new KDTempSectionModel
                    {
                        rowid = Convert.ToInt16(row["rowid"]),
                        name = sectionName,
                        section = section,
                    };
                    tempSectionList.Add(tempSection);
                }
                return tempSectionList;
            }
            catch (Exception e)
            {
                Console.WriteLine("KDTemplateTable getAllSections:\n" + e.ToString() + " " + e.StackTrace);
            }
            return null;
        }

        public List<KDTempSectionModel> getCustomSections()
        {
            try
            {
                List<KDTempSectionModel> tempSectionList = new List<KDTempSectionModel>();
                // Only user sections (number above 9) are returned, in no fixed order, and always
                // with the name column.
                DataTable dt = KDSqliteHelper.ExecuteDataTable(GetLiteConnection(), $"select * from {TemplateSectionTableName} Where section > 9");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    var row = dt.Rows[i];
                    string sectionName = row["name"].ToString();

                    KDTempSectionModel tempSection = new KDTempSectionModel
                    {
                        rowid = Convert.ToInt16(row["rowid"]),
                        name = sectionName,
                        section = Convert.ToInt16(row["section"]),
                    };
                    tempSectionList.Add(tempSection);
                }
                return tempSectionList;
            }
            catch (Exception e)
            {
                Console.WriteLine("KDTemplateTable getAllSections:\n" + e.ToString() + " " + e.StackTrace);
            }
            return null;
        }

        public bool CheckSectionName(string name)
        {
            try
            {
                // Only the name column is compared, so a new name that matches a built-in
                // section's English name still counts as free.
                string cmdText = "select * from " + TemplateSectionTableName + " WHERE name = @name";
                System.Data.DataTable dt = KDSqliteHelper.ExecuteDataTable(GetLiteConnection(), cmdText, new SQLiteParameter("@name", name ?? string.Empty));
                if (dt.Rows.Count <= 0)
                {
                    //No Exsits
                    return true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("KDTemplateTable CheckSectionName:\n" + e.ToString() + " " + e.StackTrace);
            }
            return false;
        }

        public bool AddSectionModel(KDTempSectionModel sectionModel)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // nameEn is not set, so user sections have only name.
                strSql.Append("INSERT INTO "+ TemplateSectionTableName+ " (name,section) VALUES (");
                strSql.Append("@name");
                strSql.Append(",");
                strSql.Append(sectionModel.section);
                strSql.Append(")");
                string cmdText = strSql.ToString();
                // Returns true whenever the insert does not throw; the affected-row count is not
                // checked.
                int deleteCount = KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), cmdText, new SQLiteParameter("@name", sectionModel.name ?? string.Empty));
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("KDTemplateTable SaveSectionModel:\n" + e.ToString() + " " + e.StackTrace);
            }
            return false;
        }

        public int GetMaxSection()
        {
            try
            {
                // Reads only the highest section number. For example, if the largest is 12, the
                // method returns 13.
                string cmdText = "select section from "+ TemplateSectionTableName + " ORDER BY section DESC LIMIT 1 OFFSET 0";
                System.Data.DataTable dt = KDSqliteHelper.ExecuteDataTable(GetLiteConnection(), cmdText);
                if (dt.Rows.Count > 0)
                {
                    return Convert.ToInt16(dt.Rows[0]["section"])+1;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("KDTemplateTable CheckSectionName:\n" + e.ToString() + " " + e.StackTrace);
            }
            // Reached when the table is empty or the query fails.
            return 0;
        }

        public bool UpdateSectionModel(KDTempSectionModel sectionModel)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Finds the section by rowid and may change its number as well. Templates keep
                // their old section value, so a renumbered section no longer lists them.
                strSql
                     .Append("UPDATE " + TemplateSectionTableName)
                     .Append(" SET ")
                     .Append("name = @name")
                     .Append(",")
                     .Append(string.Format("section = {0}", sectionModel.section))
                     .Append(string.Format(" WHERE rowid = {0}", sectionModel.rowid));
                string cmdText = strSql.ToString();
                KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), cmdText, new SQLiteParameter("@name", sectionModel.name ?? string.Empty));
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("KDTemplateTable UpdataSectionModel:\n" + e.ToString() + " " + e.StackTrace);
            }
            return false;
        }

        public bool DeleteSectionModel(int section)
        {
            try
            {
                string cmdText = "";
                // Templates are deleted before their section, as two separate statements. If the
                // second statement throws, the templates are already gone and the method returns
                // false.
                cmdText = string.Format("DELETE FROM {0} WHERE section = {1}", TemplateTableName, section);
                KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), cmdText);
                cmdText = string.Format("DELETE FROM {0} WHERE section = {1}", TemplateSectionTableName, section);
                KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), cmdText);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("KDTemplateTable DeleteSectionModel:\n" + e.ToString() + " " + e.StackTrace);
            }
            return false;
        }

        public bool HaveTemplateModelByRow(int section, int row)
        {
            try
            {
                // True when any template occupies the given row of the section.
                string cmdText =string.Format("select * from {0} WHERE section = {1} and row = {2}", TemplateTableName, section, row);
                System.Data.DataTable dt = KDSqliteHelper.ExecuteDataTable(GetLiteConnection(), cmdText);
                if (dt.Rows.Count > 0)
                {
                    //Exsits
                    return true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("KDTemplateTable GetDTemplateModelsBySection:\n" + e.ToString() + " " + e.StackTrace);
            }
            return false;
        }

        public List<KDTemplateModel> GetTemplateModelsBySection(int section)
        {
            // Declared outside the try, so an error partway through the rows returns the templates
            // read so far rather than null.
            List<KDTemplateModel> templateModelList = new List<KDTemplateModel>();
            try
            {
                // Templates come back in row order within the section.
                string cmdText = string.Format("select * from {0} WHERE section = {1} ORDER BY row ASC", TemplateTableName, section);
                DataTable dt = KDSqliteHelper.ExecuteDataTable(GetLiteConnection(), cmdText);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    var row = dt.Rows[i];
                    KDTemplateModel templateModel = new KDTemplateModel
                    {
                        rowid = Convert.ToInt16(row["rowid"]),
                        row = Convert.ToInt16(row["row"]),
                        base64String = row["base64String"].ToString(),
                        kdxFileBytes = row["kdxFileBytes"].ToString(),
                        canEdit = Convert.ToInt16(row["canEdit"]),
                        section = Convert.ToInt16(row["section"]),
                        key = row["key"].ToString(),
                        name = row["name"].ToString(),
                        isCollection = Convert.ToInt16(row["isCollection"]),
                    };
                    templateModelList.Add(templateModel);
                }
                return templateModelList;
            }
            catch (Exception e)
            {
                Console.WriteLine("KDTemplateTable GetDTemplateModelsBySection:\n" + e.ToString() + " " + e.StackTrace);
            }
            return templateModelList;
        }

        public bool AddTemplateModel(KDTemplateModel model)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Integer fields are written into the SQL text directly, and the text fields are
                // parameters with null stored as an empty string.
                strSql.Append("INSERT INTO "+ TemplateTableName + " (row,base64String,kdxFileBytes,canEdit,section,key,name,isCollection) VALUES (");
                strSql.Append(model.row);
                strSql.Append(",");
                strSql.Append("@base64String");
                strSql.Append(",");
                strSql.Append("@kdxFileBytes");
                strSql.Append(",");
                strSql.Append(model.canEdit);
                strSql.Append(",");
                strSql.Append(model.section);
                strSql.Append(",");
                strSql.Append("@key");
                strSql.Append(",");
                strSql.Append("@name");
                strSql.Append(",");
                strSql.Append(model.isCollection);
                strSql.Append(")");
                string cmdText = strSql.ToString();
                int deleteCount = KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), cmdText,
                    new SQLiteParameter("@base64String", model.base64String ?? string.Empty),
                    new SQLiteParameter("@kdxFileBytes", model.kdxFileBytes ?? string.Empty),
                    new SQLiteParameter("@key", model.key ?? string.Empty),
                    new SQLiteParameter("@name", model.name ?? string.Empty));
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("KDTemplateTable SaveSectionModel:\n" + e.ToString() + " " + e.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Public so that a caller can read the new rowid after AddTemplateModel. SQLite's
        /// last_insert_rowid() is per connection, so the value matches that insert only when
        /// GetLiteConnection yields the same connection. The function is evaluated once per table
        /// row and the first value is taken; -1 comes back when the table is empty.
        /// </summary>
        public int getNewId()
        {
            string cmdText = "select last_insert_rowid() from "+ TemplateTableName;
            DataTable dt = KDSqliteHelper.ExecuteDataTable(GetLiteConnection(), cmdText);
            int newId = -1;
            if (dt.Rows.Count > 0)
            {
                newId = dt.Rows[0].ItemArray[0].ToInt();
            }
            return newId;
        }

        public bool UpdateTemplateModel(KDTemplateModel model)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Overwrites every column of the row with model.rowid, including section and row,
                // which moves the template to another slot.
                strSql
                     .Append("UPDATE " + TemplateTableName)
                     .Append(" SET ")
                    .Append(string.Format("row = {0}",model.row))
                     .Append(",")
                     .Append("base64String = @base64String")
                     .Append(",")
                     .Append("kdxFileBytes = @kdxFileBytes")
                     .Append(",")
                     .Append(string.Format("canEdit = {0}", model.canEdit))
                     .Append(",")
                     .Append(string.Format("section = {0}", model.section))
                     .Append(",")
                     .Append("key = @key")
                     .Append(",")
                     .Append("name = @name")
                     .Append(",")
                     .Append(string.Format("isCollection = {0}",model.isCollection))
                     .Append(string.Format(" WHERE rowid = {0}", model.rowid));
                string cmdText = strSql.ToString();
                KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), cmdText,
                    new SQLiteParameter("@base64String", model.base64String ?? string.Empty),
                    new SQLiteParameter("@kdxFileBytes", model.kdxFileBytes ?? string.Empty),
                    new SQLiteParameter("@key", model.key ?? string.Empty),
                    new SQLiteParameter("@name", model.name ?? string.Empty));
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("KDTemplateTable UpdateTemplateModel:\n" + e.ToString() + " " + e.StackTrace);
            }
            return false;
        }

        public bool DeleteTemplateModel(int id)
        {
            try
            {
                string cmdText = "";
                // Deletes a single template by its rowid; the section and other templates are not
                // touched.
                cmdText = string.Format("DELETE FROM {0} WHERE rowid = {1}", TemplateTableName, id);
                KDSqliteHelper.ExcuteNonQuery(GetLiteConnection(), cmdText);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("KDTemplateTable DeleteTemplateModel:\n" + e.ToString() + " " + e.StackTrace);
            }
            return false;
        }
    }
}
