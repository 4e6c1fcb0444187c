/*
 * Keeps one item per slot name, taken from the item's Equipable, so a second item for the same
 * slot replaces the first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrireLor
{
    public class EquipmentManager : MonoBehaviour
    {
        public Dictionary<string, GameObject> Slots = new Dictionary<string, GameObject>();

        public void AddEquipmentToSlots(GameObject item)
        {
            Slots[item.GetComponent<Equipable>().Slot] = item;
        }
    }
}
