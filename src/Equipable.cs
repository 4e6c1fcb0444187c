/*
 * Gives an item the slot name that EquipmentManager files it under.
 */
using UnityEngine;

namespace BrireLor
{
    public class Equipable : MonoBehaviour
    {
        public string Slot;
    }
}
