using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System;

namespace RalteTec.Common
{
    public static class JsonHelper
    {
        public static T Clone<T>(T obj) where T : new()
        {
            // With one argument this call binds to the single-parameter Serializer overload, not
            // the one with optional parameters.
            return Deserializer<T>(Serializer(obj));
        }

        public static T Deserializer<T>(string json) where T : new()
        {
            try
            {
                if (string.IsNullOrEmpty(json))
                {
                    // Null or empty input parses as an empty object, which gives a T with default
                    // property values.
                    json = "{}";
                }

                if (!string.IsNullOrEmpty(json))
                {
                    json = JsonHelper.FilterDate(json);
                }
                var jsonSet = new JsonSerializerSettings
                {
                    StringEscapeHandling = StringEscapeHandling.EscapeNonAscii
                };
                return JsonConvert.DeserializeObject<T>(json, jsonSet);
            }
            catch
            {
            }
            // Reached only when parsing throws; the caller then gets a new T instead of an
            // exception.
            return new T();
        }

        public static string Serializer(object value, bool dateFormat = false, int version = 0)
        {
            var jsonSet = new JsonSerializerSettings
            {
                StringEscapeHandling = StringEscapeHandling.EscapeNonAscii
            };
            var result = JsonConvert.SerializeObject(value, jsonSet);

            if (dateFormat)
            {
                result = JsonHelper.FilterDate(result);
            }

            return result;
        }

        public static string Serializer(object value)
        {
            var jsonSet = new JsonSerializerSettings
            {
                StringEscapeHandling = StringEscapeHandling.EscapeNonAscii
            };
            return JsonConvert.SerializeObject(value, jsonSet);
        }

        public static string FilterDate(string str)
        {
            var dateFormat = "yyyy-MM-dd HH:mm:ss";
            // Each pass handles one escaping level: bare /Date(n)/, then \/Date(n)\/, then the
            // form with doubled backslashes. Because the closing slash must come directly after
            // ")", no pass matches another level's text. Only plain digit runs match, so a sign or
            // an offset such as +0800 leaves the token unchanged.
            str = Regex.Replace(str, "/Date\\((\\d+)\\)/", match =>
            {
                var startTime = new DateTime(1970, 1, 1);
                startTime = startTime.AddMilliseconds(match.Groups[1].Value.ToLong());
                // The 1970 base has unspecified kind, so ToLocalTime treats it as UTC before
                // shifting it to the machine's time zone.
                startTime = startTime.ToLocalTime();

                return startTime.ToString(dateFormat);
            });

            str = Regex.Replace(str, "\\\\/Date\\((\\d+)\\)\\\\/", match =>
            {
                var startTime = new DateTime(1970, 1, 1);
                startTime = startTime.AddMilliseconds(match.Groups[1].Value.ToLong());
                startTime = startTime.ToLocalTime();

                return startTime.ToString(dateFormat);
            });

            str = Regex.Replace(str, "\\\\\\\\/Date\\((\\d+)\\)\\\\\\\\/", match =>
            {
                var startTime = new DateTime(1970, 1, 1);
                startTime = startTime.AddMilliseconds(match.Groups[1].Value.ToLong());
                startTime = startTime.ToLocalTime();

                return startTime.ToString(dateFormat);
            });

            return str;
        }
    }
}
