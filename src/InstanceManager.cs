/*
 * Registry of actor objects by instance ID, with the current player's ID alongside.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrireLor
{
    public class InstanceManager : MonoBehaviour
    {
        public Dictionary<int, GameObject> Instances = new Dictionary<int, GameObject>();
        public int CurrentPlayerInstanceID;

        public int GenerateInstanceID()
        {
            // Returns the smallest free ID from 1 upwards: with 1 and 3 taken, it returns 2.
            int id = 1;
            while (Instances.ContainsKey(id)) id++;
            return id;
        }

        public void AddInstance(int id, GameObject instance)
        {
            Instances[id] = instance;
        }
    }
}
