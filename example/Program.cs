/*
 * Builds a small scene by hand and drives one actor through it. Scene makes an inactive "Human"
 * template with statistics, inventory, equipment, apparel and blendshape components, plus an
 * inactive child holding a Selector, and points an ActorLoader at that template. Load gives the
 * loader its text and sends it Start. Main loads an actor and places the Sword ahead of the
 * camera. It sends the selector three Update messages, with the interact input set only on the
 * middle one, then saves in both formats and loads again, printing statistics and inventory counts
 * along the way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace BrireLor
{
    public class Scene
    {
        /// <summary>
        /// Main reads this when no path argument is given, and so do the tests, so actor.json must
        /// sit in the build output directory.
        /// </summary>
        public static string SampleActor = Path.Combine(AppContext.BaseDirectory, "actor.json");

        public ActorLoader ActorLoader;
        public GameObject[] Items;

        public Scene()
        {
            // The camera keeps its default transform at the origin with zero rotation, so its
            // forward works out to (0, 0, 1). Place(0, 1.5f) then puts the Sword's 0.5 radius
            // sphere 1.0 along that line.
            CameraManager cameraManager = new GameObject("Camera").AddComponent<CameraManager>();
            cameraManager.ActiveCamera = cameraManager.gameObject;
            // An item's ID is its array index plus one, so Place(0, …) copies the Sword (ID 1).
            // The Apple gets a null slot and therefore no Equipable.
            Items = new[] { MakeItem(1, "Sword", "Hand"), MakeItem(2, "Apple", null), MakeItem(3, "Cloak", "Back") };

            // Instantiate copies the public active field, so copies of this template also start
            // inactive unless something switches them on.
            GameObject species = new GameObject("Human") { active = false };
            StatisticsManager statsManager = species.AddComponent<StatisticsManager>();
            InventoryManager inventory = statsManager.Inventory = species.AddComponent<InventoryManager>();
            inventory.ItemPrefabs = Items;
            inventory.EquipmentManager = species.AddComponent<EquipmentManager>();
            inventory.ApparrelManager = species.AddComponent<ApparrelManager>();
            // Parallel to ApparrelItemIDs below: the Scabbard pairs with item 1 and the CloakPiece
            // with item 3, because UpdateApparrel indexes both arrays together.
            inventory.ApparrelManager.Apparrel = new[] { MakeChild(species, "Scabbard"), MakeChild(species, "CloakPiece") };
            inventory.ApparrelManager.ApparrelItemIDs = new[] { 1, 3 };
            BlendshapeLoader blendshapes = species.AddComponent<BlendshapeLoader>();
            blendshapes.MeshRenderer = MakeChild(species, "Body").AddComponent<SkinnedMeshRenderer>();
            blendshapes.MeshRenderer.sharedMesh = new Mesh { blendShapeCount = 48 };

            GameObject playerAgent = MakeChild(species, "PlayerAgent");
            playerAgent.active = false;
            Selector selector = playerAgent.AddComponent<Selector>();
            selector.Inventory = inventory;
            selector.CameraManager = cameraManager;
            // These UI objects lie outside the template's hierarchy, so Instantiate never copies
            // them, and any copied reference to them still points at these same objects.
            selector.TightSelectorText = new GameObject("TightSelectorText").AddComponent<Text>();
            selector.TightSelectorIcon = new GameObject("TightSelectorIcon").AddComponent<Image>();
            selector.DefaultIcon = new Sprite();

            ActorLoader = new GameObject("ActorLoader").AddComponent<ActorLoader>();
            ActorLoader.Species = species;
            ActorLoader.InstanceManager = new GameObject("InstanceManager").AddComponent<InstanceManager>();
            ActorLoader.StartLocation = new GameObject("StartLocation").transform;
            ActorLoader.PlayerTracker = new GameObject("PlayerTracker");
            ActorLoader.IsPlayer = true;
        }

        public GameObject Load(string json)
        {
            ActorLoader.Input = json;
            // SendMessage looks up Start by reflection on each component of the loader's object
            // and runs it at once, so Instance is read after Start has finished.
            ActorLoader.gameObject.SendMessage("Start");
            return ActorLoader.Instance;
        }

        public GameObject Place(int itemIndex, float distanceAhead)
        {
            // The copy inherits the template's inactive flag, hence the next line. An itemIndex
            // outside 0 to 2 throws IndexOutOfRangeException.
            GameObject item = GameObject.Instantiate(Items[itemIndex]);
            item.active = true;
            item.transform.position = new Vector3(0, 0, distanceAhead);
            return item;
        }

        private static GameObject MakeItem(int id, string name, string slot)
        {
            // Physics.Raycast skips inactive objects, so these templates are never hit, even
            // though they sit at the origin with colliders.
            GameObject item = new GameObject(name) { active = false };
            item.AddComponent<InventoryItem>().ID = id;
            item.AddComponent<SphereCollider>();
            Selectable selectable = item.AddComponent<Selectable>();
            selectable.Interaction = "Take";
            selectable.Name = name;
            selectable.Icon = new Sprite();
            if (slot != null) item.AddComponent<Equipable>().Slot = slot;
            return item;
        }

        private static GameObject MakeChild(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent.transform;
            return child;
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            Scene scene = new Scene();
            GameObject actor = scene.Load(File.ReadAllText(args.Length > 0 ? args[0] : Scene.SampleActor));
            Print("Loaded", actor);

            scene.Place(0, 1.5f);
            // This is found even while the selector's object is inactive, because
            // GetComponentInChildren here also searches inactive children.
            Selector selector = actor.GetComponentInChildren<Selector>();
            for (int frame = 0; frame < 3; frame++)
            {
                // The input is true only on frame 1, giving one frame before the input, one with
                // it and one after.
                selector.InteractInputNewState = frame == 1;
                selector.gameObject.SendMessage("Update");
                Console.WriteLine($"Frame {frame}, interact {selector.InteractInputNewState}: selector shows \"{selector.TightSelectorText.text}\"");
            }
            Print("After the frames", actor);

            // Each save leaves its text in ActorLoader.Input. LoadActor(true) therefore reads
            // SaveActor's output, which replaced SaveActor2's.
            scene.ActorLoader.SaveActor2();
            Console.WriteLine("SaveActor2: " + scene.ActorLoader.Input);
            scene.ActorLoader.SaveActor();
            Console.WriteLine("SaveActor: " + scene.ActorLoader.Input);
            scene.ActorLoader.LoadActor(true);
            Print("LoadActor", scene.ActorLoader.Instance);
            BlendshapeLoader blendshapes = scene.ActorLoader.Instance.GetComponent<BlendshapeLoader>();
            blendshapes.LoadBlendshapes(blendshapes.Blendshapes);
        }

        /// <summary>
        /// This throws NullReferenceException if the actor lacks a StatisticsManager, an
        /// InventoryManager or a Selector in its hierarchy. It throws KeyNotFoundException if a
        /// counted ID has no item copy.
        /// </summary>
        private static void Print(string title, GameObject actor)
        {
            Statistics stats = actor.GetComponent<StatisticsManager>().Stats;
            Vector3 position = actor.transform.position;
            Console.WriteLine($"{title}: {actor.name}, instance {stats.InstanceID}, at ({position.x}, {position.y}, {position.z}), health {stats.MaxHealth}, player {actor.GetComponentInChildren<Selector>().gameObject.active}");
            InventoryManager inventory = actor.GetComponent<InventoryManager>();
            foreach (KeyValuePair<int, int> item in inventory.Inventory.Contents)
            {
                Console.WriteLine($"  item {item.Key} ({inventory.GetItemByID(item.Key).name}) x{item.Value}");
            }
        }
    }
}
