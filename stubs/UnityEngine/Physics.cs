// Stand-in for the Unity engine: a ray cast against the sphere colliders of the active objects in the scene.
using System;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>
        /// Only sphere colliders are tested here, whereas Unity's ray cast hits colliders of every
        /// shape.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.PositiveInfinity;
            foreach (GameObject gameObject in GameObject.sceneObjects)
            {
                SphereCollider collider = gameObject.GetComponent<SphereCollider>();
                if (collider == null || !IsActive(gameObject.transform)) continue;
                Vector3 toCenter = gameObject.transform.position - origin;
                float along = Vector3.Dot(toCenter, direction);
                float missSquared = Vector3.Dot(toCenter, toCenter) - along * along;
                float radiusSquared = collider.radius * collider.radius;
                if (missSquared > radiusSquared) continue;
                float distance = along - MathF.Sqrt(radiusSquared - missSquared);
                if (distance < 0 || distance >= nearest) continue;
                nearest = distance;
                hitInfo = new RaycastHit { point = origin + direction * distance, transform = gameObject.transform };
            }
            return hitInfo.transform != null;
        }

        private static bool IsActive(Transform transform)
        {
            return transform == null || transform.gameObject.active && IsActive(transform.parent);
        }
    }
}
