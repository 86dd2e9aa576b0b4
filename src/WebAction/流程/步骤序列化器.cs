/*
 * Converts 步骤包装 objects and lists to and from JSON with Newtonsoft.Json, embedding $type names for
 * objects. Before deserializing, every $type in the input is resolved and checked against an allow
 * rule, and any failure is logged under the 数据 category and turned into null or an empty list
 * rather than an exception. Enums are written as strings, and the converters 数据处理规则集合转换器Json and
 * Http请求体集合转换器Json are registered in the shared settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebAction.流程
{
    /// <summary>
    /// 步骤序列化工具 - JSON 序列化/反序列化
    /// </summary>
    public static class 步骤序列化器
    {
        /// <summary>
        /// 将步骤包装序列化为 JSON 字符串
        /// </summary>
        public static string 序列化(步骤包装 步骤)
        {
            return JsonConvert.SerializeObject(步骤, _设置);
        }

        /// <summary>
        /// 从 JSON 字符串反序列化步骤包装
        /// </summary>
        public static 步骤包装 反序列化(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            try
            {
                // The $type check runs on a parsed token tree first, so a rejected type aborts
                // before Json.NET instantiates anything.
                校验类型名(JToken.Parse(json));
                return JsonConvert.DeserializeObject<步骤包装>(json, _设置);
            }
            catch (Exception ex)
            {
                // Only the first 300 characters of the input are logged, keeping large payloads
                // out of the log.
                日志工具.数据日志.错误("步骤序列化器", $"反序列化失败: {ex.GetType().Name}: {ex.Message}\nJSON前300字符: {json.Substring(0, Math.Min(300, json.Length))}", ex);
                return null;
            }
        }

        /// <summary>将步骤列表序列化为 JSON 字符串（保留类型信息）</summary>
        public static string 序列化列表(List<步骤包装> 列表)
        {
            return JsonConvert.SerializeObject(列表, _设置);
        }

        /// <summary>从 JSON 字符串反序列化步骤列表</summary>
        public static List<步骤包装> 反序列化列表(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return new List<步骤包装>();
            try
            {
                校验类型名(JToken.Parse(json));
                // A JSON literal null deserializes to null, which is replaced with an empty list.
                return JsonConvert.DeserializeObject<List<步骤包装>>(json, _设置) ?? new List<步骤包装>();
            }
            catch (Exception ex)
            {
                日志工具.数据日志.错误("步骤序列化器", $"反序列化列表失败: {ex.GetType().Name}: {ex.Message}\nJSON前300字符: {json.Substring(0, Math.Min(300, json.Length))}", ex);
                return new List<步骤包装>();
            }
        }

        private static void 校验类型名(JToken 节点)
        {
            // A bare value such as a string or number cannot carry $type, so it is skipped.
            if (!(节点 is JContainer 容器)) return;
            foreach (var 属性 in 容器.DescendantsAndSelf().OfType<JProperty>())
            {
                if (属性.Name != "$type") continue;
                // A $type that is not a string yields a null name and is rejected below.
                var 类型名 = 属性.Value.Type == JTokenType.String ? (string)属性.Value : null;
                // With throwOnError false, GetType returns null for a name it cannot resolve,
                // which also counts as unsupported.
                var 类型 = 类型名 == null ? null : Type.GetType(类型名, false);
                if (类型 == null || !类型受支持(类型))
                    throw new JsonSerializationException($"不支持的类型: {类型名}");
            }
        }

        private static bool 类型受支持(Type 类型)
        {
            // Arrays and closed generics are checked recursively, so List<步骤包装> passes only
            // because both List<> and 步骤包装 pass.
            if (类型.IsArray) return 类型受支持(类型.GetElementType());
            if (类型.IsGenericType && !类型.IsGenericTypeDefinition)
                return 类型受支持(类型.GetGenericTypeDefinition()) && 类型.GetGenericArguments().All(类型受支持);
            // Any type from the assembly that defines 步骤包装 is accepted.
            if (类型.Assembly == typeof(步骤包装).Assembly) return true;
            if (类型.IsPrimitive || 类型.IsEnum || 类型 == typeof(string) || 类型 == typeof(decimal)
                || 类型 == typeof(DateTime) || 类型 == typeof(DateTimeOffset) || 类型 == typeof(TimeSpan) || 类型 == typeof(Guid))
                return true;
            // Open generic definitions pass only from System.Collections.Generic or as Nullable<>;
            // Dictionary<string,int> passes, while a generic from another namespace does not.
            return 类型.IsGenericTypeDefinition && (类型.Namespace == "System.Collections.Generic" || 类型 == typeof(Nullable<>));
        }

        /// <summary>
        /// TypeNameHandling.Objects writes $type on objects but not on collections, and
        /// NullValueHandling.Ignore omits null properties, so on reading those properties keep
        /// their constructor defaults.
        /// </summary>
        private static readonly JsonSerializerSettings _设置 = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Objects,
            Formatting = Formatting.None,
            NullValueHandling = NullValueHandling.Ignore,
            Converters = {
                new Newtonsoft.Json.Converters.StringEnumConverter(),
                new 数据处理规则集合转换器Json(),
                new Http请求体集合转换器Json()
            }
        };
    }
}
