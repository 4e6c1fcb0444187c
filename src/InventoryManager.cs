/*
 * Counts items by ID and keeps one instantiated copy per ID, made from the ItemPrefabs entry with
 * that ID. Callers set SelectedItemID and SelectedAmount before calling AddItem.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrireLor
{
    public class InventoryManager : MonoBehaviour
    {
        public Inventory Inventory = new Inventory();
        public int SelectedItemID;
        public int SelectedAmount;
        public int SelectedItemIndex;
        public EquipmentManager EquipmentManager;
        public ApparrelManager ApparrelManager;
        public GameObject[] ItemPrefabs;

        /// <summary>
        /// This field is private, so Instantiate does not copy it, and each copy of this manager
        /// starts with no item copies.
        /// </summary>
        private Dictionary<int, GameObject> items = new Dictionary<int, GameObject>();

        public void AddItem()
        {
            Inventory.Contents[SelectedItemID] = Inventory.Contents.GetValueOrDefault(SelectedItemID) + SelectedAmount;
            if (items.ContainsKey(SelectedItemID)) return;
            foreach (GameObject prefab in ItemPrefabs)
            {
                // An ID that no prefab has is still counted but gets no copy, so GetItemByID then
                // throws KeyNotFoundException.
                if (prefab.GetComponent<InventoryItem>().ID == SelectedItemID) items[SelectedItemID] = Instantiate(prefab);
            }
        }

        public GameObject GetItemByID(int id)
        {
            return items[id];
        }
    }
}
