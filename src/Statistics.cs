using System.Collections.Generic;

namespace BrireLor
{
    [System.Serializable]
    public class Statistics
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
        public Dictionary<int, Dictionary<int, int>> SkillValueCategories = new Dictionary<int, Dictionary<int, int>>();
        public Dictionary<int, int> RespectForActor = new Dictionary<int, int>();
        public Dictionary<int, int> AdmirationForActor = new Dictionary<int, int>();
        public Dictionary<int, int> SuspicionOfActor = new Dictionary<int, int>();
        public Dictionary<int, int> FactionRank = new Dictionary<int, int>();
        public Dictionary<int, int> RegionalBounty = new Dictionary<int, int>();
        public Dictionary<int, int> RegionalFame = new Dictionary<int, int>();
    }
}
