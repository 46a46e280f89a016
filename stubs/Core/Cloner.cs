// Stand-in for Unity's engine (UnityEngine): the deep copy behind Object.Instantiate. Serialized fields are
// copied, lists and arrays never shared, references into the copied hierarchy point at the copy, assets shared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, (Vector3 pos, Quaternion rot)? placement)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var pairs = new List<(Component, Component)>();
            GameObject go = CloneTree(srcGo, map, pairs);
            foreach (var (src, dst) in pairs) CopyFields(src, dst, map);
            go.name = srcGo.name + "(Clone)";
            Transform t = go.transform;
            if (parent != null)
            {
                PlayerLoop.roots.Remove(go);
                t.parentTransform = parent;
                parent.children.Add(t);
            }
            if (placement.HasValue)
            {
                t.position = placement.Value.pos;
                t.rotation = placement.Value.rot;
            }
            if (go.activeInHierarchy) PlayerLoop.Activate(go);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            Transform t = (Transform)Activator.CreateInstance(src.transform.GetType(), true);
            GameObject go = new GameObject(src.name, t);
            go.tag = src.tag;
            go.layer = src.layer;
            go.SetActiveRaw(src.activeSelf);
            map[src] = go;
            foreach (Component c in src.components)
            {
                Component nc = c is Transform ? t : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform))
                {
                    nc.go = go;
                    go.components.Add(nc);
                }
                map[c] = nc;
                pairs.Add((c, nc));
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map, pairs);
                PlayerLoop.roots.Remove(cc);
                cc.transform.parentTransform = t;
                t.children.Add(cc.transform);
            }
            return go;
        }

        private static bool IsOwnType(Type type)
        {
            return type.Namespace == null || type.Namespace.StartsWith("UnityEngine") || type.Namespace.StartsWith("TMPro");
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
                }
            }
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                f.SetValue(dst, Fix(f.GetValue(src), map));
            }
        }

        private static object Fix(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type type = v.GetType();
            if (v is string || type.IsValueType) return v;
            // This code copies delegates and rebinds them to cloned targets. Unity does not
            // serialize plain delegates, so a Unity clone gets them only from its constructor or
            // field initializers.
            if (v is Delegate d)
            {
                Delegate[] parts = d.GetInvocationList().Select(p => p.Target != null && map.TryGetValue(p.Target, out object target)
                    ? Delegate.CreateDelegate(p.GetType(), target, p.Method) : p).ToArray();
                return Delegate.Combine(parts);
            }
            // Here two fields referring to one plain object share a single copy. Unity's
            // serializer, without SerializeReference, gives each field its own copy.
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(Fix(a.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                map[v] = copy;
                foreach (object item in (IList)v) copy.Add(Fix(item, map));
                return copy;
            }
            if (IsOwnType(type))
            {
                object copy = memberwiseClone.Invoke(v, null);
                map[v] = copy;
                CopyFields(v, copy, map);
                return copy;
            }
            // This code shares other types, such as a public Dictionary, with the original. Unity
            // does not serialize them, so a Unity clone keeps the value its field initializer
            // made.
            return v;
        }
    }
}
