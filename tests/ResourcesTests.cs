/*
 * Checks resource content: the map data that the generators build, the shipped map data, and each
 * prefab path the game loads by name. AssertMapData walks the objects mapdata0 up to the expected
 * count, each holding 100 stage children named world-index whose answer sheets must end with a
 * given marker. It also requires that no extra world object exists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ResourcesTests
{
    /// <summary>
    /// For worlds 5, mapdata0 to mapdata4 must exist and mapdata5 must not.
    /// </summary>
    static void AssertMapData(int worlds, int marker)
    {
        for (int w = 0; w < worlds; w++)
        {
            var t = GameObject.Find("mapdata" + w).transform;
            Assert.Equal(100, t.childCount);
            for (int i = 0; i < 100; i++) Assert.Equal(marker, t.Find(w + "-" + i).GetComponent<MapData>().AnswerSheet.Last());
        }
        Assert.Null(GameObject.Find("mapdata" + worlds));
    }

    [Fact]
    public void MapDataGeneratorsMakeTheirWorldsOnPointerDown()
    {
        Play.Launch();
        // The generator runs on a pointer-down on StageManager, and the stages it makes end with
        // 97; the tools scene's ChangeMode2 ends its stages with 99.
        Engine.Pointer(GameObject.Find("StageManager"), "down");
        AssertMapData(5, 97);
        // The tools example keeps what ChangeMode2 made through the reload that it asks for.
        Play.Launch(scene: "tools");
        Play.Run("down ChangeMode2");
        AssertMapData(3, 99);
    }

    [Fact]
    public void ShippedMapDataLoadsAsStageMakerReadsIt()
    {
        // Loads the prefab straight from Resources, without a scene, to read stage 0-1's answer
        // sheet.
        var sheet = Resources.Load<GameObject>("MapData/mapdata0").transform.Find("0-1").GetComponent<MapData>().AnswerSheet;
        Assert.NotEmpty(sheet);
        Assert.Equal(97, sheet.Last());
        Assert.NotEmpty(Resources.Load<GameObject>("MapData/World0").GetComponent<MapData>().cps);
    }

    [Fact]
    public void EveryPlaceholderPathLoads()
    {
        Play.Launch();
        // The base list is each character name plus default; the second character folder also
        // holds a Box entry.
        var names = QuestManager.CharName.Prepend("default").ToList();
        var paths = names.Select(n => "Characters/" + n).Concat(names.Append("Box").Select(n => "Characters 1/" + n)).Append("ObjectFolder/footprint");
        // World 100 is checked along with 0 to 4, while ending prefabs are checked only for worlds
        // 0 to 4.
        foreach (var w in new[] { 0, 1, 2, 3, 4, 100 })
        {
            paths = paths.Concat("oneTile threeTile longTile ladder stool platformTile door hurdle catbox flag".Split(' ').Select(n => "world" + w + "/" + n));
            foreach (var f in new[] { "obstacle", "deco", "deco2", "deco3" }) Assert.NotEmpty(Resources.LoadAll<GameObject>("world" + w + "/" + f));
        }
        // The path is the assertion message, so a failure names the prefab that did not load.
        foreach (var p in paths.Concat(Enumerable.Range(0, 5).Select(w => "world" + w + "/ending"))) Assert.True(Resources.Load<GameObject>(p) != null, p);
    }
}
