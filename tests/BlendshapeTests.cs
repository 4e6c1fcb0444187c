/*
 * Checks that LoadBlendshapes writes the mesh's blend shape count to the console by capturing
 * Console output around one call on a mesh with three shapes.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace BrireLor.Tests
{
    public class BlendshapeTests
    {
        [Fact]
        public void LoadBlendshapesLogsTheMeshBlendShapeCount()
        {
            BlendshapeLoader loader = new GameObject("Head").AddComponent<BlendshapeLoader>();
            loader.MeshRenderer = loader.gameObject.AddComponent<SkinnedMeshRenderer>();
            loader.MeshRenderer.sharedMesh = new Mesh { blendShapeCount = 3 };
            StringWriter log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);

            loader.LoadBlendshapes(loader.Blendshapes);

            // Restoring the console before asserting keeps later output out of the capture.
            Console.SetOut(console);
            Assert.Equal("csbss - 3", log.ToString().Trim());
        }
    }
}
