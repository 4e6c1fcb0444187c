/*
 * Item counts keyed by ID. JsonUtility and Instantiate both leave this dictionary out.
 */
using System.Collections.Generic;

namespace BrireLor
{
    [System.Serializable]
    public class Inventory
    {
        public Dictionary<int, int> Contents = new Dictionary<int, int>();
    }
}
