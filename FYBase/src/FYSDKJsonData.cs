/*
 * Wraps a Newtonsoft.Json token so JSON exchanged with the native layer can be parsed, read, built
 * and turned back into text. FYSDKJsonMapper parses text into a wrapper, the indexer walks and
 * writes fields, GetList walks arrays, and ToString gives the text to send.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FYBase
{
    /// <summary>
    /// 与原生层交换的JSON数据，解析和生成交给Newtonsoft.Json
    /// </summary>
    public class FYSDKJsonData
    {
        /// <summary>
        /// Null when the wrapper stands for a missing field or a field read from a non-object;
        /// ToString then yields an empty string.
        /// </summary>
        private readonly JToken token;

        public FYSDKJsonData()
        {
            token = new JObject();
        }

        internal FYSDKJsonData(JToken token)
        {
            this.token = token;
        }

        /// <summary>
        /// 取字段值，字段不存在时值为空；赋值时写入字段
        /// </summary>
        public FYSDKJsonData this[string key]
        {
            // The child wrapper shares the parent's token, so a field set through it edits the
            // parent tree in place.
            get { return new FYSDKJsonData((token as JObject)?[key]); }
            set { token[key] = value.token; }
        }

        public static implicit operator FYSDKJsonData(string value)
        {
            // Lets data[key] = "text" store a JSON string value.
            return new FYSDKJsonData(new JValue(value));
        }

        /// <summary>
        /// 数组的元素，不是数组时返回null
        /// </summary>
        public IList<FYSDKJsonData> GetList()
        {
            return (token as JArray)?.Select(item => new FYSDKJsonData(item)).ToList();
        }

        /// <summary>
        /// 值本身的文本：字符串为其内容，对象和数组为JSON文本，空值为空串
        /// </summary>
        public override string ToString()
        {
            if (token == null || token.Type == JTokenType.Null) return "";
            if (token.Type == JTokenType.String) return (string)token;
            // Compact form, e.g. an object holding a:1 gives {"a":1} and the number 5 gives 5.
            return token.ToString(Formatting.None);
        }
    }

    public static class FYSDKJsonMapper
    {
        public static FYSDKJsonData ToObject(string json)
        {
            return new FYSDKJsonData(JToken.Parse(json));
        }
    }
}
