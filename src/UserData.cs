/*
 * Lazily created singleton that stores objects in PlayerPrefs as JSON strings under a key and
 * reads them back as an object, list or dictionary.
 */
using System.IO;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class UserData
{
    private static UserData instance;
    public UserData() {
    }

    public static UserData getInstance() {
        // The first call creates the shared instance, although the public constructor still allows
        // separate ones.
        if (instance == null)
        {
            instance = new UserData();
        }
        return instance;
    }

    //对象类型对象获取
    public T GetObject<T>(string key) where T : class
    {
        // A missing key returns the empty default, which deserializes to null, so keys that were
        // never saved read as null.
        string json = PlayerPrefs.GetString(key, string.Empty);
        JsonSerializer serializer = new JsonSerializer();
        StringReader sr = new StringReader(json);
        object o = serializer.Deserialize(new JsonTextReader(sr), typeof(T));
        T t = o as T;
        return t;
    }

    //获取集合
    public List<T> GetList<T>(string key){

        string json = PlayerPrefs.GetString(key, string.Empty);
        JsonSerializer serializer = new JsonSerializer();
        StringReader sr = new StringReader(json);
        object o = serializer.Deserialize(new JsonTextReader(sr), typeof(List<T>));
        // T has no class constraint here, but the cast still works because List<T> is always a
        // reference type.
        List<T> list = o as List<T>;
        return list;
    }

    //获取字典
    
    public Dictionary<T1, T2> GetDictionary<T1, T2>(string key)
    {

        string json = PlayerPrefs.GetString(key, string.Empty);
        JsonSerializer serializer = new JsonSerializer();
        StringReader sr = new StringReader(json);
        object o = serializer.Deserialize(new JsonTextReader(sr), typeof(Dictionary<T1,T2>));
        Dictionary<T1,T2> dict = o as Dictionary<T1,T2>;
        return dict;
    }


    //保存
    public void saveObject(string key, object obj)
    {
        
        // Saving goes through JsonHelper, so the stored text is Newtonsoft JSON, the same format
        // the getters read back.
        string json = JsonHelper.SerializeObject(obj);
        PlayerPrefs.SetString(key, json);
    }
}
