/*
 * Generates tile-code maps for three modes and stores them as scene objects when the object is
 * pressed. MakeData sets each mode's trend curves and calls BuildMap, which appends integer codes
 * to the shared AnswerSheet list through the tile methods until WorldLength stages are closed by
 * StageFinish. The tile methods also update walkCount, lineCount and normalCount, and BuildMap
 * reads those counters for its next choice. MakeData then cuts the list at each 99 marker into
 * per-stage MapData children, adds World objects holding the mode settings, and loads scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Timers;
using DG.Tweening;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class ChangeMode2 : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// Flat list of tile codes that every tile method appends to; after a build it holds one run
    /// per stage, each ending in a 99 marker.
    /// </summary>
    List<int> AnswerSheet = new List<int>();
    /// <summary>
    /// Number of stages per mode; BuildMap stops once stageCount reaches it, and MakeData cuts
    /// exactly this many chunks.
    /// </summary>
    int WorldLength;
    /// <summary>
    /// Each Trend list holds points of (stage number, value) that LerpFloat interpolates at the
    /// current stageCount.
    /// </summary>
    List<Vector2> Trend_turnWeight;
    List<Vector2> Trend_hillHeight;
    List<Vector2> Trend_objectPercent;
    List<Vector2> Trend_chickenWeight;
    List<Vector2> Trend_bridgeWeight;
    List<Vector2> Trend_stageLength;
    List<Vector2> Trend_normalLimit;
    List<Vector2> Trend_lineLimit;
    List<Vector2> Trend_cps;
    /// <summary>
    /// Stage thresholds: index 0 is used by turningTile, index 1 by the multi-bridge roll in
    /// BuildMap, index 2 by bridgeTile; before each threshold the matching extra normal tile or
    /// length-1 limit applies.
    /// </summary>
    List<int> UnlockPattern;
    List<int> UnlockObjectSkin;
    /// <summary>
    /// Tiles counted toward the current stage's length; BuildMap closes the stage when it reaches
    /// stageLength.
    /// </summary>
    int walkCount;
    int stageCount;
    /// <summary>
    /// Plain tiles since the last object; when it exceeds normalLimit, BuildMap forces an object
    /// roll.
    /// </summary>
    int normalCount;
    /// <summary>
    /// Tiles since the last turn; when it exceeds lineLimit, BuildMap forces a turn.
    /// </summary>
    int lineCount;
    /// <summary>
    /// Flipped by every turningTile and by portalTile(2).
    /// </summary>
    bool realturn;
    public int modNum;

    /// <summary>
    /// Each press regenerates and stores all three modes.
    /// </summary>
    public void OnPointerDown(PointerEventData eventdata)
    {
        MakeData();
    }

    /// <summary>
    /// Returns true with probability t, so 0.4f gives true about 40% of the time, and t at or below
    /// 0 never does.
    /// </summary>
    bool cointoss(float t)
    {
        bool a = false;
        if (Random.Range(0f , 1f) < t)
        {
            a = true;
        }
        return a;
    }

    /// <summary>
    /// Builds a tile sequence with stageCount running from stagestart up to goal, one placement
    /// decision per step, and returns the AnswerSheet field itself, which the next build clears.
    /// Unlike BuildMap it sets its own trend curves, writes no stage markers and ignores walkCount,
    /// so the curves are indexed by decision count. Trend_hillHeight uses the current WorldLength
    /// field value.
    /// </summary>
    public List<int> SetValueNBuildMap(int stagestart, int goal)
    {
        Trend_hillHeight = new List<Vector2>
        { 
            new Vector2(0f, 0f),
            new Vector2(10f, 10f),
            new Vector2(WorldLength, 20f),
        };
        Trend_objectPercent = new List<Vector2>
        {
            new Vector2(0f, 0f),
            new Vector2(50f, 45f),
            new Vector2(150f, 70f),
            new Vector2(350f, 90f),
            new Vector2(450f, 100f),
        };
        Trend_turnWeight = new List<Vector2>
        {
            new Vector2(0f, 2f),
            new Vector2(100f, 15f),
            new Vector2(150f, 20f),
            new Vector2(300f, 28f),
            new Vector2(350f, 33f),
            new Vector2(500f, 36f),
        };
        Trend_chickenWeight = new List<Vector2>
        {
            new Vector2(0f, 10f),
        };
        Trend_bridgeWeight = new List<Vector2>
        {
            new Vector2(0f, 10f),
        };
        Trend_normalLimit = new List<Vector2>
        {
            new Vector2(0f, 4f),
            new Vector2(50f, 3f),
        };
        Trend_lineLimit = new List<Vector2>
        {
            new Vector2(0f, 13f),
            new Vector2(100f, 8f),
        };
        UnlockPattern = new List<int>
        {
            150,
            50,
            250,
        };
        UnlockObjectSkin = new List<int>
        {
            0,50,100,150,200,250
        };


        normalCount = 0;
        lineCount = 0;
        walkCount = 0;
        AnswerSheet.Clear();
        realturn = false;
        stageCount = stagestart;

        // Two opening normal tiles ensure at least two entries for the look-back checks in
        // bridgeTile, turningTile and doorTile.
        normalTile();
        normalTile();
        // The object mix depends on tiers of stageCount: below 50 bridges or obstacles, below 1500
        // longer bridge and obstacle runs, below 2500 doors are added, below 4500 hurdles too.
        // From 4500 on, an object roll that does not turn places nothing.
        while (stageCount < goal)
        {
            float objectPercent = LerpFloat(Trend_objectPercent);
            float turnWeight = LerpFloat(Trend_turnWeight);
            float chickenWeight = LerpFloat(Trend_chickenWeight);
            float bridgeWeight = LerpFloat(Trend_bridgeWeight);
            int lineLimit = LerpInt(Trend_lineLimit);
            int normalLimit = LerpInt(Trend_normalLimit);
            float hillHeight = LerpFloat(Trend_hillHeight);
            float totalWeight = chickenWeight + bridgeWeight;
            if (lineLimit < lineCount)
            {
                turningTile();
            }
            else if (normalLimit < normalCount || Random.Range(0f, 100f) < Mathf.Max(20f, objectPercent))
            {
                if (Random.Range(0f, 100f) < turnWeight)
                {
                    turningTile();
                }
                else if (stageCount < 50)
                {
                    if (cointoss(0.4f))
                    {
                        bridgeTile(1);
                    }
                    else
                    {
                        obstacleTile();
                        if (cointoss(0.1f))
                        {
                            obstacleTile(Random.Range(1, 3));
                        }
                    }
                }
                else if (stageCount < 1500)
                {
                    if (cointoss(0.5f))
                    {
                        bridgeTile(1);
                        if (cointoss(0.15f))
                        {
                            bridgeTile(Random.Range(2, 5));
                        }
                    }
                    else
                    {
                        // The while loop can chain several extra groups, each continuing with a
                        // 10% chance.
                        obstacleTile();
                        while (cointoss(0.1f))
                        {
                            obstacleTile(Random.Range(2, 4));
                        }
                    }
                }
                else if (stageCount < 2500)
                {
                    if (cointoss(0.3f))
                    {
                        bridgeTile(1);
                    }
                    else if (cointoss(0.5f))
                    {
                        obstacleTile();
                        while (cointoss(0.1f))
                        {
                            obstacleTile(Random.Range(2, 4));
                        }
                    }
                    else
                    {
                        doorTile();
                    }
                }
                else if (stageCount < 4500)
                {
                    if (cointoss(0.33f))
                    {
                        bridgeTile(1);
                    }
                    else if (cointoss(0.33f))
                    {
                        obstacleTile();
                        while (cointoss(0.1f))
                        {
                            obstacleTile(Random.Range(2, 4));
                        }
                    }
                    else
                    {
                        if (cointoss(0.5f))
                        {
                            doorTile();
                        }
                        else
                        {
                            hurdleTile();
                        }
                    }
                }
            }
            else
            {
                normalTile();
            }
            // stageCount advances after every decision, whether or not a tile was added.
            stageCount++;
        }
        return AnswerSheet;
    }

    /// <summary>
    /// Runs modes 0, 1 and 2 in order. Cases 1 and 2 do not set Trend_hillHeight,
    /// Trend_chickenWeight, Trend_bridgeWeight or UnlockObjectSkin, so they reuse the values left
    /// by case 0 earlier in the same loop.
    /// </summary>
    public void MakeData()
    {
        for (int i = 0; i < 3; i++)
        {
            List<int> work = new List<int>();
            int count = 0;
            modNum = i;
            switch (modNum)
            {
                case 0:
                    // Every mode uses 100 stages, and the curves' last points sit at WorldLength,
                    // so each curve covers the whole world.
                    WorldLength = 100;
                    Trend_cps = new List<Vector2>()
                    {
                        new Vector2(0f,0f),
                        new Vector2(1f,2f),
                        new Vector2(5f,4f),
                        new Vector2(20f,5.2f),
                        new Vector2(70f,6.5f),
                        new Vector2(WorldLength,6.8f),
                    };
                    Trend_hillHeight = new List<Vector2>
                    { 
                        new Vector2(0f, 0f),
                        new Vector2(10f, 10f),
                        new Vector2(WorldLength, 20f),
                    };
                    Trend_objectPercent = new List<Vector2>
                    {
                        new Vector2(0f, 10f),
                        new Vector2(10f, 20f),
                        new Vector2(20f, 25f),
                        new Vector2(70f, 40f),
                        new Vector2(WorldLength, 45f),
                    };
                    Trend_turnWeight = new List<Vector2>
                    {
                        new Vector2(0f, 2f),
                        new Vector2(20f, 5f),
                        new Vector2(70f, 11f),
                        new Vector2(WorldLength, 12f),
                    };
                    Trend_chickenWeight = new List<Vector2>
                    {
                        new Vector2(0f, 5f),
                        new Vector2(WorldLength, 5f),
                    };
                    Trend_bridgeWeight = new List<Vector2>
                    {
                        new Vector2(0f, 5f),
                        new Vector2(WorldLength, 5f),
                    };
                    Trend_stageLength = new List<Vector2>
                    {
                        new Vector2(0f, 30f),
                        new Vector2(5f, 40f),
                        new Vector2(10f, 70f),
                        new Vector2(20f, 80f),
                        new Vector2(70f, 100f),
                        new Vector2(WorldLength, 100f),
                    };
                    Trend_normalLimit = new List<Vector2>
                    {
                        new Vector2(0f, 4f),
                        new Vector2(5f, 3f),
                        new Vector2(WorldLength, 4f),
                    };
                    Trend_lineLimit = new List<Vector2>
                    {
                        new Vector2(0f, 13f),
                        new Vector2(10f, 10f),
                        new Vector2(WorldLength,10f),
                    };
                    UnlockPattern = new List<int>
                    {
                        60,
                        30,
                        100,
                    };
                    UnlockObjectSkin = new List<int>
                    {
                        0,10,30,50,70,90
                    };
                    break;
                case 1:
                    WorldLength = 100;
                    Trend_turnWeight = new List<Vector2>
                    {
                        new Vector2(0f, 10f),
                        new Vector2(30f, 20f),
                        new Vector2(WorldLength, 30f),
                    };
                    Trend_objectPercent = new List<Vector2>
                    {
                        new Vector2(0f, 25f),
                        new Vector2(30f, 50f),
                        new Vector2(WorldLength, 70f),
                    };
                    Trend_stageLength = new List<Vector2>
                    {
                        new Vector2(0f, 40f),
                        new Vector2(WorldLength, 30f),
                    };
                    Trend_normalLimit = new List<Vector2>
                    {
                        new Vector2(0f, 3f),
                        new Vector2(WorldLength, 3f),
                    };
                    Trend_lineLimit = new List<Vector2>
                    {
                        new Vector2(0f, 10f),
                        new Vector2(WorldLength,10f),
                    };
                    Trend_cps = new List<Vector2>()
                    {
                        new Vector2(0f,4f),
                        new Vector2(20f,5.2f),
                        new Vector2(70f,7f),
                        new Vector2(WorldLength,8f),
                    };
                    UnlockPattern = new List<int>
                    {
                        20,
                        5,
                        40,
                    };
                    break;
                case 2:
                    WorldLength = 100;
                    Trend_turnWeight = new List<Vector2>
                    {
                        new Vector2(0f, 15f),
                        new Vector2(WorldLength, 40f),
                    };
                    Trend_objectPercent = new List<Vector2>
                    {
                        new Vector2(0f, 50f),
                        new Vector2(30f, 70f),
                        new Vector2(WorldLength, 90f),
                    };
                    Trend_stageLength = new List<Vector2>
                    {
                        new Vector2(0f, 40f),
                        new Vector2(WorldLength, 30f),
                    };
                    Trend_normalLimit = new List<Vector2>
                    {
                        new Vector2(0f, 3f),
                        new Vector2(WorldLength, 3f),
                    };
                    Trend_lineLimit = new List<Vector2>
                    {
                        new Vector2(0f, 9f),
                        new Vector2(WorldLength,10f),
                    };
                    Trend_cps = new List<Vector2>()
                    {
                        new Vector2(0f,7f),
                        new Vector2(20f,8f),
                        new Vector2(WorldLength,11.4f),
                    };
                    UnlockPattern = new List<int>
                    {
                        5,
                        0,
                        10,
                    };
                    break;
            }
            // Fills AnswerSheet with WorldLength stages, each ending in 98,98,99,98,98 followed by
            // two normal tiles.
            BuildMap();
            GameObject parent, child;
            parent = new GameObject();
            parent.name = "mapdata" + modNum.ToString();
            // Each pass moves codes from the front of AnswerSheet into work up to and including
            // the next 99, so every child holds one stage. The 98,98,0,0 after a marker start the
            // next chunk, and the tail after the last marker stays until the next BuildMap clears
            // it.
            for (int j = 0; j < WorldLength; j++)
            {
                work.Clear();
                while (AnswerSheet[0] != 99)
                {
                    work.Add(AnswerSheet[0]);
                    AnswerSheet.RemoveAt(0);
                }
                work.Add(AnswerSheet[0]);
                AnswerSheet.RemoveAt(0);
                child = new GameObject();
                child.name = modNum.ToString() + "-" + count.ToString();
                count++;
                MapData md = child.AddComponent<MapData>();
                // Each child gets its own copy of work, so clearing work on the next pass leaves
                // it intact.
                md.AnswerSheet = new List<int>(work);
                child.transform.SetParent(parent.transform);
            }
            // Two World objects are created per mode with the same settings.
            for (int j = 0; j < 2; j++)
            {
                var worlddata = new GameObject();
                worlddata.name = ("World" + modNum.ToString());
                var mapdata = worlddata.AddComponent<MapData>();
                // cps gets a copied list, but UnlockObstacleSkin receives the field's list itself.
                // Because only case 0 assigns it, every World object shares that one instance.
                mapdata.cps = new List<Vector2>(Trend_cps);
                mapdata.WorldLength = WorldLength;
                mapdata.UnlockObstacleSkin = UnlockObjectSkin;
            }
        }
        // Loads scene index 0 after all three modes are built.
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Piecewise-linear lookup at the current stageCount. It picks the last point whose x is at or
    /// below stageCount, returns its y if that point is last, and otherwise interpolates toward the
    /// next point. Example with case 0 Trend_cps at stageCount 10: the point is (5,4), the next is
    /// (20,5.2), t = 5/15, giving about 4.4. Below the first x, a stays 0 and Mathf.Lerp clamps t,
    /// so the first y is returned.
    /// </summary>
    float LerpFloat(List<Vector2> v2)
    {
        int a = 0;
        float ret = 0;
        for (int i = 0; i < v2.Count; i++)
        {
            if (v2[i].x <= stageCount)
            {
                a = i;
            }
        }
        if (v2.Count - 1 == a)
        {
            ret = v2[a].y;
        }
        else
        {
            ret = Mathf.Lerp(v2[a].y, v2[a + 1].y, (stageCount - v2[a].x) / (v2[a + 1].x - v2[a].x));
        }
        return ret;
    }

    /// <summary>
    /// Rounds the interpolated value. Example with case 0 Trend_normalLimit at stage 2: 4 toward 3
    /// with t = 0.4 gives 3.6, which rounds to 4.
    /// </summary>
    int LerpInt(List<Vector2> v2)
    {
        return Mathf.RoundToInt(LerpFloat(v2));
    }

    /// <summary>
    /// Here stageCount counts finished stages, not tiles, so the curves change once per stage while
    /// walkCount measures progress within it.
    /// </summary>
    public void BuildMap()
    {
        normalCount = 0;
        lineCount = 0;
        walkCount = 0;
        AnswerSheet.Clear();
        realturn = false;
        stageCount = 0;
        // Opening tiles for the first stage, which also give the look-back checks two entries to
        // read.
        normalTile();
        normalTile();
        while (stageCount < WorldLength)
        {
            float objectPercent = LerpFloat(Trend_objectPercent);
            float turnWeight = LerpFloat(Trend_turnWeight);
            float chickenWeight = LerpFloat(Trend_chickenWeight);
            float bridgeWeight = LerpFloat(Trend_bridgeWeight);
            int lineLimit = LerpInt(Trend_lineLimit);
            int normalLimit = LerpInt(Trend_normalLimit);
            // Rounded through LerpInt but held as a float, so walkCount / stageLength below uses
            // float division.
            float stageLength = LerpInt(Trend_stageLength);
            float hillHeight = LerpFloat(Trend_hillHeight);
            // Hill height only adds to the object chance in the middle 40% to 60% of a stage. For
            // example, with stageLength 100, walkCount 50 gives 0.5 and keeps hillHeight, while
            // walkCount 30 zeroes it.
            if ((walkCount / stageLength > 0.4f) & (walkCount / stageLength < 0.6f))
            {

            }
            else
            {
                hillHeight = 0;
            }
            float totalWeight = chickenWeight + bridgeWeight;
            // Each pass either places a tile or closes the stage. When neither object branch
            // fires, no tile is added and the loop rolls again with the same counters.
            if (walkCount < stageLength)
            {
                // Once more than lineLimit tiles have gone by without a turn, a turn is forced so
                // straight runs stay bounded.
                if (lineLimit < lineCount)
                {
                    turningTile();
                }
                else if (normalLimit < normalCount || Random.Range(0f, 100f) < objectPercent + hillHeight)
                {
                    // turnWeight is a percentage checked against 0–100.
                    if (Random.Range(0f, 100f) < turnWeight)
                    {
                        turningTile();
                    }
                    else if (Random.Range(0f, 1f) < (bridgeWeight / totalWeight))
                    {
                        //ブリッジ
                        if ((Random.Range(0f, 1f) < 0.8f) || stageCount < UnlockPattern[1])
                        {
                            // Before UnlockPattern[1] bridges are always length 1; after it, 20%
                            // of bridges have length 2 to 5 (int Random.Range excludes the upper
                            // bound).
                            bridgeTile(1);
                        }
                        else
                        {
                            bridgeTile(Random.Range(2, 6));
                        }
                        // totalWeight is lowered only after a bridge. In the chicken check, a
                        // failed bridge roll means it still holds both weights: with both at 5 the
                        // chance is 5/10.
                        totalWeight -= bridgeWeight;
                    }
                    else if (Random.Range(0f, 1f) < (chickenWeight / totalWeight))
                    {
                        // 10% of these rolls place 2 to 4 obstacles, and 10% of those add 6 to 11
                        // more.
                        if (Random.Range(0f, 1f) < 0.1f)
                        {
                            obstacleTile(Random.Range(2, 5));
                            if (Random.Range(0f, 1f) < 0.1f)
                            {
                                obstacleTile(Random.Range(6, 12));
                            }
                        }
                        else if (Random.Range(0f, 1f) < 1.0f)
                        {
                            obstacleTile();
                        }
                        else
                        {
                            doorTile();
                        }
                        totalWeight -= chickenWeight;
                    }
                }
                else
                {
                    normalTile();
                }
            }
            else
            {
                // Closing a stage resets walkCount and normalCount but keeps lineCount, so a
                // straight run can carry a forced turn into the next stage.
                stageCount++;
                StageFinish();
                walkCount = 0;
                normalCount = 0;
            }
        }
    }

    /// <summary>
    /// Writes the stage boundary that MakeData splits on (the 99 between two pairs of 98), then two
    /// normal tiles to start the next stage.
    /// </summary>
    void StageFinish()
    {
        AnswerSheet.Add(98);
        AnswerSheet.Add(98);
        AnswerSheet.Add(99);
        AnswerSheet.Add(98);
        AnswerSheet.Add(98);
        normalTile();
        normalTile();
    }

    /// <summary>
    /// The only tile that raises normalCount; object tiles set it back to 0 or 1.
    /// </summary>
    void normalTile()
    {
        walkCount++;
        lineCount++;
        normalCount++;
        AnswerSheet.Add(0);
    }

    /// <summary>
    /// Adds length pairs of 101,0. A normal tile is put first when the last tile was a bridge (101
    /// is second-last) or the last code is 104. normalCount becomes 1, and before UnlockPattern[2]
    /// a normal tile follows. Example with length 3 before that stage: codes 101,0,101,0,101,0,0;
    /// walkCount rises by 4 and lineCount by 4.
    /// </summary>
    void bridgeTile(int length)
    {
        if (AnswerSheet[AnswerSheet.Count - 2] == 101 || AnswerSheet[AnswerSheet.Count - 1] == 104)
        {
            normalTile();
        }
        for (int i = 0; i < length; i++)
        {
            AnswerSheet.Add(101);
            AnswerSheet.Add(0);
        }
        normalCount = 1;
        if (stageCount < UnlockPattern[2])
        {
            normalTile();
        }
        walkCount += length;
        lineCount += length;
    }

    /// <summary>
    /// One obstacle adds 102,0 and counts as one tile.
    /// </summary>
    void obstacleTile()
    {
        AnswerSheet.Add(102);
        normalCount = 1;
        AnswerSheet.Add(0);
        walkCount++;
        lineCount++;
    }
    /// <summary>
    /// walkCount goes up once in the loop and again by howmany after it. Example with howmany 3:
    /// six codes, walkCount +6, lineCount +3.
    /// </summary>
    void obstacleTile(int howmany)
    {
        for (int i = 0; i < howmany; i++)
        {
            walkCount ++;
            AnswerSheet.Add(102);
            AnswerSheet.Add(0);
        }
        normalCount = 1;
        walkCount += howmany;
        lineCount += howmany;
    }

    /// <summary>
    /// Like obstacleTile but with code 103 and normalCount reset to 0.
    /// </summary>
    void PopobstacleTile()
    {
        AnswerSheet.Add(103);
        normalCount = 0;
        AnswerSheet.Add(0);
        walkCount++;
        lineCount++;
    }
    /// <summary>
    /// Counts like obstacleTile(int): howmany 2 gives walkCount +4 and lineCount +2.
    /// </summary>
    void PopobstacleTile(int howmany)
    {
        for (int i = 0; i < howmany; i++)
        {
            walkCount++;
            AnswerSheet.Add(103);
            AnswerSheet.Add(0);
        }
        walkCount += howmany;
        lineCount += howmany;
        normalCount = 0;
    }

    /// <summary>
    /// Appends a 100. A normal tile goes first when the previous tile is a turn, bridge, train or
    /// door, so none of those sits right before the turn. Before UnlockPattern[0] a normal tile
    /// also follows. Resetting lineCount and normalCount restarts both limits; walkCount rises only
    /// through those normal tiles.
    /// </summary>
    void turningTile()
    {
        if (AnswerSheet[AnswerSheet.Count - 1] == 100 || AnswerSheet[AnswerSheet.Count - 2] == 101 || AnswerSheet[AnswerSheet.Count - 2] == 106 || AnswerSheet[AnswerSheet.Count - 1] == 104)
        {
            normalTile();
        }
        if (realturn)
        {
            realturn = false;
        }
        else
        {
            realturn = true;
        }
        AnswerSheet.Add(100);

        if (stageCount < UnlockPattern[0])
        {
            normalTile();
        }
        lineCount = 0;
        normalCount = 0;
    }

    /// <summary>
    /// A single 107 with no trailing 0, counted as one tile.
    /// </summary>
    void hurdleTile()
    {
        AnswerSheet.Add(107);
        walkCount++;
        lineCount++;
        normalCount = 0;
    }

    /// <summary>
    /// k of 0, 1 or 2 appends 500, 501 or 502 followed by 0, and k of 2 also flips realturn like a
    /// turn. Cases 0 and 1 add to walkCount inside the switch as well as after it. Any other k adds
    /// no codes but still updates the counters.
    /// </summary>
    void portalTile(int k)
    {
        switch (k)
        {
            case 0:
                walkCount++;
                AnswerSheet.Add(500);
                AnswerSheet.Add(0);
                break;
            case 1:
                walkCount++;
                AnswerSheet.Add(501);
                AnswerSheet.Add(0);
                break;
            case 2:
                if (realturn)
                {
                    realturn = false;
                }
                else
                {
                    realturn = true;
                }
                AnswerSheet.Add(502);
                AnswerSheet.Add(0);
                break;
        }
        walkCount++;
        lineCount++;
        normalCount = 0;
    }

    void doorTile()
    {
        // A normal tile follows a bridge, and an obstacle is put between two doors, so a 104 never
        // directly follows 104.
        if (AnswerSheet[AnswerSheet.Count - 2] == 101)
        {
            normalTile();
        }
        if (AnswerSheet[AnswerSheet.Count - 1] == 104)
        {
            obstacleTile();
        }
        AnswerSheet.Add(104);
        walkCount++;
        lineCount++;
        normalCount = 0;
    }
    /// <summary>
    /// Writes k-1 pairs of 104,0 and then a final 104 with no 0; k of 1 or less gives a single 104.
    /// Example with k 3: 104,0,104,0,104, walkCount +3, lineCount +1.
    /// </summary>
    void doorTile(int k)
    {
        for (int i = 0; i < k - 1; i++)
        {
            walkCount++;
            AnswerSheet.Add(104);
            AnswerSheet.Add(0);
        }
        AnswerSheet.Add(104);
        walkCount++;
        lineCount++;
        normalCount = 0;
    }

    /// <summary>
    /// Appends 105,0,0; walkCount rises by 3 and lineCount by 1.
    /// </summary>
    void bombTile()
    {
        walkCount++;
        AnswerSheet.Add(105);
        AnswerSheet.Add(0);
        AnswerSheet.Add(0);
        walkCount+=2;
        lineCount++;
        normalCount = 0;
    }

    /// <summary>
    /// A normal tile goes first when the last code is a turn. Appends 106,0, with walkCount +2.
    /// </summary>
    void trainTile()
    {
        if (AnswerSheet[AnswerSheet.Count - 1] == 100)
        {
            normalTile();
        }
        walkCount++;
        AnswerSheet.Add(106);
        AnswerSheet.Add(0);
        walkCount++;
        lineCount++;
        normalCount = 0;
    }

    /// <summary>
    /// Writes 110, then k codes of 111, then 112. walkCount rises by 1 + 2k and lineCount by 2k;
    /// example with k 2: walkCount +5, lineCount +4.
    /// </summary>
    void transportTile(int k)
    {
        walkCount++;
        AnswerSheet.Add(110);
        for (int i = 0; i < k; i++)
        {
            AnswerSheet.Add(111);
            walkCount++;
            lineCount++;
        }
        walkCount+=k;
        lineCount+=k;
        normalCount = 0;
        AnswerSheet.Add(112);
    }

    /// <summary>
    /// Writes 200, then k codes of 201, then 202. walkCount rises by 2k but lineCount only by 1.
    /// </summary>
    void elevatorTile(int k)
    {
        AnswerSheet.Add(200);
        for (int i = 0; i < k; i++)
        {
            walkCount++;
            AnswerSheet.Add(201);
        }
        AnswerSheet.Add(202);
        walkCount += k;
        lineCount++;
        normalCount = 0;
    }
}
