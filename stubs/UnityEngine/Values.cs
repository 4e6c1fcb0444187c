// Stand-in for the Unity engine: vectors, colours, sprites, the log, and JsonUtility with its serialization callbacks.
using System;
using System.Collections;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt(Dot(a - b, a - b));
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1f, 0f, 0f);

        public static Color white => new Color(1f, 1f, 1f);
    }

    public class Sprite : Object
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }

    // As the engine's: dictionaries are left out, and a receiver is called before writing and after reading.
    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes public properties, while Unity's JsonUtility writes fields
        /// only.
        /// </summary>
        private static JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { LeaveOutDictionaries } }
        };

        /// <summary>
        /// Only the top-level object gets the callbacks in this stub, whereas Unity also calls them
        /// on nested serializable objects.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            T value = JsonSerializer.Deserialize<T>(json, options);
            (value as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return value;
        }

        public static string ToJson(object obj)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        private static void LeaveOutDictionaries(JsonTypeInfo info)
        {
            foreach (JsonPropertyInfo property in info.Properties.Where(p => typeof(IDictionary).IsAssignableFrom(p.PropertyType)).ToList()) info.Properties.Remove(property);
        }
    }
}
