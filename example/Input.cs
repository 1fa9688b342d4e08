using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The Unity player's event system and screen, for the lines a person types:
///   `object`                   a tap: OnPointerClick of each IPointerClickHandler, then Button.onClick
///   `object method [argument]` SendMessage; the argument is converted to the method's one parameter
///                              (int, float, bool, Vector2 `x,y`, GameObject by name or path)
///   `object = text`            typing into the object's InputField, or dragging its Slider to the value
///   `look`                     prints the screen
/// An object is a name or path as GameObject.Find takes it; `name#i` is the i-th active object of
/// that name or path, 0-based, in hierarchy order.
/// </summary>
public static class PlayerInput
{
    /// <summary>Acts out a line; false while it has to wait for its object or a pending request or scene load.</summary>
    public static bool Act(string line)
    {
        if ((!Define.has_call_back || Application.isLoadingLevel) && !PageLoaded()) return false;
        if (line == "look")
        {
            Debug.Log("[input] look");
            Look();
            return true;
        }
        string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        GameObject target = Find(parts[0]);
        if (target == null) return false;
        if (parts.Length == 1)
        {
            Debug.Log("[input] " + line);
            Tap(target);
        }
        else if (parts[1] == "=")
        {
            Debug.Log("[input] " + line);
            TypeText(target, parts.Length > 2 ? parts[2] : "");
        }
        else return Send(target, parts[1], parts.Length > 2 ? parts[2] : null, line);
        return true;
    }

    /// <summary>
    /// The new_game page once its loading bar is full: its buttons take a tap while it asks the
    /// game info (10010), before it moves on to login.
    /// </summary>
    public static bool PageLoaded()
    {
        GameObject root = GameObject.Find("UI_Root");
        Root_Page page = root != null ? root.GetComponent<Root_Page>() : null;
        return page != null && page.loading_bar_img.fillAmount >= 1f && !Application.isLoadingLevel;
    }

    /// <summary>As GameObject.Find, and `name#i` for the i-th match under the root of the first.</summary>
    static GameObject Find(string name)
    {
        int hash = name.LastIndexOf('#');
        int index;
        if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out index)) return GameObject.Find(name);
        List<GameObject> found = Matches(name.Substring(0, hash));
        return index >= 0 && index < found.Count ? found[index] : null;
    }

    static List<GameObject> Matches(string path)
    {
        List<GameObject> found = new List<GameObject>();
        GameObject first = GameObject.Find(path);
        if (first != null) Collect(Root(first.transform), path, found);
        return found;
    }

    static Transform Root(Transform t)
    {
        while (t.parent != null) t = t.parent;
        return t;
    }

    static void Collect(Transform t, string path, List<GameObject> found)
    {
        if (!t.gameObject.activeSelf) return;
        string[] parts = path.Trim('/').Split('/');
        Transform up = t;
        int i = parts.Length - 1;
        if (up.name == parts[i])
        {
            while (i > 0 && up.parent != null && up.parent.name == parts[i - 1]) { up = up.parent; i--; }
            if (i == 0 && (!path.StartsWith("/") || up.parent == null)) found.Add(t.gameObject);
        }
        for (int c = 0; c < t.childCount; c++) Collect(t.GetChild(c), path, found);
    }

    // As Unity's event system: the click goes to the tapped object or its nearest parent that takes
    // one: OnPointerClick of each of its IPointerClickHandlers, then its Button's onClick.
    static void Tap(GameObject tapped)
    {
        for (Transform t = tapped.transform; t != null; t = t.parent)
        {
            List<IPointerClickHandler> handlers = new List<IPointerClickHandler>();
            foreach (IPointerClickHandler h in t.GetComponentsInChildren<IPointerClickHandler>())
                if (((Component)h).transform == t && ((Behaviour)h).isActiveAndEnabled) handlers.Add(h);
            Button button = t.GetComponent<Button>();
            if (handlers.Count == 0 && button == null) continue;
            PointerEventData data = new PointerEventData(EventSystem.current);
            foreach (IPointerClickHandler h in handlers) h.OnPointerClick(data);
            if (button != null && button.IsActive() && button.interactable) button.onClick.Invoke();
            return;
        }
        Debug.Log("[input] nothing takes a tap on " + tapped.name);
    }

    static void TypeText(GameObject target, string text)
    {
        InputField field = target.GetComponent<InputField>();
        Slider slider = target.GetComponent<Slider>();
        float value;
        if (field != null) field.text = text;
        else if (slider != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) slider.value = value;
        else Debug.Log("[input] " + target.name + " takes no '" + text + "'");
    }

    // SendMessage, the argument converted to the type of the method's one parameter; waits while
    // an argument naming an object finds none.
    static bool Send(GameObject target, string method, string argument, string line)
    {
        object value = argument;
        Type type = argument == null ? null : ParameterType(target, method);
        try
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            string[] xy = argument == null ? null : argument.Split(',');
            if (type == typeof(int)) value = int.Parse(argument, c);
            else if (type == typeof(float)) value = float.Parse(argument, c);
            else if (type == typeof(bool)) value = bool.Parse(argument);
            else if (type == typeof(Vector2)) value = new Vector2(float.Parse(xy[0], c), float.Parse(xy[1], c));
            else if (type == typeof(GameObject) && (value = Find(argument)) == null) return false;
        }
        catch (Exception e)
        {
            Debug.Log("[input] " + line + ": " + argument + " is no " + type.Name + " (" + e.Message + ")");
            return true;
        }
        Debug.Log("[input] " + line);
        if (argument == null) target.SendMessage(method);
        else target.SendMessage(method, value);
        return true;
    }

    // The parameter type of the first one-parameter method of that name on the object's scripts.
    static Type ParameterType(GameObject target, string method)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (MonoBehaviour mb in target.GetComponentsInChildren<MonoBehaviour>())
        {
            if (mb.gameObject != target) continue;
            for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.Name == method && m.GetParameters().Length == 1) return m.GetParameters()[0].ParameterType;
        }
        return null;
    }

    /// <summary>
    /// Prints the screen: the scene, the village's submenu and open popmenus, and each visible
    /// non-empty Text, InputField and Slider under UI_Root with a path that reaches it.
    /// </summary>
    public static void Look()
    {
        string head = "[screen] scene '" + Application.loadedLevelName + "'";
        UI_Root_manager ui = Define.UI_Root_mngr;
        if (ui != null)
        {
            List<string> open = new List<string>();
            foreach (Transform container in new[] { ui.pop_window_container_trans, ui.recycle_pop_window_container_trans })
                for (int c = 0; c < container.childCount; c++)
                    if (container.GetChild(c).gameObject.activeSelf) open.Add(container.GetChild(c).name);
            head += ", submenu " + UI_Root_manager.get_current_ui() + ", popmenus: " + (open.Count > 0 ? string.Join(", ", open) : "none");
        }
        Console.WriteLine(head);
        GameObject root = GameObject.Find("UI_Root");
        if (root == null) return;
        foreach (Text text in root.GetComponentsInChildren<Text>())
            if (text.enabled && text.text.Trim().Length > 0)
                Console.WriteLine("[screen]   " + PathOf(text.gameObject) + ": " + text.text.Replace("\n", " / "));
        // What a person has typed or dragged shows too, in the form that sets it.
        foreach (InputField field in root.GetComponentsInChildren<InputField>())
            if (field.text.Length > 0) Console.WriteLine("[screen]   " + PathOf(field.gameObject) + " = " + field.text);
        foreach (Slider slider in root.GetComponentsInChildren<Slider>())
            Console.WriteLine("[screen]   " + PathOf(slider.gameObject) + " = " + slider.value.ToString(CultureInfo.InvariantCulture));
    }

    // The shortest path that narrows the matches as far as the whole path does, with #i when
    // rows of one name remain; the whole path from the root if that reaches another object.
    static string PathOf(GameObject go)
    {
        List<string> paths = new List<string>();
        for (Transform t = go.transform; t != null; t = t.parent)
            paths.Add(t.name + (paths.Count > 0 ? "/" + paths[paths.Count - 1] : ""));
        paths.Add("/" + paths[paths.Count - 1]);
        int least = Matches(paths[paths.Count - 1]).Count;
        foreach (string path in paths)
        {
            List<GameObject> found = Matches(path);
            if (found.Count != least) continue;
            string name = least > 1 ? path + "#" + found.IndexOf(go) : path;
            if (Find(name) == go) return name;
        }
        return paths[paths.Count - 1] + "#" + Matches(paths[paths.Count - 1]).IndexOf(go);
    }
}
