/*
 * Holds what a selectable object shows. Activate adds one of its item to the given inventory,
 * clears that inventory's selection fields and removes this object from the scene.
 */
using UnityEngine;

namespace BrireLor
{
    public class Selectable : MonoBehaviour
    {
        public string Interaction;
        public string Name;
        public Sprite Icon;
        public bool Danger;

        public void Activate(InventoryManager inventory)
        {
            inventory.SelectedItemID = GetComponent<InventoryItem>().ID;
            inventory.SelectedAmount = 1;
            inventory.AddItem();
            inventory.SelectedItemID = 0;
            inventory.SelectedAmount = 0;
            inventory.SelectedItemIndex = 0;
            Destroy(gameObject);
        }
    }
}
