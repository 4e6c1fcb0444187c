/*
 * Spawns an actor by cloning the Species prefab at StartLocation and filling it from the Input
 * string, and writes the live actor back into Input. Two separate formats share that one field.
 * LoadActor2 and SaveActor2 round-trip a JSON-serialized Statistics object. LoadActor and
 * SaveActor use a text format: the prefix "A-" followed by slash-ended tokens, each starting with
 * a two-letter tag. Both loaders link the new instance back to this loader through its
 * StatisticsManager and restore inventory and apparel, then ask InstanceManager for a fresh
 * instance id and register the instance under it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrireLor
{
    public class ActorLoader : MonoBehaviour
    {
        /// <summary>
        /// Serialized actor, either JSON or tagged text. Each Save method overwrites it, and the
        /// matching Load method reads it back.
        /// </summary>
        public string Input;
        /// <summary>
        /// Prefab cloned on every load. Its direct children are searched for one named PlayerAgent.
        /// </summary>
        public GameObject Species;
        /// <summary>
        /// The actor spawned most recently. The Save methods read from it, and a load with
        /// despawnOldInstance destroys it first.
        /// </summary>
        public GameObject Instance;
        public InstanceManager InstanceManager;
        public Transform StartLocation;
        /// <summary>
        /// Reparented under the instance that is the player, so it follows that actor's transform.
        /// </summary>
        public GameObject PlayerTracker;
        /// <summary>
        /// Used only by the text format. LoadActor reads it to reparent PlayerTracker and may
        /// overwrite it from the pl token, and SaveActor writes it out. The JSON path uses
        /// Statistics.IsPlayer instead.
        /// </summary>
        public bool IsPlayer;
        /// <summary>
        /// Copied into Stats.ID of each spawned instance.
        /// </summary>
        public int ActorID;

        // Start is called before the first frame update
        void Start()
        {
            // At startup only LoadActor2 runs, so a value set in the inspector is read as JSON. An
            // empty string spawns nothing.
            if (Input.Length > 0) LoadActor2();
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Rebuilds an actor from JSON: spawn at StartLocation, make sure a StatisticsManager with
        /// Stats exists, link it back here, then apply the parsed stats, transform, inventory and
        /// apparel. When despawnOldInstance is false, the previous Instance stays in the scene and
        /// only the reference moves to the new clone.
        /// </summary>
        public void LoadActor2(bool despawnOldInstance = false)
        {
            // Parsing happens before spawning, so malformed JSON throws before any object is
            // instantiated or destroyed.
            Statistics stats = JsonUtility.FromJson<Statistics>(Input);
            if (Instance != null & despawnOldInstance == true)
            {
                Destroy(Instance);
            }
            // The clone is first placed at StartLocation; the saved location from stats overrides
            // that further down.
            Instance = Instantiate(Species);
            Instance.transform.position = StartLocation.position;
            // A prefab without a StatisticsManager gets one added, so the lookup on the next line
            // finds one.
            if (Instance.GetComponent<StatisticsManager>() == null) Instance.AddComponent<StatisticsManager>();
            StatisticsManager statsManager = Instance.GetComponent<StatisticsManager>();
            if (statsManager.Stats == null) statsManager.Stats = new Statistics();
            statsManager.Stats.ID = ActorID;
            statsManager.ActorLoader = this;
            if (Instance.active == false) Instance.active = true;
            // Every direct child named PlayerAgent is activated and PlayerTracker moves under the
            // new instance. Deeper descendants are not searched.
            if (stats.IsPlayer)
            {
                for (int i = 0; i < Instance.transform.childCount; i++)
                {
                    if (Instance.transform.GetChild(i).name == "PlayerAgent")
                    {
                        Instance.transform.GetChild(i).gameObject.active = true;
                        PlayerTracker.transform.parent = Instance.transform;
                    }
                }
            }
            statsManager.Stats = stats;
            // Rotation is applied as Euler angles in degrees, then position, both taken straight
            // from the saved fields.
            Instance.transform.eulerAngles = new Vector3(stats.RotationX, stats.RotationY, stats.RotationZ);
            Instance.transform.position = new Vector3(stats.LocationX, stats.LocationY, stats.LocationZ);
            // InventoryItemIDs and InventoryItemQuantities are parallel lists indexed by i, as
            // SaveActor2 writes them. Each pair is set on the inventory's selection fields before
            // AddItem, then the selection is reset to zero.
            for (int i = 0; i < stats.InventoryItemIDs.Count; i++)
            {
                statsManager.Inventory.SelectedItemID = stats.InventoryItemIDs[i];
                statsManager.Inventory.SelectedAmount = stats.InventoryItemQuantities[i];
                statsManager.Inventory.AddItem();
                statsManager.Inventory.SelectedItemID = 0;
                statsManager.Inventory.SelectedAmount = 0;
                statsManager.Inventory.SelectedItemIndex = 0;
            }
            // For each active id, the item returned by GetItemByID goes into equipment slots only
            // if it has an Equipable component. The same id list then becomes the apparel set.
            foreach (int id in stats.ActiveInventoryItemIDs)
            {
                if (statsManager.Inventory.GetItemByID(id).GetComponent<Equipable>() != null)
                {
                    statsManager.Inventory.EquipmentManager.AddEquipmentToSlots(statsManager.Inventory.GetItemByID(id));
                }
            }
            // The apparel manager's active ids are replaced as a whole, then UpdateApparrel
            // applies them.
            statsManager.Inventory.ApparrelManager.CurrentlyActiveIDs = stats.ActiveInventoryItemIDs.ToArray();
            statsManager.Inventory.ApparrelManager.UpdateApparrel();
            // A new instance id is generated on every load and overwrites any id that came from
            // the JSON. The instance is registered under the new id.
            statsManager.Stats.InstanceID = InstanceManager.GenerateInstanceID();
            // The object name is first name, a space, then last name.
            Instance.name = statsManager.Stats.FirstName + " " + statsManager.Stats.LastName;
            InstanceManager.AddInstance(statsManager.Stats.InstanceID, Instance);
        }

        /// <summary>
        /// Copies the live instance's transform, inventory and apparel state into its Statistics
        /// object, then serializes that object into Input for a later LoadActor2. The Statistics
        /// object held by the StatisticsManager is changed in place.
        /// </summary>
        public void SaveActor2()
        {
            Statistics stats = Instance.GetComponentInChildren<StatisticsManager>().Stats;
            for (int i = 0; i < Instance.transform.childCount; i++)
            {
                // IsPlayer is set to true when a direct child named PlayerAgent is active.
                // Otherwise the stored value is left as it was.
                if (Instance.transform.GetChild(i).name == "PlayerAgent" && Instance.transform.GetChild(i).gameObject.active) stats.IsPlayer = true;
            }
            stats.LocationX = Instance.transform.position.x;
            stats.LocationY = Instance.transform.position.y;
            stats.LocationZ = Instance.transform.position.z;
            stats.RotationX = Instance.transform.eulerAngles.x;
            stats.RotationY = Instance.transform.eulerAngles.y;
            stats.RotationZ = Instance.transform.eulerAngles.z;
            InventoryManager inventory = Instance.GetComponentInChildren<StatisticsManager>().Inventory;
            // Keys and Values of the same Dictionary enumerate in matching order, so index i in
            // both lists refers to one item and its quantity, which LoadActor2 relies on.
            stats.InventoryItemIDs = new List<int>(inventory.Inventory.Contents.Keys);
            stats.InventoryItemQuantities = new List<int>(inventory.Inventory.Contents.Values);
            // LoadActor2 both equips and reapplies these ids as apparel.
            stats.ActiveInventoryItemIDs = new List<int>(inventory.ApparrelManager.CurrentlyActiveIDs);
            Input = JsonUtility.ToJson(stats);
        }

        /// <summary>
        /// Writes the instance into Input in the text format LoadActor reads. It emits skill
        /// values, the relationship and regional maps, blendshapes, the player flag, position, face
        /// and hair ids, hair color, maxima and name, then one token per inventory item.
        /// </summary>
        public void SaveActor()
        {
            // LoadActor starts reading at index 2, which skips these two characters.
            string saveText = "A-";
            string save = "";
            // Null maps on Stats, BlendshapeLoader and the inventory are replaced with empty ones
            // first, so the loops below can enumerate them. This changes the instance itself.
            if (Instance.GetComponentInChildren<StatisticsManager>().Stats.SkillValueCategories == null) Instance.GetComponentInChildren<StatisticsManager>().Stats.SkillValueCategories = new Dictionary<int, Dictionary<int, int>>();
            if (Instance.GetComponentInChildren<StatisticsManager>().Stats.RespectForActor == null) Instance.GetComponentInChildren<StatisticsManager>().Stats.RespectForActor = new Dictionary<int, int>();
            if (Instance.GetComponentInChildren<StatisticsManager>().Stats.AdmirationForActor == null) Instance.GetComponentInChildren<StatisticsManager>().Stats.AdmirationForActor = new Dictionary<int, int>();
            if (Instance.GetComponentInChildren<StatisticsManager>().Stats.SuspicionOfActor == null) Instance.GetComponentInChildren<StatisticsManager>().Stats.SuspicionOfActor = new Dictionary<int, int>();
            if (Instance.GetComponentInChildren<StatisticsManager>().Stats.FactionRank == null) Instance.GetComponentInChildren<StatisticsManager>().Stats.FactionRank = new Dictionary<int, int>();
            if (Instance.GetComponentInChildren<StatisticsManager>().Stats.RegionalBounty == null) Instance.GetComponentInChildren<StatisticsManager>().Stats.RegionalBounty = new Dictionary<int, int>();
            if (Instance.GetComponentInChildren<StatisticsManager>().Stats.RegionalFame == null) Instance.GetComponentInChildren<StatisticsManager>().Stats.RegionalFame = new Dictionary<int, int>();
            if (Instance.GetComponentInChildren<BlendshapeLoader>().Blendshapes == null) Instance.GetComponentInChildren<BlendshapeLoader>().Blendshapes = new Dictionary<string, float>();
            if (Instance.GetComponentInChildren<InventoryManager>().Inventory.Contents == null) Instance.GetComponentInChildren<InventoryManager>().Inventory.Contents = new Dictionary<int, int>();
            foreach(int category in Instance.GetComponentInChildren<StatisticsManager>().Stats.SkillValueCategories.Keys)
            {
                if (Instance.GetComponentInChildren<StatisticsManager>().Stats.SkillValueCategories[category] == null) Instance.GetComponentInChildren<StatisticsManager>().Stats.SkillValueCategories[category] = new Dictionary<int, int>();
                foreach (KeyValuePair<int, int> valueAndQuantity in Instance.GetComponentInChildren<StatisticsManager>().Stats.SkillValueCategories[category])
                {
                    // Each skill entry becomes sc, then category, key and amount as two-digit
                    // fields joined by '_'. For example, category 3, key 7 and amount 12 give
                    // sc03_07_12/. LoadActor reads these at fixed offsets, so each number is
                    // expected to fit in two digits.
                    saveText += "sc" + category.ToString("00") + "_" + valueAndQuantity.Key.ToString("00") + "_" + valueAndQuantity.Value.ToString("00") + "/";
                }
            }
            // Relationship and regional entries are written as tag, id, '_' and value with no
            // padding, for example ra14_-3/. LoadActor splits them at the first '_'.
            foreach (int activeID in Instance.GetComponentInChildren<StatisticsManager>().Stats.RespectForActor.Keys)
            {
                saveText += $"ra{activeID}_{Instance.GetComponentInChildren<StatisticsManager>().Stats.RespectForActor[activeID]}/";
                save = Instance.GetComponentInChildren<StatisticsManager>().Stats.RespectForActor[activeID].ToString();
                saveText += $"ra{activeID}_{save}/";
            }
            foreach (int activeID in Instance.GetComponentInChildren<StatisticsManager>().Stats.AdmirationForActor.Keys)
            {
                save = Instance.GetComponentInChildren<StatisticsManager>().Stats.AdmirationForActor[activeID].ToString();
                saveText += $"aa{activeID}_{save}/";
            }
            foreach (int activeID in Instance.GetComponentInChildren<StatisticsManager>().Stats.SuspicionOfActor.Keys)
            {
                saveText += $"sa{activeID}_{Instance.GetComponentInChildren<StatisticsManager>().Stats.SuspicionOfActor[activeID]}/";
                save = Instance.GetComponentInChildren<StatisticsManager>().Stats.SuspicionOfActor[activeID].ToString();
                saveText += $"sa{activeID}_{save}/";
            }
            foreach (int activeID in Instance.GetComponentInChildren<StatisticsManager>().Stats.FactionRank.Keys)
            {
                saveText += $"fr{activeID}_{Instance.GetComponentInChildren<StatisticsManager>().Stats.FactionRank[activeID]}/";
                save = Instance.GetComponentInChildren<StatisticsManager>().Stats.FactionRank[activeID].ToString();
                saveText += $"fr{activeID}_{save}/";
            }
            foreach (int activeID in Instance.GetComponentInChildren<StatisticsManager>().Stats.RegionalBounty.Keys)
            {
                saveText += $"rb{activeID}_{Instance.GetComponentInChildren<StatisticsManager>().Stats.RegionalBounty[activeID]}/";
                save = Instance.GetComponentInChildren<StatisticsManager>().Stats.RegionalBounty[activeID].ToString();
                saveText += $"rb{activeID}_{save}/";
            }
            foreach (int activeID in Instance.GetComponentInChildren<StatisticsManager>().Stats.RegionalFame.Keys)
            {
                saveText += $"rf{activeID}_{Instance.GetComponentInChildren<StatisticsManager>().Stats.RegionalFame[activeID]}/";
                save = Instance.GetComponentInChildren<StatisticsManager>().Stats.RegionalFame[activeID].ToString();
                saveText += $"rf{activeID}_{save}/";
            }
            // Blendshape tokens carry the shape name instead of a numeric id, then '_' and the
            // float weight.
            foreach (string name in Instance.GetComponentInChildren<BlendshapeLoader>().Blendshapes.Keys)
            {
                saveText += $"bs{name}_{Instance.GetComponentInChildren<BlendshapeLoader>().Blendshapes[name]}/";
                save = Instance.GetComponentInChildren<BlendshapeLoader>().Blendshapes[name].ToString();
                saveText += "bs" + name + "_" + save + "/";
            }
            // A bool formats as True or False. LoadActor compares the four characters after the
            // tag with True.
            saveText += $"pl{IsPlayer}/";
            // The "00000" format rounds each coordinate to a whole number and pads it to five
            // digits, so 12.6 is written as 00013 and -3.2 as -00003. The fractional part of the
            // position is not kept.
            saveText += "lx" + Instance.transform.position.x.ToString("00000") + "/";
            saveText += "ly" + Instance.transform.position.y.ToString("00000") + "/";
            saveText += "lz" + Instance.transform.position.z.ToString("00000") + "/";
            // Face ids are padded to two digits and hair color channels to three, matching the
            // fixed widths LoadActor reads back.
            saveText += "hs" + Instance.GetComponentInChildren<BlendshapeLoader>().HairstyleID.ToString("00") + "/";
            saveText += "fh" + Instance.GetComponentInChildren<BlendshapeLoader>().FacialHairID.ToString("00") + "/";
            saveText += "fd" + Instance.GetComponentInChildren<BlendshapeLoader>().FacialDetailID.ToString("00") + "/";
            saveText += "hr" + Instance.GetComponentInChildren<BlendshapeLoader>().HairColorR.ToString("000") + "/";
            saveText += "hg" + Instance.GetComponentInChildren<BlendshapeLoader>().HairColorG.ToString("000") + "/";
            saveText += "hb" + Instance.GetComponentInChildren<BlendshapeLoader>().HairColorB.ToString("000") + "/";
            saveText += "ha" + Instance.GetComponentInChildren<BlendshapeLoader>().HairColorA.ToString("000") + "/";
            // Maxima are written unpadded, and LoadActor reads each one to the end of its token.
            saveText += $"mm{Instance.GetComponentInChildren<StatisticsManager>().Stats.MaxMagic}/";
            saveText += $"ms{Instance.GetComponentInChildren<StatisticsManager>().Stats.MaxStamina}/";
            saveText += $"mh{Instance.GetComponentInChildren<StatisticsManager>().Stats.MaxHealth}/";
            // First and last name are joined by '_', which LoadActor uses to split them again.
            saveText += $"nm{Instance.GetComponentInChildren<StatisticsManager>().Stats.FirstName}_{Instance.GetComponentInChildren<StatisticsManager>().Stats.LastName}/";
            // Each inventory entry becomes one token whose sub-fields end in '-'. For example, id
            // 5 with condition 80, quantity 3 and currently active gives
            // iid05-icn80-iqt3-iusTrue-/.
            foreach (KeyValuePair<int, int> idAndQuantity in Instance.GetComponentInChildren<StatisticsManager>().Inventory.Inventory.Contents)
            {
                // Entries with id 0 are not written.
                if (idAndQuantity.Key != 0)
                {
                    saveText += "iid" + idAndQuantity.Key.ToString("00");
                    saveText += "-icn" + Instance.GetComponentInChildren<StatisticsManager>().Inventory.GetItemByID(idAndQuantity.Key).GetComponent<InventoryItem>().PhysicalCondition.ToString("00");
                    saveText += "-iqt" + idAndQuantity.Value;
                    // ius is True when the id appears in the apparel manager's active id array.
                    saveText += "-ius" + (System.Array.IndexOf(Instance.GetComponentInChildren<StatisticsManager>().Inventory.ApparrelManager.CurrentlyActiveIDs, idAndQuantity.Key) >= 0);
                    // The trailing '-' closes the last sub-field, because LoadActor only cuts a
                    // sub-field when it reaches a '-'.
                    saveText += "-/";
                }
            }
            // Input now holds the text format rather than JSON.
            Input = saveText;
        }

        /// <summary>
        /// Parses the text written by SaveActor into a fresh instance. It scans Input from index 2,
        /// cuts a token at each '/', and dispatches on the token's first two characters. Tokens are
        /// applied in the order they appear, and tags with no case are ignored. StatisticsManager
        /// and BlendshapeLoader are read with GetComponent on the clone's root and never added, so
        /// the prefab must carry both.
        /// </summary>
        public void LoadActor(bool despawnOldInstance = false)
        {
            // PlayerTracker is detached before the old instance may be destroyed, so it is not
            // destroyed along with that parent.
            if (IsPlayer) PlayerTracker.transform.parent = null;
            if (Instance != null & despawnOldInstance == true)
            {
                Destroy(Instance);
            }
            Instance = Instantiate(Species);
            Instance.transform.position = StartLocation.position;
            if (Instance.GetComponent<StatisticsManager>().Stats == null) Instance.GetComponent<StatisticsManager>().Stats = new Statistics();
            Instance.GetComponent<StatisticsManager>().Stats.ID = ActorID;
            Instance.GetComponent<StatisticsManager>().ActorLoader = this;
            if (Instance.active == false) Instance.active = true;
            // Parenting here uses IsPlayer as it stands before parsing. A pl token read later
            // changes only the flag and the PlayerAgent child.
            if (IsPlayer) PlayerTracker.transform.parent = Instance.transform;
            string PartialInput = "";
            // i marks the start of the current token; starting at 2 skips the prefix.
            int i = 2;

            int ID = 0;
            int ID2 = -1;
            string blendshapeString = "";
            int intQuantity = 0;
            int keyLength = -1;
            float floatQuantity = 0.0f;
            // itemID carries the id of the current item token into its later icn, iqt and ius
            // sub-fields.
            int itemID = -1;

            // Characters after the last '/' never form a token and are ignored.
            for (int j = i; j < this.Input.Length; j++)
            {

                if (Input[j] == '/')
                {
                    PartialInput = Input.Substring(i, j - i);
                    i = j + 1;
                    // Empty tokens and tag-only tokens are skipped, so a doubled '/' has no
                    // effect.
                    if (PartialInput.Length <= 2) continue;

                    switch (PartialInput.Substring(0, 2))
                    {
                        case "sc":
                            // The fixed offsets match sc03_07_12: category at 2–3, key at 5–6,
                            // value at 8–9. A missing category or key is created before the value
                            // is stored.
                            ID = int.Parse(PartialInput.Substring(2, 2));
                            ID2 = int.Parse(PartialInput.Substring(5, 2));
                            intQuantity = int.Parse(PartialInput.Substring(8, 2));
                            if (Instance.GetComponent<StatisticsManager>().Stats.SkillValueCategories == null) Instance.GetComponent<StatisticsManager>().Stats.SkillValueCategories = new Dictionary<int, Dictionary<int, int>>();
                            if (Instance.GetComponent<StatisticsManager>().Stats.SkillValueCategories.ContainsKey(ID) == false) Instance.GetComponent<StatisticsManager>().Stats.SkillValueCategories[ID] = new Dictionary<int, int>();
                            if (Instance.GetComponent<StatisticsManager>().Stats.SkillValueCategories[ID].ContainsKey(ID2) == false) Instance.GetComponent<StatisticsManager>().Stats.SkillValueCategories[ID].Add(ID2, intQuantity);
                            else Instance.GetComponent<StatisticsManager>().Stats.SkillValueCategories[ID][ID2] = intQuantity;
                            break;
                        case "ra":
                            // keyLength is the length of the id between the tag and the first '_'.
                            // For ra14_-3, IndexOf('_') is 4, so keyLength is 2 and the id is 14.
                            // The value starts at keyLength + 3 = 5, giving -3.
                            keyLength = PartialInput.IndexOf('_') - 2;
                            ID = int.Parse(PartialInput.Substring(2, keyLength));
                            intQuantity = int.Parse(PartialInput.Substring(keyLength + 3));
                            // Writing by index adds a new entry or overwrites an existing one.
                            Instance.GetComponent<StatisticsManager>().Stats.RespectForActor[ID] = intQuantity;
                            break;
                        case "aa":
                            keyLength = PartialInput.IndexOf('_') - 2;
                            ID = int.Parse(PartialInput.Substring(2, keyLength));
                            intQuantity = int.Parse(PartialInput.Substring(keyLength + 3));
                            Instance.GetComponent<StatisticsManager>().Stats.AdmirationForActor[ID] = intQuantity;
                            break;
                        case "sa":
                            keyLength = PartialInput.IndexOf('_') - 2;
                            ID = int.Parse(PartialInput.Substring(2, keyLength));
                            intQuantity = int.Parse(PartialInput.Substring(keyLength + 3));
                            Instance.GetComponent<StatisticsManager>().Stats.SuspicionOfActor[ID] = intQuantity;
                            break;
                        case "fr":
                            keyLength = PartialInput.IndexOf('_') - 2;
                            ID = int.Parse(PartialInput.Substring(2, keyLength));
                            intQuantity = int.Parse(PartialInput.Substring(keyLength + 3));
                            Instance.GetComponent<StatisticsManager>().Stats.FactionRank[ID] = intQuantity;
                            break;
                        case "rb":
                            keyLength = PartialInput.IndexOf('_') - 2;
                            ID = int.Parse(PartialInput.Substring(2, keyLength));
                            intQuantity = int.Parse(PartialInput.Substring(keyLength + 3));
                            Instance.GetComponent<StatisticsManager>().Stats.RegionalBounty[ID] = intQuantity;
                            break;
                        case "rf":
                            keyLength = PartialInput.IndexOf('_') - 2;
                            ID = int.Parse(PartialInput.Substring(2, keyLength));
                            intQuantity = int.Parse(PartialInput.Substring(keyLength + 3));
                            Instance.GetComponent<StatisticsManager>().Stats.RegionalFame[ID] = intQuantity;
                            break;
                        // The blendshape name ends at the first '_' in the token, and the rest is
                        // parsed as a float.
                        case "bs":
                            keyLength = PartialInput.IndexOf('_') - 2;
                            blendshapeString = PartialInput.Substring(2, keyLength);
                            floatQuantity = float.Parse(PartialInput.Substring(keyLength + 3));
                            Instance.GetComponent<BlendshapeLoader>().Blendshapes[blendshapeString] = floatQuantity;
                            break;
                        case "pl":
                            // Substring(2, 4) takes four characters, so plTrue gives True while
                            // plFalse gives Fals and sets false. Every direct child named
                            // PlayerAgent is then shown or hidden to match.
                            IsPlayer = (PartialInput.Substring(2, 4) == "True");
                            for (int k = 0; k < Instance.transform.childCount; k++)
                            {
                                if (Instance.transform.GetChild(k).name == "PlayerAgent")
                                {
                                    Instance.transform.GetChild(k).gameObject.active = IsPlayer;
                                }
                            }
                            break;
                        case "lx":
                            // Each axis token replaces one coordinate and keeps the other two, so
                            // lx, ly and lz can arrive in any order.
                            Instance.transform.position = new Vector3(float.Parse(PartialInput.Substring(2)), Instance.transform.position.y, Instance.transform.position.z);
                            break;
                        case "ly":
                            Instance.transform.position = new Vector3(Instance.transform.position.x, float.Parse(PartialInput.Substring(2)), Instance.transform.position.z);
                            break;
                        case "lz":
                            Instance.transform.position = new Vector3(Instance.transform.position.x, Instance.transform.position.y, float.Parse(PartialInput.Substring(2)));
                            break;
                        // Face ids read exactly two digits after the tag; the hair color channels
                        // below read three.
                        case "hs":
                            ID = int.Parse(PartialInput.Substring(2, 2));
                            Instance.GetComponent<BlendshapeLoader>().HairstyleID = ID;
                            break;
                        case "fh":
                            ID = int.Parse(PartialInput.Substring(2, 2));
                            Instance.GetComponent<BlendshapeLoader>().FacialHairID = ID;
                            break;
                        case "fd":
                            ID = int.Parse(PartialInput.Substring(2, 2));
                            Instance.GetComponent<BlendshapeLoader>().FacialDetailID = ID;
                            break;
                        case "hr":
                            ID = int.Parse(PartialInput.Substring(2, 3));
                            Instance.GetComponent<BlendshapeLoader>().HairColorR = ID;
                            break;
                        case "hg":
                            ID = int.Parse(PartialInput.Substring(2, 3));
                            Instance.GetComponent<BlendshapeLoader>().HairColorG = ID;
                            break;
                        case "hb":
                            ID = int.Parse(PartialInput.Substring(2, 3));
                            Instance.GetComponent<BlendshapeLoader>().HairColorB = ID;
                            break;
                        case "ha":
                            ID = int.Parse(PartialInput.Substring(2, 3));
                            Instance.GetComponent<BlendshapeLoader>().HairColorA = ID;
                            break;
                        case "mm":
                            // Maxima are parsed from the rest of the token, so any number of
                            // digits is accepted.
                            ID = int.Parse(PartialInput.Substring(2));
                            Instance.GetComponent<StatisticsManager>().Stats.MaxMagic = ID;
                            break;
                        case "nm":
                            // For nmFirst_Last, FirstName is the text between the tag and the
                            // first '_', and LastName is everything after it. Without a '_', the
                            // whole text becomes FirstName and LastName is left unchanged.
                            Instance.GetComponent<StatisticsManager>().Stats.FirstName = (PartialInput.Substring(2)).Contains("_") ? PartialInput.Substring(2, (PartialInput.IndexOf("_")) - 2) : PartialInput.Substring(2);
                            if (PartialInput.Substring(2).Contains("_")) Instance.GetComponent<StatisticsManager>().Stats.LastName = PartialInput.Substring(PartialInput.IndexOf("_") + 1);
                            // The object name is the saved text with every '_' turned into a
                            // space.
                            Instance.name = PartialInput.Substring(2).Replace("_", " ");
                            break;
                        case "ms":
                            ID = int.Parse(PartialInput.Substring(2));
                            Instance.GetComponent<StatisticsManager>().Stats.MaxStamina = ID;
                            break;
                        case "mh":
                            ID = int.Parse(PartialInput.Substring(2));
                            Instance.GetComponent<StatisticsManager>().Stats.MaxHealth = ID;
                            break;
                        // The item token is split again on '-', with startIndex doing for
                        // sub-fields what i does for tokens. Each sub-field is dispatched on its
                        // first three characters.
                        case "ii":
                            string partialInput2 = "";
                            int startIndex = 0;
                            // The item id is read from fixed offset 3–4 of the whole token before
                            // the sub-field loop.
                            itemID = int.Parse(PartialInput.Substring(3, 2));
                            for (int k2 = startIndex; k2 < PartialInput.Length; k2++)
                            {
                                if (PartialInput[k2] == '-')
                                {
                                    partialInput2 = PartialInput.Substring(startIndex, k2 - startIndex);
                                    startIndex = k2 + 1;
                                    // Sub-fields of two characters or fewer are skipped, which
                                    // also keeps Substring(0, 3) from running on a field too short
                                    // for it.
                                    if (partialInput2.Length <= 2) continue;
                                    switch (partialInput2.Substring(0, 3))
                                    {
                                        case "iid":
                                            // iid adds a single unit through the selection fields;
                                            // iqt sets the real quantity afterward.
                                            itemID = int.Parse(PartialInput.Substring(3, 2));
                                            Instance.GetComponent<StatisticsManager>().Inventory.SelectedItemID = itemID;
                                            Instance.GetComponent<StatisticsManager>().Inventory.SelectedAmount = 1;
                                            Instance.GetComponent<StatisticsManager>().Inventory.AddItem();
                                            Instance.GetComponent<StatisticsManager>().Inventory.SelectedItemID = 0;
                                            Instance.GetComponent<StatisticsManager>().Inventory.SelectedAmount = 0;
                                            Instance.GetComponent<StatisticsManager>().Inventory.SelectedItemIndex = 0;
                                            break;
                                        case "icn":
                                            intQuantity = int.Parse(partialInput2.Substring(3, 2));
                                            // Condition is two digits at offset 3. It goes onto
                                            // the InventoryItem of the item just added, so icn has
                                            // to come after iid.
                                            Instance.GetComponent<StatisticsManager>().Inventory.GetItemByID(itemID).GetComponentInChildren<InventoryItem>().PhysicalCondition = intQuantity;
                                            break;
                                        case "iqt":
                                            // Quantity is written straight into the Contents
                                            // dictionary, replacing the single unit iid added.
                                            Instance.GetComponent<StatisticsManager>().Inventory.Inventory.Contents[itemID] = int.Parse(partialInput2.Substring(3));
                                            break;
                                        case "ius":
                                            // For an active item, a new array one longer than the
                                            // old is built with this id first and the old ids
                                            // after it, and apparel is refreshed. An item that
                                            // also has Equipable goes into equipment slots, as in
                                            // LoadActor2.
                                            if (partialInput2.Substring(3, 4) == "True")
                                            {
                                                int[] newArray = new int[Instance.GetComponent<StatisticsManager>().Inventory.ApparrelManager.CurrentlyActiveIDs.Length + 1];
                                                Instance.GetComponent<StatisticsManager>().Inventory.ApparrelManager.CurrentlyActiveIDs.CopyTo(newArray, 1);
                                                newArray[0] = itemID;
                                                Instance.GetComponent<StatisticsManager>().Inventory.ApparrelManager.CurrentlyActiveIDs = newArray;
                                                Instance.GetComponent<StatisticsManager>().Inventory.ApparrelManager.UpdateApparrel();
                                                if (Instance.GetComponent<StatisticsManager>().Inventory.GetItemByID(itemID).GetComponent<Equipable>() != null)
                                                {
                                                    Instance.GetComponent<StatisticsManager>().Inventory.EquipmentManager.AddEquipmentToSlots(Instance.GetComponent<StatisticsManager>().Inventory.GetItemByID(itemID));
                                                }
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            // After all tokens, the instance gets a new instance id and is registered under it. A
            // player instance also becomes InstanceManager's current player.
            Instance.GetComponent<StatisticsManager>().Stats.InstanceID = InstanceManager.GenerateInstanceID();
            InstanceManager.AddInstance(Instance.GetComponent<StatisticsManager>().Stats.InstanceID, Instance);
            if (IsPlayer) InstanceManager.CurrentPlayerInstanceID = Instance.GetComponent<StatisticsManager>().Stats.InstanceID;
        }
    }
}
