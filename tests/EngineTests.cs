using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The parts of level building and the screen frame that the host has no command
    /// for, on the stand-in in this process.
    /// </summary>
    public class EngineTests : InProcess
    {
        static bool Exists(string name)
        {
            // Matches by exact name, so only clones with the "(Clone)" suffix count.
            return Engine.Objects.Any(o => o.name == name);
        }

        [Fact]
        public void MapLoad_BuildsTheLevelIntoTheScene_ClearClearsIt()
        {
            // Assets and scenes must be registered before LoadScene can find them.
            Example.Assets.Register();
            Example.Scenes.Register();
            Engine.LoadScene("Level2"); // the host's level scene calls MapLoad.Build
            // Single fails if the scene holds no MapLoad or more than one.
            MapLoad load = Object.FindObjectsOfType<MapLoad>().Single();
            Assert.True(Exists("Candle(Clone)") && Exists("Wizard(Clone)"));
            load.Clear();
            Assert.False(Exists("Candle(Clone)") || Exists("Wizard(Clone)"));
            // Level index 1 has a key but no candle, which shows the old level is not reused.
            load.BuildScene(Example.Scenes.TilePath, 1);
            Assert.True(Exists("Key1(Clone)") && Exists("Wizard(Clone)"));
            Assert.False(Exists("Candle(Clone)"));
        }

        [Fact]
        public void MaterialCorrection_ReappliesItsOffsetOnATurnOnly()
        {
            GameObject backdrop = new GameObject("Backdrop");
            MeshRenderer renderer = backdrop.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
            backdrop.AddComponent<MaterialCorrection>();
            Engine.Frame();
            Material material = renderer.material;
            Assert.Equal(new UnityEngine.Vector2(0.00001f, -0.00001f), material.mainTextureOffset);
            material.mainTextureOffset = new UnityEngine.Vector2(0, 0);
            // A frame with the same screen leaves the zeroed offset alone.
            Engine.Frame();
            Assert.Equal(new UnityEngine.Vector2(0, 0), material.mainTextureOffset);
            // A new screen size counts as a turn, so the next frame applies the offset again.
            Engine.SetScreen(480, 800);
            Engine.Frame();
            Assert.Equal(new UnityEngine.Vector2(0.00001f, -0.00001f), material.mainTextureOffset);
        }
    }
}
