// Stand-in for Unity's serialization: Instantiate's deep copy of an object tree (serialized fields copied,
// references inside the tree remapped to the copies) and the Inspector references that a scene or prefab
// gives a component (Wiring).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate first builds the whole copied tree, recording each original object, transform
    /// and component against its copy in one map. Only then does it copy serialized fields, so a
    /// reference that points into the tree is swapped for its copy through that map. A reference
    /// that points outside the tree keeps its original target. Wiring fills the null Inspector
    /// references of a freshly built tree.
    /// </summary>
    internal static class Serialized
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Fields Unity serializes (public or [SerializeField]); the stand-ins' own state counts too.
        internal static IEnumerable<FieldInfo> Of(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == typeof(Object).Assembly)
                        yield return f;
                }
        }

        internal static bool IsPlainSerializable(Type t)
        {
            return t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;
            Dictionary<object, object> map = new Dictionary<object, object>();
            if (go == null && comp == null)
            {
                Object art = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                CopyFields(original, art, map, 0);
                art.name = original.name + "(Clone)";
                return art;
            }
            GameObject src = go ?? comp.gameObject;
            GameObject copy;
            Engine.s_Building++;
            try
            {
                copy = CloneTree(src, null, map);
                copy.name = src.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
            }
            finally { Engine.s_Building--; }
            Engine.Activate(copy);
            return go != null ? (Object)copy : (Object)map[comp];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject dst = new GameObject(src.name);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.layer = src.layer;
            map[src] = dst;
            if (src.transform is RectTransform) dst.EnsureRectTransform();
            map[src.transform] = dst.transform;
            if (parent != null)
            {
                dst.transform.m_Parent = parent;
                parent.m_Children.Add(dst.transform);
            }
            foreach (Component c in src.m_Components)
                if (!(c is Transform)) map[c] = dst.AddComponent(c.GetType());
            foreach (Transform child in src.transform.m_Children)
                CloneTree(child.gameObject, dst.transform, map);
            return dst;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Serialized.Of(src.GetType()))
            {
                object v;
                if (Copy(f.GetValue(src), map, depth, out v)) f.SetValue(dst, v);
            }
        }

        static bool Copy(object value, Dictionary<object, object> map, int depth, out object result)
        {
            result = value;
            if (value == null || depth > 10) return false;
            Type t = value.GetType();
            if (value is Object)
            {
                object m;
                if (map.TryGetValue(value, out m)) result = m;
                return true;
            }
            if (t.IsValueType || value is string) return true;
            Array a = value as Array;
            if (a != null)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    if (Copy(a.GetValue(i), map, depth + 1, out e)) na.SetValue(e, i);
                }
                result = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    object e;
                    nl.Add(Copy(item, map, depth + 1, out e) ? e : null);
                }
                result = nl;
                return true;
            }
            if (!Serialized.IsPlainSerializable(t)) return false;
            object clone = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, clone, map, depth + 1);
            result = clone;
            return true;
        }
    }

    internal static class Wiring
    {
        internal static GameObject Child(GameObject parent, string name)
        {
            Transform t = parent.transform.Find(name);
            if (t != null) return t.gameObject;
            GameObject go = new GameObject(name, parent.m_IsAsset);
            go.transform.m_Parent = parent.transform;
            parent.transform.m_Children.Add(go.transform);
            return go;
        }

        // Gives every null Inspector reference of the tree's components a value, as a saved scene or
        // prefab would: a child named after the field carrying the field's type (with no such child, a script
        // type already in the scene, or in the prefab, is referenced instead), a blank placeholder for art, empty arrays
        // and lists, "" for strings.
        internal static void Wire(GameObject root, bool asset)
        {
            // Unity leaves an unassigned object reference null. Here such a field gets a found or
            // newly created child component. Each item's chain of types and the 5000-item budget
            // stop runaway creation when a created component's own fields ask for more.
            Queue<KeyValuePair<Component, HashSet<Type>>> work = new Queue<KeyValuePair<Component, HashSet<Type>>>();
            foreach (Component c in root.GetComponentsInChildren<Component>(true))
                work.Enqueue(new KeyValuePair<Component, HashSet<Type>>(c, new HashSet<Type> { c.GetType() }));
            int budget = 5000;
            while (work.Count > 0 && budget-- > 0)
            {
                KeyValuePair<Component, HashSet<Type>> item = work.Dequeue();
                Component owner = item.Key;
                foreach (FieldInfo f in Serialized.Of(owner.GetType()))
                {
                    if (f.DeclaringType.Assembly == typeof(Object).Assembly && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (f.IsDefined(typeof(HideInInspector), false)) continue;
                    Type ft = f.FieldType;
                    if (FillList(owner, f, work, item.Value) || f.GetValue(owner) != null) continue;
                    if (ft == typeof(string)) f.SetValue(owner, "");
                    else if (ft.IsArray) f.SetValue(owner, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(owner, Activator.CreateInstance(ft));
                    else if (Resources.IsArt(ft)) f.SetValue(owner, Resources.Placeholder(ft, f.Name));
                    else if (ft == typeof(GameObject)) f.SetValue(owner, Child(owner.gameObject, f.Name));
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && !item.Value.Contains(ft))
                    {
                        Transform named = owner.transform.Find(f.Name);
                        Component target = named != null ? named.GetComponent(ft) : null;
                        if (target == null) target = Existing(ft, asset ? root : null, owner);
                        if (target == null)
                        {
                            GameObject child = Child(owner.gameObject, f.Name);
                            target = child.GetComponent(ft) ?? child.AddComponent(ft);
                            HashSet<Type> chain = new HashSet<Type>(item.Value) { ft };
                            foreach (Component c in child.GetComponentsInChildren<Component>(true))
                                work.Enqueue(new KeyValuePair<Component, HashSet<Type>>(c, chain));
                        }
                        f.SetValue(owner, target);
                    }
                }
            }
        }

        // A list or array field holds the owner's children named `field[0]`, `field[1]`, ... in order:
        // the child itself, its component of the element type, or a blank placeholder for art.
        static bool FillList(Component owner, FieldInfo f, Queue<KeyValuePair<Component, HashSet<Type>>> work, HashSet<Type> chain)
        {
            Type ft = f.FieldType;
            Type et = ft.IsArray ? ft.GetElementType()
                : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
            IList current = f.GetValue(owner) as IList;
            if (et == null || (current != null && current.Count > 0)) return false;
            List<object> items = new List<object>();
            Transform child;
            while ((child = owner.transform.Find(f.Name + "[" + items.Count + "]")) != null)
            {
                GameObject go = child.gameObject;
                if (et == typeof(GameObject)) items.Add(go);
                else if (Resources.IsArt(et)) items.Add(Resources.Placeholder(et, go.name));
                else if (typeof(Component).IsAssignableFrom(et))
                {
                    Component c = go.GetComponent(et);
                    if (c == null)
                    {
                        c = go.AddComponent(et);
                        work.Enqueue(new KeyValuePair<Component, HashSet<Type>>(c, chain));
                    }
                    items.Add(c);
                }
                else return false;
            }
            if (items.Count == 0) return false;
            IList list = ft.IsArray ? (IList)Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(ft);
            for (int i = 0; i < items.Count; i++)
                if (ft.IsArray) list[i] = items[i]; else list.Add(items[i]);
            f.SetValue(owner, list);
            return true;
        }

        static Component Existing(Type type, GameObject prefabRoot, Component owner)
        {
            if (type.Assembly == typeof(Object).Assembly) return null;
            IEnumerable<Component> candidates = prefabRoot != null
                ? (IEnumerable<Component>)prefabRoot.GetComponentsInChildren<Component>(true)
                : AllSceneComponents();
            foreach (Component c in candidates)
                if (c != owner && type.IsInstanceOfType(c)) return c;
            return null;
        }

        static IEnumerable<Component> AllSceneComponents()
        {
            foreach (GameObject go in Engine.Objects())
                if (!go.m_Destroyed)
                    foreach (Component c in go.m_Components) yield return c;
        }
    }
}
