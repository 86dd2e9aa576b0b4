using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebAction.数据处理;

namespace WebAction.流程
{
    /// <summary>
    /// 数据处理规则集合存为 [{"规则名称":..,"参数JSON":..}] 数组，不带类型名
    /// </summary>
    public class 数据处理规则集合转换器Json : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(数据处理规则集合);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var 集合 = (数据处理规则集合)value;
            new JArray(集合.规则列表.Select(r => new JObject
            {
                ["规则名称"] = r.规则名称 ?? "",
                ["参数JSON"] = r.参数JSON ?? ""
            })).WriteTo(writer);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var 集合 = new 数据处理规则集合();
            if (JToken.Load(reader) is JArray 数组)
            {
                foreach (var 项 in 数组.OfType<JObject>())
                    集合.规则列表.Add(new 规则存储对象 { 规则名称 = (string)项["规则名称"] ?? "", 参数JSON = (string)项["参数JSON"] ?? "" });
            }
            return 集合;
        }
    }
}
