/*
 * Generic Json.NET converter that writes a type as a JSON object of its public read-write
 * properties and reads it back the same way. This avoids the plain-string form such types would
 * otherwise get. The two concrete subclasses bind it to the rule chain and the HTTP body
 * collection types.
 */
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebAction.流程
{
    /// <summary>
    /// 带属性网格 TypeConverter 的类型会被 Json.NET 当作字符串，只存下 ToString() 摘要；
    /// 步骤序列化器用这里的转换器按公开属性逐个读写，保留完整内容。
    /// </summary>
    public abstract class 按属性Json转换器<T> : JsonConverter<T> where T : new()
    {
        /// <summary>
        /// Computed once per closed generic type; indexers and read-only or write-only properties
        /// are left out.
        /// </summary>
        private static readonly PropertyInfo[] _属性 = typeof(T).GetProperties()
            .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0).ToArray();

        public override void WriteJson(JsonWriter writer, T value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            foreach (var p in _属性)
            {
                writer.WritePropertyName(p.Name);
                // Each value goes back through the serializer, so converters and settings for the
                // nested types still apply.
                serializer.Serialize(writer, p.GetValue(value));
            }
            writer.WriteEndObject();
        }

        public override T ReadJson(JsonReader reader, Type objectType, T existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // A JSON null gives default, which is null for these reference types.
            if (reader.TokenType == JsonToken.Null) return default;
            var 对象 = JObject.Load(reader);
            var 结果 = new T();
            foreach (var p in _属性)
            {
                // Missing keys leave the property at the value set by new T(), e.g. an empty 规则列表.
                if (对象.TryGetValue(p.Name, out var 值))
                    p.SetValue(结果, 值.ToObject(p.PropertyType, serializer));
            }
            return 结果;
        }
    }

    public class 数据处理规则集合转换器Json : 按属性Json转换器<WebAction.数据处理.数据处理规则集合> { }

    public class Http请求体集合转换器Json : 按属性Json转换器<WebAction.实体类.网络请求.Http请求体集合> { }
}
