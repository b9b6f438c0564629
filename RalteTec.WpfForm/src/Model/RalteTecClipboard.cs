/*
 * Holds the last copied structure JSON in a static property shared across the app, and checks
 * whether a string parses as a JSON object.
 */
using TalleFen;

namespace RalteTec.WpfForm.Model
{
    public class RalteTecClipboard
    {
        /// <summary>
        /// 最后 剪贴板的 结构 数据
        /// 在Copy时赋值，在Paste时使用
        /// </summary>
        public static string ContentKdJson { get; set; }
        //---------------------------------------------------------------
        #region 验证json格式
        /// <summary>
        /// 验证json格式
        /// 不能验证空格
        /// </summary>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        public static bool IsAvailableJson(string jsonString)
        {
            bool returnResult = false;
            // Null or empty input returns false without parsing, while whitespace-only text is
            // parsed and fails.
            if (!string.IsNullOrEmpty(jsonString)) {
                //首先验证格式
                try
                {
                    // JObject.Parse accepts only a top-level object. "{}" passes, while "[1]" or
                    // "abc" throw JsonReaderException and give false.
                    Newtonsoft.Json.Linq.JObject.Parse(jsonString);
                    returnResult = true;
                    //这里就不作为一个结构去解析了，只要是有结构数据就是json格式的。
                }
                catch (Newtonsoft.Json.JsonReaderException)
                {
                    //Exception in parsing json
                }
            }
            return returnResult;
        }
        #endregion
    }
}
