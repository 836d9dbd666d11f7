using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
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
    }
}
