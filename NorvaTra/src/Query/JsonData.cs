/*
 * Wraps a Newtonsoft JObject so it can pass through two kinds of serialization. For Json.NET, the
 * attached JsonDataConverter writes the wrapped object in place of the wrapper and reads it back,
 * treating an empty object as no data. For ISerializable formatters, GetObjectData stores the
 * object as one string entry named JsonData, and the protected constructor parses it back.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NorvaTra.Query
{
    /// <summary>
    /// Json数据
    /// </summary>
    [Serializable]
    [JsonConverter(typeof(JsonDataConverter))]
    public class JsonData:ISerializable
    {
        public JsonData()
        {

        }
        /// <summary>
        /// 反序列化构造函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected JsonData(SerializationInfo info, StreamingContext context)
        {
            // GetObjectData adds no entry when Data is null, so an empty info means a null Data,
            // which is left as is.
            if (info.MemberCount > 0)
            {
                var jsonString = info.GetString("JsonData");
                if (!string.IsNullOrEmpty(jsonString))
                {
                    Data = Newtonsoft.Json.Linq.JObject.Parse(jsonString);
                }
            }
        }
        /// <summary>
        /// 获取或设置json数据
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [JsonIgnore]
        public Newtonsoft.Json.Linq.JObject Data
        {
            get;
            set;
        }

        /// <summary>
        /// Json字符串
        /// </summary>
        public string JsonString
        {
            get;
            set;
        }
        /// <summary>
        /// 序列化对象数据
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (Data != null)
            {
                info.AddValue("JsonData", Data.ToString());
            }
        }
    }
    /// <summary>
    /// Json数据序列化类型
    /// </summary>
    public class JsonDataConverter : JsonConverter
    {
        /// <summary>
        /// 序列化支持类型
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public override bool CanConvert(Type objectType)
        {
            // Only the exact JsonData type is accepted, not subclasses.
            if (objectType == typeof(JsonData))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Json数据反序列化
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="objectType"></param>
        /// <param name="existingValue"></param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A non-object token, such as an array or JSON null, fails the as-cast and yields null
            // rather than a JsonData.
            JsonData data = new JsonData();
            data.Data = serializer.Deserialize(reader) as JObject;
            if (data.Data == null)
            {
                return null;
            }
            // An empty object {} gives a JsonData whose Data is null, matching what WriteJson
            // emits for null Data, so the round trip is stable.
            if (data.Data.Count == 0)
            {
                data.Data = null;
            }
            return data;
        }
        /// <summary>
        /// Json数据序列化
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="value"></param>
        /// <param name="serializer"></param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var data = value as JsonData;
            if (data != null && data.Data != null)
            {
                serializer.Serialize(writer, data.Data);
            }
            else
            {
                // A null wrapper or null Data is written as {}, never as JSON null.
                serializer.Serialize(writer, new JObject());
            }
        }
    }
}
