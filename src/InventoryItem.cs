/*
 * Item ID used for prefab lookup, plus a condition value held by each copy.
 */
using UnityEngine;

namespace BrireLor
{
    public class InventoryItem : MonoBehaviour
    {
        public int ID;
        public int PhysicalCondition;
    }
}
