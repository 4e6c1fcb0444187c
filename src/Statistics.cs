/*
 * Serializable record of one actor: names, player flag, position and rotation as separate floats,
 * maxima, inventory lists, and maps of skill values and relations. OnBeforeSerialize flattens the
 * maps into SkillValueEntries and RelationEntries just before writing, and OnAfterDeserialize
 * refills the maps just after reading. Both methods go through Relations() so they agree on the
 * map order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrireLor
{
    [System.Serializable]
    public class Statistics : ISerializationCallbackReceiver
    {
        public int ID;
        public int InstanceID;
        public string FirstName;
        public string LastName;
        public bool IsPlayer;
        public float LocationX;
        public float LocationY;
        public float LocationZ;
        public float RotationX;
        public float RotationY;
        public float RotationZ;
        public int MaxHealth;
        public int MaxStamina;
        public int MaxMagic;
        public List<int> InventoryItemIDs = new List<int>();
        public List<int> InventoryItemQuantities = new List<int>();
        public List<int> ActiveInventoryItemIDs = new List<int>();
        /// <summary>
        /// Two levels: each outer key owns an inner map, and each inner pair becomes one triple led
        /// by the outer key.
        /// </summary>
        public Dictionary<int, Dictionary<int, int>> SkillValueCategories = new Dictionary<int, Dictionary<int, int>>();
        public Dictionary<int, int> RespectForActor = new Dictionary<int, int>();
        public Dictionary<int, int> AdmirationForActor = new Dictionary<int, int>();
        public Dictionary<int, int> SuspicionOfActor = new Dictionary<int, int>();
        public Dictionary<int, int> FactionRank = new Dictionary<int, int>();
        public Dictionary<int, int> RegionalBounty = new Dictionary<int, int>();
        public Dictionary<int, int> RegionalFame = new Dictionary<int, int>();
        public List<int> SkillValueEntries = new List<int>();
        public List<int> RelationEntries = new List<int>();

        // JsonUtility leaves dictionaries out, so their entries are written as three numbers each.
        public void OnBeforeSerialize()
        {
            // Cleared first so that serializing twice does not append every triple a second time.
            SkillValueEntries.Clear();
            foreach (KeyValuePair<int, Dictionary<int, int>> category in SkillValueCategories)
            {
                // For example, {1: {2: 5, 3: 7}} becomes [1, 2, 5, 1, 3, 7].
                foreach (KeyValuePair<int, int> valueAndQuantity in category.Value) SkillValueEntries.AddRange(new[] { category.Key, valueAndQuantity.Key, valueAndQuantity.Value });
            }
            RelationEntries.Clear();
            Dictionary<int, int>[] relations = Relations();
            for (int i = 0; i < relations.Length; i++)
            {
                // The first number is the map's index in Relations(), so FactionRank[4] = 2
                // becomes [3, 4, 2].
                foreach (KeyValuePair<int, int> idAndValue in relations[i]) RelationEntries.AddRange(new[] { i, idAndValue.Key, idAndValue.Value });
            }
        }

        public void OnAfterDeserialize()
        {
            // If the count is not a multiple of three, the last partial triple throws
            // ArgumentOutOfRangeException.
            for (int i = 0; i < SkillValueEntries.Count; i += 3)
            {
                if (SkillValueCategories.ContainsKey(SkillValueEntries[i]) == false) SkillValueCategories[SkillValueEntries[i]] = new Dictionary<int, int>();
                // Entries merge into whatever the maps already hold, and a repeated key keeps the
                // later value.
                SkillValueCategories[SkillValueEntries[i]][SkillValueEntries[i + 1]] = SkillValueEntries[i + 2];
            }
            Dictionary<int, int>[] relations = Relations();
            // A map index outside 0 to 5 throws IndexOutOfRangeException.
            for (int i = 0; i < RelationEntries.Count; i += 3) relations[RelationEntries[i]][RelationEntries[i + 1]] = RelationEntries[i + 2];
        }

        /// <summary>
        /// Returns the field maps themselves, so writing into an element fills the field. The order
        /// fixes the index stored in each triple, so reordering the array would misread saved data.
        /// </summary>
        private Dictionary<int, int>[] Relations()
        {
            return new[] { RespectForActor, AdmirationForActor, SuspicionOfActor, FactionRank, RegionalBounty, RegionalFame };
        }
    }
}
