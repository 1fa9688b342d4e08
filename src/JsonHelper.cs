/*
 * Static helpers over Newtonsoft.Json that serialize any object to a JSON string and read JSON
 * back into an object, list, dictionary or anonymous-type instance.
 */
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;

public class JsonHelper
{
    /// <summary>
    /// 将对象序列化为JSON格式
    /// </summary>
    /// <param name="o">对象</param>
    /// <returns>json字符串</returns>
    public static string SerializeObject(object o)
    {
        string json = JsonConvert.SerializeObject(o);
        return json;
    }

    /// <summary>
    /// 将JSON格式反序列化为C#对象
    /// </summary>
    /// <param name="json">json字符串</param>
    /// <returns>C#对象</returns>
    public static T DeserializeJsonToObject<T>(string json) where T : class
    {
        JsonSerializer serializer = new JsonSerializer();
        StringReader sr = new StringReader(json);
        // JSON with no content deserializes to null, so an empty string yields null.
        object o = serializer.Deserialize(new JsonTextReader(sr), typeof(T));
        // The as cast gives null instead of throwing when the result is not a T, which is why T is
        // limited to classes.
        T t = o as T;
        return t;
    }

    /// <summary>
    /// 将JSON格式反序列化为C#列表
    /// </summary>
    /// <param name="json">json字符串</param>
    /// <returns>C#列表</returns>
    public static List<T> DeserializeJsonToList<T>(string json) where T : class
    {
        JsonSerializer serializer = new JsonSerializer();
        StringReader sr = new StringReader(json);
        object o = serializer.Deserialize(new JsonTextReader(sr), typeof(List<T>));
        List<T> list = o as List<T>;
        return list;
    }

    /// <summary>
    /// 将JSON格式反序列化为C#字典
    /// </summary>
    /// <param name="json">json字符串</param>
    /// <returns>C#字典</returns>
    public static Dictionary<T1, T2> DeserializeJsonToDictionary<T1, T2>(string json) 
    {
        JsonSerializer serializer = new JsonSerializer();
        StringReader sr = new StringReader(json);
        // Keys of type T1 come from JSON property names, so {"a":1} with string and int type
        // arguments maps "a" to 1.
        object o = serializer.Deserialize(new JsonTextReader(sr), typeof(Dictionary<T1, T2>));
        Dictionary<T1, T2> dict = o as Dictionary<T1, T2>;
        return dict;
    }

    /// <summary>
    /// 将JSON格式反序列化为匿名类型对象
    /// </summary>
    /// <param name="json">json字符串</param>
    /// <param name="anonymousTypeObject">匿名类code</param>
    /// <returns>匿名类类型对象</returns>
    public static T DeserializeAnonymousType<T>(string json, T anonymousTypeObject)
    {
        // Only the type of anonymousTypeObject is used and its values are ignored, so new { code =
        // 0 } serves as a template.
        T t = JsonConvert.DeserializeAnonymousType(json, anonymousTypeObject);
        return t;
    }
}
