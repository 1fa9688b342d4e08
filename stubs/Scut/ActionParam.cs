// Stand-in for the Scut client SDK's ActionParam: the named values an action sends (and, as the
// game's ActionResult, the values a reply is decoded into).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

public class ActionParam
{
    private readonly Dictionary<string, object> values = new Dictionary<string, object>();

    public ActionParam()
    {
    }

    /// <summary>Takes the readable properties of value as its named values.</summary>
    public ActionParam(object value)
    {
        if (value == null)
        {
            return;
        }
        foreach (PropertyInfo property in value.GetType().GetProperties())
        {
            if (property.CanRead && property.GetIndexParameters().Length == 0)
            {
                values[property.Name] = property.GetValue(value, null);
            }
        }
    }

    /// <summary>A missing name reads as null.</summary>
    public object this[string name]
    {
        get
        {
            object value;
            return values.TryGetValue(name, out value) ? value : null;
        }
        set { values[name] = value; }
    }

    /// <summary>A missing name gives default(T); other value types are converted to T.</summary>
    public T Get<T>(string name)
    {
        object value = this[name];
        if (value == null)
        {
            return default(T);
        }
        if (value is T)
        {
            return (T)value;
        }
        return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }
}
