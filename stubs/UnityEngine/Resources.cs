// Stand-in for the Unity engine's Resources and prefabs. Resources.Load reads the game assembly's
// embedded Resources/: a .txt file is a TextAsset, a .layout file a prefab.
//
// A layout is one object a line, one space of indent a level deeper:
//   Name [#Tag] [!] [+Other/Layout] [Component ...] [field=value ...]
// "!" makes the object inactive; "+path" builds the object from another layout as well; field=value
// sets a public field of the first of the object's components that has it: a number, a word, a
// "quoted text", x,y[,z] for a vector, an object's name for a GameObject or component, a list of
// names or values for an array, or a count N for an array of new child objects "field0".. "fieldN-1".
// As Unity fills serialized references from the prefab, a public field of a component type, a
// GameObject or an AudioClip that the layout leaves unset is filled with the child object named
// after the field, made when the layout has none; a field marked [HideInInspector] is left alone.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (!loaded.TryGetValue(path, out Object asset))
            {
                loaded[path] = asset = Read(path + ".layout") is string layout ? new Prefab(path, layout)
                    : Read(path + ".txt") is string text ? new TextAsset { name = path, text = text } : null;
            }
            return asset;
        }

        internal static string Read(string file)
        {
            using (Stream s = Host.game.GetManifestResourceStream("Resources/" + file))
            {
                return s == null ? null : new StreamReader(s).ReadToEnd();
            }
        }
    }

    internal sealed class Prefab : Object
    {
        private const int FillDepth = 6;
        private readonly Node root;

        public Prefab(string path, string layout)
        {
            name = path;
            root = Parse(layout);
        }

        class Node
        {
            public List<string> tokens = new List<string>();
            public List<Node> children = new List<Node>();
        }

        static Node Parse(string layout)
        {
            Node top = new Node();
            List<Node> stack = new List<Node> { top };
            foreach (string line in layout.Split('\n').Where(l => l.Trim().Length > 0 && !l.TrimStart().StartsWith("#")))
            {
                int depth = line.Length - line.TrimStart(' ').Length;
                Node node = new Node();
                foreach (Match m in Regex.Matches(line.Trim(), "\\S*\"[^\"]*\"|\\S+"))
                {
                    if (m.Value.StartsWith("+"))
                    {
                        Node other = Parse(Resources.Read(m.Value.Substring(1) + ".layout"));
                        node.tokens.AddRange(other.tokens.Skip(1));
                        node.children.AddRange(other.children);
                    }
                    else
                    {
                        node.tokens.Add(m.Value.Replace("\"", string.Empty));
                    }
                }
                stack[depth].children.Add(node);
                stack.RemoveRange(depth + 1, stack.Count - depth - 1);
                stack.Add(node);
            }
            return top.children[0];
        }

        public GameObject Build()
        {
            Host.building = true;
            List<(GameObject, string)> sets = new List<(GameObject, string)>();
            List<Component> made = new List<Component>();
            GameObject go;
            try
            {
                go = Build(root, null, sets, made);
                foreach ((GameObject owner, string set) in sets)
                {
                    string field = set.Substring(0, set.IndexOf('='));
                    string value = set.Substring(field.Length + 1);
                    // Properties can be set here too, running their setters, whereas Unity's
                    // prefab data holds only serialized fields.
                    Component c = owner.components.FirstOrDefault(k => Member(k, field) != null)
                        ?? throw new ArgumentException(name + ": no component of " + owner.name + " has " + field);
                    MemberInfo member = Member(c, field);
                    Type type = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
                    object v = Convert(value, type, go, owner, field, made);
                    if (member is FieldInfo fi)
                    {
                        fi.SetValue(c, v);
                    }
                    else
                    {
                        ((PropertyInfo)member).SetValue(c, v);
                    }
                }
                for (int i = 0; i < made.Count; i++)
                {
                    Fill(made[i], made);
                }
            }
            finally
            {
                Host.building = false;
            }
            if (go.activeInHierarchy)
            {
                Host.Wake(go);
            }
            return go;
        }

        static GameObject Build(Node node, Transform parent, List<(GameObject, string)> sets, List<Component> made)
        {
            GameObject go = new GameObject(node.tokens[0]);
            go.transform.parent = parent;
            foreach (string token in node.tokens.Skip(1))
            {
                if (token.StartsWith("#"))
                {
                    go.tag = token.Substring(1);
                }
                else if (token == "!")
                {
                    go.SetActive(false);
                }
                else if (token.Contains("="))
                {
                    sets.Add((go, token));
                }
                else
                {
                    made.Add(go.GetComponent(FindType(token)) ?? go.AddComponent(FindType(token)));
                }
            }
            foreach (Node child in node.children)
            {
                Build(child, go.transform, sets, made);
            }
            return go;
        }

        static MemberInfo Member(Component c, string field)
        {
            return (MemberInfo)c.GetType().GetField(field) ?? c.GetType().GetProperty(field);
        }

        static Type FindType(string name)
        {
            Assembly stubs = typeof(Host).Assembly;
            return Host.game.GetType(name) ?? stubs.GetType(name) ?? stubs.GetType("UnityEngine." + name)
                ?? throw new ArgumentException("no component type " + name);
        }

        static object Convert(string value, Type type, GameObject root, GameObject owner, string field, List<Component> made)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                bool objects = element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element);
                object[] items = objects && int.TryParse(value, out int count)
                    ? Enumerable.Range(0, count).Select(i => Child(owner, field + i, element, made)).ToArray()
                    : value.Split(',').Select(v => Convert(v, element, root, owner, field, made)).ToArray();
                Array array = Array.CreateInstance(element, items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject target = root.Tree().FirstOrDefault(g => g.name == value)
                    ?? throw new ArgumentException("no object " + value + " for " + field);
                return type == typeof(GameObject) ? (object)target : target.GetComponent(type);
            }
            float[] numbers = type == typeof(Vector3) || type == typeof(Vector2)
                ? value.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray() : null;
            if (type == typeof(Vector3))
            {
                return new Vector3(numbers[0], numbers[1], numbers.Length > 2 ? numbers[2] : 0f);
            }
            if (type == typeof(Vector2))
            {
                return new Vector2(numbers[0], numbers[1]);
            }
            return type.IsEnum ? Enum.Parse(type, value) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>A new child object named after the field, holding the field's type.</summary>
        static object Child(GameObject owner, string name, Type type, List<Component> made)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = owner.transform;
            if (type == typeof(GameObject))
            {
                return child;
            }
            if (type == typeof(Transform))
            {
                return child.transform;
            }
            Component c = child.AddComponent(type);
            if (Depth(child) < FillDepth)
            {
                made.Add(c);
            }
            return c;
        }

        static int Depth(GameObject go)
        {
            int depth = 0;
            for (Transform t = go.transform; t.parent != null; t = t.parent)
            {
                depth++;
            }
            return depth;
        }

        static void Fill(Component c, List<Component> made)
        {
            // Only public fields are filled; Unity also serializes private fields marked
            // SerializeField.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                if ((object)f.GetValue(c) != null || f.IsDefined(typeof(HideInInspector)))
                {
                    continue;
                }
                if (t == typeof(AudioClip))
                {
                    f.SetValue(c, new AudioClip { name = f.Name });
                }
                else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                {
                    Transform named = c.transform.FindChild(f.Name);
                    f.SetValue(c, named == null ? Child(c.gameObject, f.Name, t, made)
                        : t == typeof(GameObject) ? named.gameObject : (object)named.gameObject.GetComponent(t) ?? named.gameObject.AddComponent(t));
                }
            }
        }
    }
}
