// Stand-in for UnityEngine.Object and ScriptableObject: Unity's engine is not here. A destroyed
// object equals null; Instantiate copies a whole GameObject tree; Destroy waits for the frame's end.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static void Destroy(Object obj)
        {
            if (obj) Engine.pendingDestroys.Add(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            // The stub climbs to the root and marks it; Unity does not climb, and for a child it
            // only warns.
            go.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Components<T>(false).FirstOrDefault();
        }

        /// <summary>Copies the original's whole GameObject tree under parent; inner references point at the copies.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var root = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(root, map);
            copy.name = root.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is MonoBehaviour)) CopyFields(pair.Key, pair.Value, map);
            copy.transform.SetParent(parent);
            if (copy.activeInHierarchy) Engine.Wake(copy);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { activeSelfValue = original.activeSelf };
            map[original] = copy;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components)
            {
                map[component] = component is Transform ? copy.transform : copy.Add(component.GetType());
            }
            foreach (var child in original.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform);
            }
            return copy;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                // Every instance field, private or not, is copied; Unity's Instantiate copies only
                // serialized fields.
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(from);
                    // Copies get new empty events; Unity keeps the persistent, serialized
                    // listeners and drops only runtime ones.
                    if (value is UnityEventBase) value = Activator.CreateInstance(field.FieldType);
                    else if (value is Object o && map.TryGetValue(o, out var mapped)) value = mapped;
                    field.SetValue(to, value);
                }
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }
}
