using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    // The rules the game's own helpers follow as their callers use them.
    public class FoundationTests
    {
        [Fact]
        public void ConvertToolSplitsAndJoinsTheStoresCells()
        {
            Assert.Equal(new[] { 1, 0, 0, 0, 0 }, ConvertTool.StringToAnyTypeArray<int>("1|0|0|0|0", '|'));
            Assert.Equal(new List<float> { 1.5f, 2f }, ConvertTool.StringToAnyTypeList<float>("1.5|2", '|'));
            Assert.Equal("101|0|3", ConvertTool.AnyTypeArrayToString(new[] { 101, 0, 3 }, "|"));
            Assert.Equal("4|5", ConvertTool.AnyTypeListToString(new List<int> { 4, 5 }, "|"));
            // DailyTaskManager tests the list for null: an empty cell gives null, and null joins to "".
            Assert.Null(ConvertTool.StringToAnyTypeList<int>("", '|'));
            Assert.Null(ConvertTool.StringToAnyTypeArray<int>(null, '|'));
            Assert.Equal("", ConvertTool.AnyTypeListToString<int>(null, "|"));
            Assert.Throws<FormatException>(() => ConvertTool.StringToAnyTypeArray<int>("1|x", '|'));
        }

        [Fact]
        public void UtilDecodesModelAndUnitIds()
        {
            // A model id is the character's slot × 100 plus its level (0 = locked).
            Assert.Equal(301, Util.GetModelId(3));
            Assert.Equal(3, Util.GetModelIndex(305));
            Assert.Equal(5, Util.GetModelLevel(305));
            Assert.Equal(0, Util.GetModelLevel(200));
            // A unit id is its building × 1000 + the unit's slot × 10 + its level 1..5.
            Assert.Equal(2, Util.GetBuildingIndexByUnitId(2034));
            Assert.Equal(3, Util.GetUnitIndex(2034));
            Assert.Equal(4, Util.GetUnitLevel(2034));
            Assert.Equal(Util.GetUnitLevel(2034) + 1, Util.GetUnitLevel(2035));

            GameObject root = new GameObject("root");
            GameObject child = new GameObject("child");
            child.transform.SetParent(root.transform);
            Util.ChangeLayer(root.transform, 8, false);
            Assert.Equal(0, child.layer);
            Util.ChangeLayer(root.transform, 8, true);
            Assert.Equal(8, child.layer);
        }

        // The object carrying CombineMesh has a mesh of its own, and one child a mesh filter with no renderer.
        [Fact]
        public void CombineMeshKeepsItsObjectAndTheCombinedResult()
        {
            using (Game game = new Game().Boot())
            {
                Material material = new Material((Shader)null) { name = "wall" };
                GameObject root = new GameObject("Street");
                root.AddComponent<MeshFilter>().mesh = new Mesh();
                root.AddComponent<MeshRenderer>().sharedMaterial = material;
                for (int i = 0; i < 2; i++)
                {
                    GameObject house = new GameObject("House" + i);
                    house.transform.SetParent(root.transform);
                    house.AddComponent<MeshFilter>().mesh = new Mesh();
                    house.AddComponent<MeshRenderer>().sharedMaterial = material;
                }
                GameObject bare = new GameObject("Bare");
                bare.transform.SetParent(root.transform);
                bare.AddComponent<MeshFilter>().mesh = new Mesh();
                root.AddComponent<CombineMesh>();
                game.Run("wait 0.1");

                Assert.True(root != null);
                Assert.NotNull(root.transform.Find("Combine/wall"));
                Assert.Null(root.transform.Find("House0"));
                Assert.NotNull(root.transform.Find("Bare"));
                Assert.Equal(0, game.Errors);
            }
        }

        // A panel hidden by the click of its own button, while its release tween still runs, then shown again.
        [Fact]
        public void MyBottunComesBackAtItsRestScale()
        {
            using (Game game = new Game().Boot())
            {
                GameObject go = new GameObject("Btn");
                MyBottun button = go.AddComponent<MyBottun>();
                PointerEventData data = new PointerEventData(null);
                for (int i = 0; i < 2; i++)
                {
                    button.OnPointerDown(data);
                    game.Run("wait 0.5");
                    button.OnPointerUp(data);
                    go.SetActive(false);
                    go.SetActive(true);
                    game.Run("wait 0.5");
                }
                button.OnPointerDown(data);
                game.Run("wait 0.5");

                Assert.Equal(Vector3.one * 0.9f, go.transform.localScale);
            }
        }

        // A panel whose effect has no tween time hides at once on its close button.
        [Fact]
        public void APanelWhoseEffectHasNoTweenTimeStillHides()
        {
            using (Game game = new Game().Boot())
            {
                game.Run("click DailyTaskBtn\nwait 1");
                foreach (UIDotweenEffect effect in GameObject.Find("DailyTaskPanel").GetComponentsInChildren<UIDotweenEffect>())
                {
                    effect.useTime = 0;
                }
                string screen = game.Run("click DailyCloseBtn\nwait 1\nshow");

                Assert.DoesNotContain("DailyTaskPanel", screen);
                Assert.Equal(0, game.Errors);
            }
        }
    }
}
