using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ResourcesTests
{
    static void Fresh(Action build)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "res-" + Guid.NewGuid()));
        PlayerPrefs.Reload();
        Engine.RegisterScene("game", build);
        Engine.LoadScene("game");
    }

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
        Fresh(() => { new GameObject("cm").AddComponent<ChangeMode>(); new GameObject("cm2").AddComponent<ChangeMode2>(); });
        Engine.Pointer(GameObject.Find("cm"), "down");
        AssertMapData(5, 97);
        Engine.LoadScene("game");
        Engine.Pointer(GameObject.Find("cm2"), "down");
        AssertMapData(3, 99);
    }

    [Fact]
    public void ShippedMapDataLoadsAsStageMakerReadsIt()
    {
        Fresh(() => { });
        var sheet = Resources.Load<GameObject>("MapData/mapdata0").transform.Find("0-1").GetComponent<MapData>().AnswerSheet;
        Assert.NotEmpty(sheet);
        Assert.Equal(97, sheet.Last());
        Assert.NotEmpty(Resources.Load<GameObject>("MapData/World0").GetComponent<MapData>().cps);
    }

    [Fact]
    public void EveryPlaceholderPathLoads()
    {
        Fresh(() => new GameObject("qm").AddComponent<QuestManager>());
        var names = QuestManager.CharName.Prepend("default").ToList();
        var paths = names.Select(n => "Characters/" + n).Concat(names.Append("Box").Select(n => "Characters 1/" + n)).Append("ObjectFolder/footprint");
        foreach (var w in new[] { 0, 1, 2, 3, 4, 100 })
        {
            paths = paths.Concat("oneTile threeTile longTile ladder stool platformTile door hurdle catbox flag".Split(' ').Select(n => "world" + w + "/" + n));
            foreach (var f in new[] { "obstacle", "deco", "deco2", "deco3" }) Assert.NotEmpty(Resources.LoadAll<GameObject>("world" + w + "/" + f));
        }
        foreach (var p in paths.Concat(Enumerable.Range(0, 5).Select(w => "world" + w + "/ending"))) Assert.True(Resources.Load<GameObject>(p) != null, p);
    }
}
