/*
 * Extension helpers that turn database names and SQL Server type keywords into C# source text,
 * name weekdays, and convert objects to primitive values. Name conversion splits on underscores
 * and capitalises each segment. The type and default methods map a SQL type keyword to a C# type
 * name or literal. The To* converters call ToString and then TryParse with the current culture. On
 * null or failed parsing they return the type's default instead of throwing.
 */
using System;
using Newtonsoft.Json;

namespace RalteTec.Common
{
    public static class ObjectExtensions
    {
        public static string ConvertTableName(this string name)
        {
            // Drops the first underscore segment and Pascal-cases the rest: "T_USER_INFO" becomes
            // "UserInfo". A name with no underscore gives an empty string.
            var arry = name.Split('_');
            var tableName = string.Empty;
            for (var i = 1; i < arry.Length; i++)
            {
                var char_arry = arry[i].ToLower().ToCharArray();
                for (var j = 0; j < char_arry.Length; j++)
                {
                    if (j == 0)
                    {
                        tableName += char_arry[j].ToString().ToUpper();
                    }
                    else
                    {
                        tableName += char_arry[j].ToString();
                    }
                }
            }
            return tableName;
        }

        public static string ConvertColumnName(this string name)
        {
            // Pascal-cases every segment: "USER_NAME" becomes "UserName". Empty segments from
            // doubled underscores add nothing.
            var arry = name.Split('_');
            var tableName = string.Empty;
            for (var i = 0; i < arry.Length; i++)
            {
                var char_arry = arry[i].ToLower().ToCharArray();
                for (var j = 0; j < char_arry.Length; j++)
                {
                    if (j == 0)
                    {
                        tableName += char_arry[j].ToString().ToUpper();
                    }
                    else
                    {
                        tableName += char_arry[j].ToString();
                    }
                }
            }
            return tableName;
        }

        public static string GetCSharpVariableType(this string sqlType, string columName)
        {
            string cSharpType = "string";
            // These column names are always typed string, whatever their SQL type. The names are
            // compared case-insensitively.
            if (columName.ToUpper() == "ID" || columName.ToUpper() == "CREATE_MAN" || columName.ToUpper() == "CREATEMAN"
                || columName.ToUpper() == "MODIFY_MAN" || columName.ToUpper() == "MODIFYMAN")
            {
                return cSharpType;
            }
            // Keywords match case-sensitively, so "INT" or any unlisted type falls back to string.
            switch (sqlType)
            {
                case "bigint":
                    // Value types come back as nullable names, except uniqueidentifier,
                    // datetimeoffset and tinyint, which map to non-nullable names.
                    cSharpType = "long?";
                    break;
                case "smallint":
                    cSharpType = "short?";
                    break;
                case "int":
                    cSharpType = "int?";
                    break;
                case "uniqueidentifier":
                    cSharpType = "Guid";
                    break;
                case "smalldatetime":
                case "datetime":
                case "datetime2":
                case "date":
                case "time":
                    cSharpType = "DateTime?";
                    break;
                case "datetimeoffset":
                    cSharpType = "DateTimeOffset";
                    break;
                case "float":
                    cSharpType = "double?";
                    break;
                case "real":
                    cSharpType = "float?";
                    break;
                case "numeric":
                case "smallmoney":
                case "decimal":
                case "money":
                    cSharpType = "decimal?";
                    break;
                case "tinyint":
                    cSharpType = "byte";
                    break;
                case "bit":
                    cSharpType = "bool?";
                    break;
                case "image":
                case "binary":
                case "varbinary":
                case "timestamp":
                    cSharpType = "byte[]";
                    break;
                case "geography":
                    cSharpType = "Microsoft.SqlServer.Types.SqlGeography";
                    break;
                case "geometry":
                    cSharpType = "Microsoft.SqlServer.Types.SqlGeometry";
                    break;
            }
            return cSharpType;
        }

        public static string GetCSharpVariableTypeDefault(this string sqlType, string columName)
        {
            // Results are C# expression text that follows the same cases as GetCSharpVariableType.
            // The fixed column names and unknown types get the empty-string literal.
            string cSharpType = "\"\"";
            if (columName.ToUpper() == "ID" || columName.ToUpper() == "CREATE_MAN" || columName.ToUpper() == "CREATEMAN"
                 || columName.ToUpper() == "MODIFY_MAN" || columName.ToUpper() == "MODIFYMAN")
            {
                return cSharpType;
            }
            switch (sqlType)
            {
                case "bigint":
                    cSharpType = "0";
                    break;
                case "smallint":
                    cSharpType = "0";
                    break;
                case "int":
                    cSharpType = "0";
                    break;
                case "uniqueidentifier":
                    cSharpType = "Guid.Empty";
                    break;
                case "smalldatetime":
                case "datetime":
                case "datetime2":
                case "date":
                case "time":
                    // Every date and time type, datetimeoffset included, defaults to the text
                    // DateTime.Now.
                    cSharpType = "DateTime.Now";
                    break;
                case "datetimeoffset":
                    cSharpType = "DateTime.Now";
                    break;
                case "float":
                    cSharpType = "0.0f";
                    break;
                case "real":
                    cSharpType = "0.0f";
                    break;
                case "numeric":
                case "smallmoney":
                case "decimal":
                case "money":
                    cSharpType = "0";
                    break;
                case "tinyint":
                    cSharpType = "0";
                    break;
                case "bit":
                    cSharpType = "true";
                    break;
                case "image":
                case "binary":
                case "varbinary":
                case "timestamp":
                    cSharpType = "null";
                    break;
                case "geography":
                    cSharpType = "Microsoft.SqlServer.Types.SqlGeography";
                    break;
                case "geometry":
                    cSharpType = "Microsoft.SqlServer.Types.SqlGeometry";
                    break;
            }
            return cSharpType;
        }

        public static string CaculateWeekDay(this DateTime dt)
        {
            var year = dt.Year;
            var month = dt.Month;
            var day = dt.Day;
            // January and February count as months 13 and 14 of the previous year, so the formula
            // below works with years that begin in March.
            if (month == 1)
            {
                month = 13;
                year = year - 1;
            }
            if (month == 2)
            {
                month = 14;
                year = year - 1;
            }
            // The formula gives 1 for Monday through 7 for Sunday. For 2024-01-01 the inputs are
            // month 13 and year 2023, so the sum is 1+26+8+2023+505-20+5 = 2548. That is 0 mod 7,
            // which gives 1, Monday.
            var week = (day + (2 * month) + ((3 * (month + 1) / 5)) + year + (year / 4) - (year / 100) + (year / 400)) % 7 + 1;
            var weekDay = "";
            switch (week)
            {
                case 1:
                    weekDay = "星期一";
                    break;
                case 2:
                    weekDay = "星期二";
                    break;
                case 3:
                    weekDay = "星期三";
                    break;
                case 4:
                    weekDay = "星期四";
                    break;
                case 5:
                    weekDay = "星期五";
                    break;
                case 6:
                    weekDay = "星期六";
                    break;
                case 7:
                    weekDay = "星期日";
                    break;
                default:
                    break;
            }
            return weekDay;
        }

        public static string ToStandardTime()
        {
            // The array is indexed by DayOfWeek, where Sunday is 0, so it starts with the Sunday
            // name.
            string[] weekDays = { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };
            string weekStr = weekDays[Convert.ToInt32(((int)DateTime.Now.DayOfWeek).ToString("d"))].ToString();
            // Builds the date with year, month and day markers, then the weekday name, then
            // 24-hour HH:mm. Each part reads DateTime.Now separately.
            return DateTime.Now.ToString("yyyy年MM月dd日") + " " + weekStr + " " + DateTime.Now.ToString("HH:mm");
        }

        public static DateTime ToDateTime(this object value)
        {
            // A null object and text that fails to parse both give DateTime.MinValue.
            if (value == null)
            {
                return default(DateTime);
            }
            DateTime time;
            if (!DateTime.TryParse(value.ToString(), out time))
            {
                time = default(DateTime);
            }
            return time;
        }

        /// <summary>
        /// For a receiver typed as string, the StringExtensions overload with invariant-culture
        /// parsing is chosen instead. This version applies to other types and to strings typed as
        /// object.
        /// </summary>
        public static int ToInt(this object value)
        {
            if (value == null)
            {
                return default(int);
            }
            int parsed;
            // Only integral text parses: a boxed 3.5 becomes "3.5", which fails, so the result is
            // 0.
            if (!int.TryParse(value.ToString(), out parsed))
            {
                parsed = default(int);
            }
            return parsed;
        }

        public static long ToLong(this object value)
        {
            if (value == null)
            {
                return default(long);
            }
            long parsed;
            if (!long.TryParse(value.ToString(), out parsed))
            {
                parsed = default(long);
            }
            return parsed;
        }

        /// <summary>
        /// Because parsing uses the current culture, "1.5" fails and gives 0 where the decimal
        /// separator is a comma.
        /// </summary>
        public static float ToFloat(this object value)
        {
            if (value == null)
            {
                return default(float);
            }
            float parsed;
            if (!float.TryParse(value.ToString(), out parsed))
            {
                parsed = default(float);
            }
            return parsed;
        }

        public static double ToDouble(this object value)
        {
            if (value == null)
            {
                return default(double);
            }
            double parsed;
            if (!double.TryParse(value.ToString(), out parsed))
            {
                parsed = default(double);
            }
            return parsed;
        }

        /// <summary>
        /// There is no string overload of ToDecimal, so string receivers use this current-culture
        /// version too.
        /// </summary>
        public static decimal ToDecimal(this object value)
        {
            if (value == null)
            {
                return 0M;
            }
            decimal parsed;
            if (!decimal.TryParse(value.ToString(), out parsed))
            {
                parsed = default(decimal);
            }
            return parsed;
        }

        public static bool ToBool(this object value)
        {
            if (value == null)
            {
                return false;
            }
            bool parsed;
            // Only "true" or "false", in any letter case, parse; "1", "yes" and any other text
            // give false.
            if (!bool.TryParse(value.ToString(), out parsed))
            {
                parsed = false;
            }
            return parsed;
        }

        public static string ToJsonStr(this object value)
        {
            // Uses Newtonsoft's default settings, so unlike JsonHelper.Serializer it writes
            // non-ASCII characters as they are.
            return JsonConvert.SerializeObject(value);
        }
    }
}
