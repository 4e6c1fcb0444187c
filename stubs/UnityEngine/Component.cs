// Stand-in for the Unity engine: components, transforms, colliders and renderers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        /// <summary>
        /// This stub stores position per object, so moving a parent leaves its children where they
        /// were, unlike Unity, where children follow.
        /// </summary>
        public Vector3 position;
        public Vector3 eulerAngles;
        private Transform parentTransform;
        private List<Transform> children = new List<Transform>();

        public Vector3 forward
        {
            get
            {
                float x = eulerAngles.x * MathF.PI / 180;
                float y = eulerAngles.y * MathF.PI / 180;
                return new Vector3(MathF.Sin(y) * MathF.Cos(x), -MathF.Sin(x), MathF.Cos(y) * MathF.Cos(x));
            }
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    public class SkinnedMeshRenderer : Component
    {
        public Mesh sharedMesh;
    }

    public class Mesh : Object
    {
        public int blendShapeCount;
    }
}
