// Stand-in for Unity prefabs: builds a view (a GameObject tree to instantiate) from a plain layout
// file, Resources/<path>.view.
//
// The first line names the root's components (>Type: a child carrying that component). Each
// further line is "field spec...", where field
// is a serialized field of a component (dotted for fields of the objects made for other fields)
// and spec is any of:
//   -        leave the field empty          .      the root object itself
//   Type     the component to put there     xN     the length of an array or list
//   +Type    one more component there       >Type  a child object carrying that component
//   ^        wrap the object in a parent    =v     a value for a plain field
//   @field   put the object under the object made for that field (a sibling field)
//   &path    the view at path itself (a prefab the code instantiates), not a child
// A serialized field that no line names gets a child object named after it, carrying the
// field's type; a Button also gets an Image and a child Text, as Unity's default button does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class View
    {
        private const int MaxDepth = 8;
        private static readonly Dictionary<string, GameObject> s_Cache = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        private static int s_Building;
        private static Dictionary<string, GameObject> s_Made;
        private static List<KeyValuePair<GameObject, string>> s_Moves;

        internal static bool IsBuilding
        {
            get { return s_Building > 0; }
        }

        internal static string ResourcesPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>
        /// Unity's Resources.Load reads built assets, but this builds the object tree from the text
        /// file on first request. It caches the result per path, including a missing file's null,
        /// until Reset clears the cache, so later edits to a file are not seen before then.
        /// </summary>
        internal static GameObject Load(string path)
        {
            GameObject view;
            if (!s_Cache.TryGetValue(path, out view))
            {
                string file = Path.Combine(ResourcesPath, path + ".view");
                view = File.Exists(file) ? Build(Path.GetFileName(path), File.ReadAllLines(file)) : null;
                s_Cache[path] = view;
            }
            return view;
        }

        private static GameObject Build(string name, string[] lines)
        {
            List<string[]> specs = new List<string[]>();
            foreach (string line in lines)
            {
                string text = line.Trim();
                if (text.Length > 0 && !text.StartsWith("#"))
                {
                    specs.Add(text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                }
            }
            Dictionary<string, string[]> rules = new Dictionary<string, string[]>();
            for (int i = 1; i < specs.Count; i++)
            {
                rules[specs[i][0]] = specs[i];
            }
            s_Building++;
            Dictionary<string, GameObject> outerMade = s_Made;
            List<KeyValuePair<GameObject, string>> outerMoves = s_Moves;
            s_Made = new Dictionary<string, GameObject>();
            s_Moves = new List<KeyValuePair<GameObject, string>>();
            try
            {
                GameObject root = new GameObject(name, true);
                foreach (string typeName in specs[0])
                {
                    if (typeName.StartsWith(">"))
                    {
                        GameObject child = new GameObject(typeName.Substring(1), true);
                        child.transform.SetParentInternal(root.transform, false);
                        AddWithDefaults(child, ResolveType(typeName.Substring(1)));
                    }
                    else
                    {
                        AddWithDefaults(root, ResolveType(typeName));
                    }
                }
                Fill(root, root, "", rules, 0);
                foreach (KeyValuePair<GameObject, string> move in s_Moves)
                {
                    move.Key.transform.SetParentInternal(s_Made[move.Value].transform, false);
                }
                return root;
            }
            finally
            {
                s_Building--;
                s_Made = outerMade;
                s_Moves = outerMoves;
            }
        }

        private static void Fill(GameObject owner, GameObject root, string prefix, Dictionary<string, string[]> rules, int depth)
        {
            foreach (Component component in owner.m_Components.ToArray())
            {
                for (Type type = component.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in Object.SerializedFields(type))
                    {
                        string[] rule;
                        rules.TryGetValue(prefix + field.Name, out rule);
                        FillField(component, field, owner, root, prefix, rule, rules, depth);
                    }
                }
            }
        }

        private static void FillField(Component component, FieldInfo field, GameObject owner, GameObject root, string prefix,
            string[] rule, Dictionary<string, string[]> rules, int depth)
        {
            Type fieldType = field.FieldType;
            Type elementType = fieldType.IsArray ? fieldType.GetElementType()
                : (fieldType.IsGenericType && typeof(IList).IsAssignableFrom(fieldType) ? fieldType.GetGenericArguments()[0] : fieldType);
            string value = Token(rule, "=");
            if (value != null)
            {
                field.SetValue(component, fieldType.IsEnum ? Enum.Parse(fieldType, value) : Convert.ChangeType(value, fieldType));
                return;
            }
            bool isReference = elementType == typeof(GameObject) || typeof(Component).IsAssignableFrom(elementType);
            // Below MaxDepth nested levels, reference fields stay null, which keeps types that
            // refer to themselves from building forever. A Unity prefab never creates objects for
            // its fields; it holds only what was assigned.
            if (!isReference || Token(rule, "-") != null || depth >= MaxDepth)
            {
                return;
            }
            if (Token(rule, ".") != null)
            {
                field.SetValue(component, elementType == typeof(GameObject) ? (object)root : root.GetComponent(elementType));
                return;
            }
            string asset = Token(rule, "&");
            if (asset != null)
            {
                GameObject view = Load(asset);
                field.SetValue(component, elementType == typeof(GameObject) ? (object)view : view.GetComponent(elementType));
                return;
            }
            string nested = prefix + field.Name + ".";
            if (elementType == fieldType)
            {
                object made = Create(elementType, field.Name, owner, root, nested, rule, rules, depth);
                field.SetValue(component, made);
                GameObject go = made is GameObject ? (GameObject)made : ((Component)made).gameObject;
                s_Made[prefix + field.Name] = go;
                string under = Token(rule, "@");
                if (under != null)
                {
                    s_Moves.Add(new KeyValuePair<GameObject, string>(go.transform.parent == owner.transform ? go : go.transform.parent.gameObject, prefix + under));
                }
                return;
            }
            string count = Token(rule, "x");
            int length = count == null ? 0 : int.Parse(count);
            IList items = fieldType.IsArray ? (IList)Array.CreateInstance(elementType, length) : (IList)Activator.CreateInstance(fieldType);
            for (int i = 0; i < length; i++)
            {
                object item = Create(elementType, field.Name + "[" + i + "]", owner, root, nested, rule, rules, depth);
                if (fieldType.IsArray)
                {
                    items[i] = item;
                }
                else
                {
                    items.Add(item);
                }
            }
            field.SetValue(component, items);
        }

        private static object Create(Type fieldType, string name, GameObject owner, GameObject root, string prefix,
            string[] rule, Dictionary<string, string[]> rules, int depth)
        {
            Type type = fieldType;
            GameObject go = new GameObject(name, true);
            Transform parent = owner.transform;
            if (Token(rule, "^") != null)
            {
                GameObject slot = new GameObject(name + "Slot", true);
                slot.transform.SetParentInternal(parent, false);
                parent = slot.transform;
            }
            go.transform.SetParentInternal(parent, false);
            if (rule != null)
            {
                for (int i = 1; i < rule.Length; i++)
                {
                    if (char.IsLetter(rule[i][0]) && !(rule[i][0] == 'x' && rule[i].Length > 1 && char.IsDigit(rule[i][1])))
                    {
                        type = ResolveType(rule[i]);
                    }
                }
            }
            object result = go;
            if (type != typeof(GameObject))
            {
                result = typeof(Transform).IsAssignableFrom(type) ? go.transform : AddWithDefaults(go, type);
            }
            if (fieldType == typeof(GameObject))
            {
                result = go;
            }
            if (rule != null)
            {
                foreach (string token in rule)
                {
                    if (token.StartsWith("+"))
                    {
                        AddWithDefaults(go, ResolveType(token.Substring(1)));
                    }
                    else if (token.StartsWith(">"))
                    {
                        GameObject child = new GameObject(token.Substring(1), true);
                        child.transform.SetParentInternal(go.transform, false);
                        AddWithDefaults(child, ResolveType(token.Substring(1)));
                        Fill(child, root, prefix, rules, depth + 1);
                    }
                }
            }
            Fill(go, root, prefix, rules, depth + 1);
            return result;
        }

        private static Component AddWithDefaults(GameObject go, Type type)
        {
            // Unity's AddComponent for a Button adds only the Button. The extra Image and the
            // child named Text match the button that Unity's editor menu creates.
            Component component = go.AddComponentInternal(type);
            if (component is Button)
            {
                go.AddComponentInternal(typeof(Image));
                GameObject label = new GameObject("Text", true);
                label.transform.SetParentInternal(go.transform, false);
                label.AddComponentInternal(typeof(Text));
            }
            return component;
        }

        /// <summary>
        /// The argument of the first token that starts with the given mark, or null.
        /// </summary>
        private static string Token(string[] rule, string mark)
        {
            if (rule != null)
            {
                for (int i = 1; i < rule.Length; i++)
                {
                    if (rule[i].StartsWith(mark) && (mark != "x" || (rule[i].Length > 1 && char.IsDigit(rule[i][1]))))
                    {
                        return rule[i].Substring(mark.Length);
                    }
                }
            }
            return null;
        }

        internal static Type ResolveType(string typeName)
        {
            Type found;
            if (!s_Types.TryGetValue(typeName, out found))
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (Type type in assembly.GetTypes())
                    {
                        if (type.Name == typeName && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
                        {
                            found = type;
                        }
                    }
                }
                if (found == null)
                {
                    throw new InvalidDataException("No component type named " + typeName);
                }
                s_Types[typeName] = found;
            }
            return found;
        }

        internal static void Reset()
        {
            s_Cache.Clear();
        }
    }
}
