/*
 * Component that only holds a reference to the active camera object.
 */
using UnityEngine;

namespace BrireLor
{
    public class CameraManager : MonoBehaviour
    {
        public GameObject ActiveCamera;
    }
}
