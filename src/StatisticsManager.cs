/*
 * Attaches a Statistics record to an actor object, with links to its loader and inventory.
 */
using UnityEngine;

namespace BrireLor
{
    public class StatisticsManager : MonoBehaviour
    {
        public Statistics Stats;
        public ActorLoader ActorLoader;
        public InventoryManager Inventory;
    }
}
