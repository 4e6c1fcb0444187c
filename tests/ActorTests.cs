/*
 * xUnit tests that build a Scene, load the sample actor and check the results of loading, repeated
 * loading, empty input and both save formats. Parallel runs are turned off because
 * GameObject.sceneObjects, which Physics.Raycast walks and one test inspects, is a single static
 * list shared by every Scene.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrireLor.Tests
{
    public class ActorTests
    {
        /// <summary>
        /// xUnit creates a new instance of this class for each test, so each test gets its own
        /// Scene and a fresh read of the sample. A missing actor.json fails every test during
        /// construction.
        /// </summary>
        private Scene scene = new Scene();
        private string sample = File.ReadAllText(Scene.SampleActor);

        [Fact]
        public void StartLoadsTheActorFromItsJson()
        {
            GameObject actor = scene.Load(sample);

            // Expects the loaded player at its saved place and rotation, with its selector child
            // switched on and the player tracker parented to it.
            Assert.Equal("Anna Berg", actor.name);
            Assert.Equal(new Vector3(10, 0, -3), actor.transform.position);
            Assert.Equal(new Vector3(0, 90, 0), actor.transform.eulerAngles);
            Assert.True(actor.GetComponentInChildren<Selector>().gameObject.active);
            Assert.Same(actor.transform, scene.ActorLoader.PlayerTracker.transform.parent);
            InventoryManager inventory = actor.GetComponent<InventoryManager>();
            Assert.Equal(new Dictionary<int, int> { [2] = 4, [3] = 1 }, inventory.Inventory.Contents);
            // Assert.Same demands the very copy that the inventory holds, not merely an equal
            // object.
            Assert.Same(inventory.GetItemByID(3), actor.GetComponent<EquipmentManager>().Slots["Back"]);
            GameObject[] apparrel = actor.GetComponent<ApparrelManager>().Apparrel;
            // With ApparrelItemIDs {1, 3}, this expects item 3 active and item 1 not, so only the
            // CloakPiece shows.
            Assert.Equal(new[] { false, true }, new[] { apparrel[0].active, apparrel[1].active });
            Assert.Same(actor, scene.ActorLoader.InstanceManager.Instances[actor.GetComponent<StatisticsManager>().Stats.InstanceID]);
        }

        [Fact]
        public void EachLoadGetsItsOwnIDAndInventory()
        {
            GameObject first = scene.Load(sample);
            // The Replace matches only the exact spelling "IsPlayer": true with one space;
            // otherwise the second load gets the same text as the first.
            GameObject second = scene.Load(sample.Replace("\"IsPlayer\": true", "\"IsPlayer\": false"));

            Assert.NotEqual(first.GetComponent<StatisticsManager>().Stats.InstanceID, second.GetComponent<StatisticsManager>().Stats.InstanceID);
            // Changing the first actor's copy of item 2 must leave the second actor's at 0,
            // showing that each load makes its own item copies.
            first.GetComponent<InventoryManager>().GetItemByID(2).GetComponent<InventoryItem>().PhysicalCondition = 30;
            Assert.Equal(0, second.GetComponent<InventoryManager>().GetItemByID(2).GetComponent<InventoryItem>().PhysicalCondition);
            // Loading must not put counts into the template, whose own Inventory stays empty.
            Assert.Empty(scene.ActorLoader.Species.GetComponent<InventoryManager>().Inventory.Contents);
            Assert.False(second.GetComponentInChildren<Selector>().gameObject.active);
        }

        [Fact]
        public void StartWithEmptyInputLoadsNothing()
        {
            // Empty input is expected to give no instance and to register nothing.
            Assert.Null(scene.Load(""));
            Assert.Empty(scene.ActorLoader.InstanceManager.Instances);
        }

        [Fact]
        public void SaveActor2WritesJsonThatLoadsBack()
        {
            GameObject old = scene.Load(sample);
            Statistics stats = old.GetComponent<StatisticsManager>().Stats;
            // IsPlayer is saved as false here, yet the loaded stats must report true after
            // LoadActor2(true).
            stats.IsPlayer = false;
            stats.MaxHealth = 77;
            stats.FactionRank[4] = 2;
            // These maps reach the JSON only as triples in RelationEntries and SkillValueEntries,
            // so their survival exercises the Statistics callbacks.
            stats.SkillValueCategories[1] = new Dictionary<int, int> { [2] = 5 };
            (old.transform.position, old.transform.eulerAngles) = (new Vector3(4, 1, 2), new Vector3(0, 45, 0));
            InventoryManager inventory = old.GetComponent<InventoryManager>();
            (inventory.SelectedItemID, inventory.SelectedAmount) = (1, 2);
            // Adds two of item 1, the Sword, which gives contents {2: 4, 3: 1, 1: 2} and, through
            // its Hand slot, the equipment check below.
            inventory.AddItem();
            inventory.ApparrelManager.CurrentlyActiveIDs = new[] { 1 };

            scene.ActorLoader.SaveActor2();
            scene.ActorLoader.LoadActor2(true);

            GameObject actor = scene.ActorLoader.Instance;
            Statistics loaded = actor.GetComponent<StatisticsManager>().Stats;
            Assert.True(loaded.IsPlayer);
            Assert.Equal(2, loaded.FactionRank[4]);
            Assert.Equal(stats.SkillValueCategories, loaded.SkillValueCategories);
            Assert.Equal((new Vector3(4, 1, 2), new Vector3(0, 45, 0)), (actor.transform.position, actor.transform.eulerAngles));
            Assert.Equal(new Dictionary<int, int> { [2] = 4, [3] = 1, [1] = 2 }, actor.GetComponent<InventoryManager>().Inventory.Contents);
            Assert.Same(actor.GetComponent<InventoryManager>().GetItemByID(1), actor.GetComponent<EquipmentManager>().Slots["Hand"]);
            // With the old InstanceID copied back, serializing the loaded stats must reproduce the
            // saved text exactly, because ToJson rebuilds both entry lists first.
            loaded.InstanceID = stats.InstanceID;
            Assert.Equal(scene.ActorLoader.Input, JsonUtility.ToJson(loaded));
            // System.Text.Json writes no spaces by default, hence the compact "MaxHealth":77.
            Assert.Contains("\"MaxHealth\":77", scene.ActorLoader.Input);
        }

        [Fact]
        public void SaveActorTextLoadsBackTheSameActor()
        {
            GameObject old = scene.Load(sample);
            Statistics stats = old.GetComponent<StatisticsManager>().Stats;
            stats.SkillValueCategories[1] = new Dictionary<int, int> { [2] = 5, [3] = 7 };
            stats.SkillValueCategories[4] = new Dictionary<int, int> { [1] = 9 };
            // Two skill categories and all six relation maps are filled, so a swapped category or
            // map index would show up as a mismatch.
            foreach (Dictionary<int, int> relation in Relations(stats)) relation[7] = 25;
            stats.MaxMagic = 50;
            stats.MaxStamina = 120;
            stats.MaxHealth = 1000;
            BlendshapeLoader looks = old.GetComponent<BlendshapeLoader>();
            looks.Blendshapes["JawDefinition"] = 0.25f;
            looks.Blendshapes["NoseSize"] = 0.8f;
            (looks.HairstyleID, looks.FacialHairID, looks.FacialDetailID) = (3, 4, 5);
            (looks.HairColorR, looks.HairColorG, looks.HairColorB, looks.HairColorA) = (120, 60, 30, 255);
            // Conditions are set on the old actor's item copies, and the assertions below expect
            // them back on the newly instantiated copies.
            old.GetComponent<InventoryManager>().GetItemByID(2).GetComponent<InventoryItem>().PhysicalCondition = 30;
            old.GetComponent<InventoryManager>().GetItemByID(3).GetComponent<InventoryItem>().PhysicalCondition = 75;

            scene.ActorLoader.SaveActor();
            scene.ActorLoader.LoadActor(true);

            GameObject actor = scene.ActorLoader.Instance;
            Statistics loaded = actor.GetComponent<StatisticsManager>().Stats;
            Assert.Equal(stats.SkillValueCategories, loaded.SkillValueCategories);
            Assert.Equal(Relations(stats), Relations(loaded));
            Assert.Equal((50, 120, 1000), (loaded.MaxMagic, loaded.MaxStamina, loaded.MaxHealth));
            BlendshapeLoader loadedLooks = actor.GetComponent<BlendshapeLoader>();
            Assert.Equal(looks.Blendshapes, loadedLooks.Blendshapes);
            Assert.Equal((3, 4, 5), (loadedLooks.HairstyleID, loadedLooks.FacialHairID, loadedLooks.FacialDetailID));
            Assert.Equal((120, 60, 30, 255), (loadedLooks.HairColorR, loadedLooks.HairColorG, loadedLooks.HairColorB, loadedLooks.HairColorA));
            Assert.Equal(30, actor.GetComponent<InventoryManager>().GetItemByID(2).GetComponent<InventoryItem>().PhysicalCondition);
            Assert.Equal(75, actor.GetComponent<InventoryManager>().GetItemByID(3).GetComponent<InventoryItem>().PhysicalCondition);
            Assert.Equal(("Anna Berg", "Anna", "Berg"), (actor.name, loaded.FirstName, loaded.LastName));
            Assert.Equal(new Vector3(10, 0, -3), actor.transform.position);
            Assert.Equal(new Dictionary<int, int> { [2] = 4, [3] = 1 }, actor.GetComponent<InventoryManager>().Inventory.Contents);
            Assert.Same(actor.GetComponent<InventoryManager>().GetItemByID(3), actor.GetComponent<EquipmentManager>().Slots["Back"]);
            Assert.True(actor.GetComponentInChildren<Selector>().gameObject.active);
            // After LoadActor(true), the old actor must be gone from the scene list and the new
            // one registered as the current player.
            Assert.DoesNotContain(old, GameObject.sceneObjects);
            Assert.Equal(loaded.InstanceID, scene.ActorLoader.InstanceManager.CurrentPlayerInstanceID);
            Assert.Same(actor, scene.ActorLoader.InstanceManager.Instances[loaded.InstanceID]);
        }

        [Fact]
        public void LoadActorReadsHandWrittenText()
        {
            // A literal text fed straight to LoadActor. The test expects the name, one of item 3
            // at condition 40, and the cloak both shown and equipped on Back.
            scene.ActorLoader.Input = "A-nmAnna_Berg//iid03-icn40-iusTrue-/";
            scene.ActorLoader.LoadActor();

            GameObject actor = scene.ActorLoader.Instance;
            Assert.Equal("Anna Berg", actor.name);
            Assert.Equal(("Anna", "Berg"), (actor.GetComponent<StatisticsManager>().Stats.FirstName, actor.GetComponent<StatisticsManager>().Stats.LastName));
            InventoryManager inventory = actor.GetComponent<InventoryManager>();
            Assert.Equal(new Dictionary<int, int> { [3] = 1 }, inventory.Inventory.Contents);
            Assert.Equal(40, inventory.GetItemByID(3).GetComponent<InventoryItem>().PhysicalCondition);
            Assert.True(actor.GetComponent<ApparrelManager>().Apparrel[1].active);
            Assert.Same(inventory.GetItemByID(3), actor.GetComponent<EquipmentManager>().Slots["Back"]);
        }

        /// <summary>
        /// Holds the same six maps in the same order as Statistics.Relations, so Assert.Equal
        /// compares them pairwise.
        /// </summary>
        private static Dictionary<int, int>[] Relations(Statistics stats)
        {
            return new[] { stats.RespectForActor, stats.AdmirationForActor, stats.SuspicionOfActor, stats.FactionRank, stats.RegionalBounty, stats.RegionalFame };
        }
    }
}
