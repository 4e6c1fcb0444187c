/*
 * Drives a Selector from the sample actor scene one simulated frame at a time, placing items at
 * given distances ahead and checking its prompt text, colour, icon, target and inventory counts.
 * Frame sets the interact input before sending Update, so a press or release takes effect in that
 * frame.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace BrireLor.Tests
{
    public class SelectorTests
    {
        private Scene scene;
        private Selector selector;

        public SelectorTests()
        {
            // The scene object list is static, so clearing it keeps objects from an earlier test
            // out of this one.
            GameObject.sceneObjects.Clear();
            scene = new Scene();
            selector = scene.Load(File.ReadAllText(Scene.SampleActor)).GetComponentInChildren<Selector>();
        }

        private void Frame(bool interact)
        {
            selector.InteractInputNewState = interact;
            // SendMessage stands in for the engine's per-frame Update call.
            selector.gameObject.SendMessage("Update");
        }

        [Fact]
        public void UpdateShowsTheItemAheadAndTakesItOncePerPress()
        {
            GameObject sword = scene.Place(0, 1.5f);
            Frame(false);
            Assert.Equal("Take Sword", selector.TightSelectorText.text);
            Assert.Equal(Color.white, selector.TightSelectorText.color);
            Assert.Same(sword.GetComponent<Selectable>().Icon, selector.TightSelectorIcon.sprite);
            Assert.Same(sword.GetComponent<Selectable>(), selector.Target);

            scene.Place(0, 1.8f);
            // Holding interact over three frames takes only the sword, so the item at 1.8 is left
            // for the next press.
            Frame(true);
            Frame(true);
            Frame(true);
            Assert.Equal(1, selector.Inventory.Inventory.Contents[1]);
            Assert.DoesNotContain(sword, GameObject.sceneObjects);

            Frame(false);
            Frame(true);
            Assert.Equal(2, selector.Inventory.Inventory.Contents[1]);

            // After a release, an item placed and pressed for in the same frame is taken at once.
            Frame(false);
            scene.Place(0, 1.5f);
            Frame(true);
            Assert.Equal(3, selector.Inventory.Inventory.Contents[1]);
        }

        [Fact]
        public void UpdateShowsDangerInRedAndFindsTheSelectableOnAParent()
        {
            GameObject item = scene.Place(1, 1.5f);
            Selectable selectable = item.GetComponent<Selectable>();
            selectable.Danger = true;
            GameObject part = new GameObject("Stem");
            part.transform.parent = item.transform;
            part.transform.position = new Vector3(0, 0, 0.8f);
            // The child collider sits at 0.8 along z, nearer than the item's 1.5, so the Selector
            // has to find the Selectable on the parent.
            part.AddComponent<SphereCollider>().radius = 0.1f;

            Frame(false);

            Assert.Equal("Take Apple", selector.TightSelectorText.text);
            Assert.Equal(Color.red, selector.TightSelectorText.color);
            Assert.Same(selectable, selector.Target);
        }

        [Theory]
        [InlineData(5f, true)]
        [InlineData(-5f, true)]
        [InlineData(1.5f, false)]
        public void UpdateClearsWhenNothingSelectableIsInReach(float distanceAhead, bool enabled)
        {
            // The cases are an item beyond reach, one behind the actor, and one in reach whose
            // Selectable is disabled.
            scene.Place(0, distanceAhead).GetComponent<Selectable>().enabled = enabled;
            Frame(false);
            // The press on this frame must take nothing, so the inventory never gains entry 1.
            Frame(true);

            Assert.Equal("", selector.TightSelectorText.text);
            Assert.Same(selector.DefaultIcon, selector.TightSelectorIcon.sprite);
            Assert.Null(selector.Target);
            Assert.False(selector.Inventory.Inventory.Contents.ContainsKey(1));
        }
    }
}
