// The example scenes: the components that the scene "game" does not hold (the seesaw game's parts,
// the UI widgets, the editor and mesh tools), each in the smallest scene that does the host's part.
// `dotnet run --project Game -- NAME` loads one in place of "game".
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static GameScene;

public static class Examples
{
    public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
    {
        ["seesaw"] = Seesaw,
        ["widgets"] = Widgets,
        ["tools"] = Tools,
    };

    static void Seesaw()
    {
        // A round is being played: GoWhere acts only then.
        MainMenuVariables.MenuState = "play";
        var physics = Obj("physics").AddComponent<SeesawPhysics>();
        var seesaw = Obj("seesaw").transform;
        seesaw.position = new Vector3(0, 1, 0);
        physics.seesaw = seesaw;
        var gw = seesaw.gameObject.AddComponent<GoWhere>();
        gw.On = true;
        gw.Degreelimit = 18;
        seesaw.gameObject.AddComponent<Rigidbody>();
        seesaw.gameObject.AddComponent<HingeJoint>();
        seesaw.gameObject.AddComponent<SeesawYFIx>();
        // On the seesaw: the arrows, the warning bubble and the cat box.
        var arrows = Obj("arrows", seesaw).transform;
        Obj("goLeft", arrows);
        Obj("goRight", arrows);
        var w = Obj("warning", seesaw);
        Obj("text", Obj("bubble", w.transform).transform).AddComponent<TextMesh>();
        var wc = w.AddComponent<warning>();
        wc.size = 4;
        wc.xPos = 2;
        wc.msg = "tilt";
        var box = Obj("box", seesaw);
        var cat = Obj("catbox", box.transform).transform;
        Obj("closed", cat);
        for (int i = 1; i <= 5; i++)
        {
            var piece = Obj("piece" + i, cat, false);
            piece.transform.localPosition = new Vector3(i, 0, 0);
            piece.AddComponent<Rigidbody>();
        }
        box.AddComponent<SA>();

        var score = Engine.Template("score");
        Engine.Template("label").AddComponent<TextMesh>().transform.SetParent(score.transform);
        Obj("board").AddComponent<scoreboard>().scorePb = new[] { score };
        var needle = Obj("needle");
        needle.AddComponent<Animator>();
        var table = Obj("turntable");
        table.AddComponent<Rigidbody>();
        needle.AddComponent<turntable_needle>().turntable = table;
        // One obstacle falls, and is gone past 10 units; the other stays.
        var fall = Obj("fall");
        fall.AddComponent<obstacle>();
        fall.AddComponent<Rigidbody>().velocity = new Vector3(0, -5, 0);
        Obj("stay").AddComponent<obstacle>();
        var animal = Obj("animal");
        animal.AddComponent<Animator>().runtimeAnimatorController.animationClips = new[] { new AnimationClip(), new AnimationClip(), new AnimationClip() };
        animal.AddComponent<Rigidbody>();
        var rm = animal.AddComponent<ramdomMove>();
        rm.JumpLenght = 2;
        rm.MoveFrequency = 1;
        rm.StepMinMax = new Vector2(3, 4);
        var cloud = Obj("cloud").AddComponent<PerlinMove>();
        cloud.subject = Obj("puff", cloud.transform).transform;
        cloud.power = 2;
        cloud.speed = 1;
        var ball = Obj("ball");
        ball.AddComponent<Rigidbody>().velocity = new Vector3(1, 0, 0);
        Obj("spark", ball.transform).AddComponent<ParticleScript>();
        physics.bodies = new[] { fall, animal, ball }.Select(g => g.GetComponent<Rigidbody>()).ToArray();
    }

    static void Widgets()
    {
        var sound = Obj("SoundManager");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>().clips = new[] { new AudioClip { name = "click" } };
        var canvas = Ui("Canvas", null).transform;
        // A toggle button, and buttons that flip or show a target.
        var toggle = Ui("Toggle", canvas);
        Ui("btn", toggle.transform).transform.localPosition = new Vector3(0, 10, 0);
        var move = toggle.AddComponent<UIButtonMovement>();
        move.onNoff = true;
        move.inner = Img("inner", toggle.transform).gameObject;
        move.onSprite = new Sprite { name = "on" };
        move.offSprite = new Sprite { name = "off" };
        var target = Ui("Target", canvas);
        foreach (var use in new[] { UIButtonScript.ButtonUse.TickTockObject, UIButtonScript.ButtonUse.ActivateObject })
        {
            var b = Ui(use.ToString(), canvas).AddComponent<UIButtonScript>();
            b.GameObject = target;
            b.thisButton = use;
        }
        // The snapping list.
        var list = Ui("List", canvas);
        var content = Ui("Content", list.transform);
        list.AddComponent<ScrollRect>().content = (RectTransform)content.transform;
        var s = list.AddComponent<scrollview>();
        s.scrollView = content;
        s.DISTANCE = 200;
        s.LIMIT = 100;
        s.biggerSelected = true;
        s.selected = 1;
        for (int i = 0; i < 4; i++) s.contents.Add(Ui("Item" + i, content.transform));
        // A panel that another script pulls away (WaitAndPull).
        Ui("Panel", canvas).AddComponent<UILogoPanel>();
    }

    static void Tools()
    {
        var atlas = Obj("Atlas").AddComponent<TextureAtlas>();
        atlas.atlasTextures = new[] { new Texture2D(64, 32), new Texture2D(16, 48) };
        var quad = Obj("Quad");
        quad.transform.GetOrAddComponent<MeshFilter>().mesh = new Mesh { name = "quad", vertices = new[] { Vector3.zero, new Vector3(0, 0.5f, 0), Vector3.up } };
        quad.AddComponent<ExampleClass>();
        // Map objects for testmap: a wall that dissolves into its brick, and a rock.
        var wall = Obj("Wall");
        wall.tag = "Object";
        wall.transform.position = new Vector3(1.13f, 0, 0);
        Obj("brick", wall.transform).transform.localPosition = new Vector3(0.1f, 2.38f, -0.6f);
        var rock = Obj("Rock");
        rock.tag = "Object";
        rock.transform.position = new Vector3(1.13f, -0.3f, 2.6f);
        Obj("Map").AddComponent<testmap>();
        var maker = Obj("ChangeMode2");
        maker.AddComponent<ChangeMode2>();
        maker.AddComponent<KeepMapData>();
    }
}

/// <summary>
/// Stands for the host's physics in the seesaw example (there is none here): the seesaw turns
/// toward the tilt it is given, 60 degrees a second, and each listed body moves by its velocity
/// (no gravity, no collisions).
/// </summary>
public class SeesawPhysics : MonoBehaviour
{
    public Transform seesaw;
    public Rigidbody[] bodies;
    public float tilt;
    float angle;

    public void TiltTo(float degrees) => tilt = degrees;

    void Update()
    {
        angle += Mathf.Clamp(tilt - angle, -60 * Time.deltaTime, 60 * Time.deltaTime);
        seesaw.eulerAngles = new Vector3(0, 0, angle);
        foreach (var b in bodies)
            if (b) b.transform.position += b.velocity * Time.deltaTime;
    }
}

/// <summary>
/// Stands for the editor in the tools example: the map data that ChangeMode2 makes would be gone
/// with the reload that MakeData asks for, so the last data made is kept through it, as a
/// developer keeps it to save it as prefabs.
/// </summary>
public class KeepMapData : MonoBehaviour, IPointerDownHandler
{
    static readonly List<GameObject> kept = new List<GameObject>();

    // Runs after ChangeMode2's own handler, which made the data.
    public void OnPointerDown(PointerEventData data)
    {
        foreach (var g in kept) DestroyImmediate(g);
        kept.Clear();
        for (int w = 0; GameObject.Find("mapdata" + w) is GameObject g; w++)
        {
            DontDestroyOnLoad(g);
            kept.Add(g);
        }
    }
}
