// Stand-in for the Unity engine: objects, the scene they live in, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Only a GameObject may be passed here, and the copy keeps the exact name, unlike Unity,
        /// which also clones components and appends (Clone).
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyHierarchy((GameObject)(Object)original, null, copies);
            foreach (KeyValuePair<Object, Object> pair in copies) CopyFields(pair.Key, pair.Value, copies);
            return (T)(Object)copy;
        }

        /// <summary>
        /// This stub removes the object at once and fails on a component. Unity defers destruction
        /// to the end of the frame and can destroy a single component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = (GameObject)obj;
            GameObject.sceneObjects.Remove(gameObject);
            for (int i = 0; i < gameObject.transform.childCount; i++) Destroy(gameObject.transform.GetChild(i).gameObject);
        }

        private static GameObject CopyHierarchy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name);
            copy.transform.parent = parent;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components) copies[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()));
            for (int i = 0; i < original.transform.childCount; i++) CopyHierarchy(original.transform.GetChild(i).gameObject, copy.transform, copies);
            return copy;
        }

        // As the engine does: public fields are copied, dictionaries are not (the copy keeps its own initial value),
        // references into the original point at their copies, and lists, arrays and data objects are copied anew.
        private static void CopyFields(object original, object copy, Dictionary<Object, Object> copies)
        {
            foreach (FieldInfo field in original.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!typeof(IDictionary).IsAssignableFrom(field.FieldType)) field.SetValue(copy, Copy(field.GetValue(original), copies));
            }
        }

        private static object Copy(object value, Dictionary<Object, Object> copies)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object original) return copies.TryGetValue(original, out Object copy) ? copy : original;
            if (value is Array array)
            {
                Array newArray = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++) newArray.SetValue(Copy(array.GetValue(i), copies), i);
                return newArray;
            }
            object newValue = Activator.CreateInstance(value.GetType());
            if (value is IList list)
            {
                foreach (object item in list) ((IList)newValue).Add(Copy(item, copies));
            }
            else CopyFields(value, newValue, copies);
            return newValue;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> sceneObjects = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            sceneObjects.Add(this);
        }

        public Transform transform { get; }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Inactive children are searched too, unlike Unity's default, which skips inactive
        /// objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T component = GetComponent<T>();
            for (int i = 0; component == null && i < transform.childCount; i++) component = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            return component;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray())
            {
                component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes)?.Invoke(component, null);
            }
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }
}
