/*
 * Shared bases for the xUnit tests. GameTest resets the static engine in its constructor and
 * offers input helpers that set a key, mouse button or scroll axis, step, then release it, plus
 * finders and the arena, held-weapon and enemy rigs built from the Scenes builders. WorldTest adds
 * hand-built rigs (boar pen, patrolling walker, talking NPC, explosion prefab, projectile shot)
 * that tests combine in one scene before stepping the engine.
 */
using System.Linq;
using UnityEngine.UI;
using UnityEngine;

/// <summary>Each test starts from an empty engine; rigs come from the example's scene builders.</summary>
public abstract class GameTest
{
    /// <summary>
    /// xUnit builds a new test-class instance per test, so every test starts from a reset engine;
    /// parallelization is disabled for the assembly, so tests never share this static engine at the
    /// same time.
    /// </summary>
    protected GameTest() => Engine.Reset();

    protected static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Step();
    }

    /// <summary>
    /// The key is held for exactly one step and released for one, so code that reads a press and
    /// code that reads a release each get a frame.
    /// </summary>
    protected static void Tap(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
        Engine.Step();
    }

    protected static void Click()
    {
        Input.SetMouseButton(0, true);
        Engine.Step();
        Input.SetMouseButton(0, false);
        Engine.Step();
    }

    /// <summary>
    /// Only one step sees the notch; the axis is set back to 0 without stepping, so the caller's
    /// next frame reads no scroll.
    /// </summary>
    protected static void Scroll(float notch)
    {
        Input.SetAxis("Mouse ScrollWheel", notch);
        Engine.Step();
        Input.SetAxis("Mouse ScrollWheel", 0);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// Only the first T on each scene object is taken, and objects without one are dropped.
    /// </summary>
    protected static T[] All<T>() => Engine.SceneObjects().Select(go => go.GetComponent<T>()).Where(c => c != null).ToArray();

    /// <summary>The wave arena as the example builds it, without its spawner; the player is started.</summary>
    protected static PlayerScript Arena()
    {
        Scenes.FirstScene();
        Object.Destroy(Find("Spawn"));
        // One step lets the Spawn removal take effect and starts the scene before the player is
        // looked up.
        Engine.Step();
        return Find("MainCharacter").GetComponent<PlayerScript>();
    }

    /// <summary>Only the Järnrör is a weapon, and it is held.</summary>
    protected static PlayerScript HoldingJarnror()
    {
        var ps = Arena();
        ps.transform.Find("UZI").tag = "Untagged";
        ps.transform.Find("Järnrör").tag = "Weapon";
        Engine.Step();
        // With the UZI retagged, the Järnrör is the only Weapon-tagged child, so this positive
        // notch can only select it.
        Scroll(0.1f);
        return ps;
    }

    protected static AI Enemy(float x, float y = 0)
    {
        var ai = Object.Instantiate(Scenes.Speedster(), new Vector3(x, y, 0), Quaternion.identity).GetComponent<AI>();
        // Speed 0 keeps the enemy at the x it was placed, so shots placed there connect.
        ai.speed = 0;
        return ai;
    }

    protected static Text[] Popups() => All<TextFloat>().Select(t => t.damageText).ToArray();
}

/// <summary>Rigs for the scenes the example does not build: boars, walkers and talking NPCs.</summary>
public abstract class WorldTest : GameTest
{
    protected static SpawnBoars BoarPen()
    {
        var boar = Scenes.Make("Boar", null, "Enemy");
        boar.AddComponent<Animator>();
        Scenes.Box(boar, 2, 1, true);
        var body = Scenes.Make("Body", boar);
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<BoarScript>();
        var bite = Scenes.Make("Bite", body);
        Scenes.Box(bite, 1, 1, true);
        bite.AddComponent<BoarDamageScript>();
        Resources.Add("Boar", Engine.Prefab(boar));
        var pen = Scenes.Make("Boars").AddComponent<SpawnBoars>();
        // The targets sit at x -5 and 5 and are the pen's first two children, so a boar parented
        // to the pen shows up at child index 2.
        pen.targ = new[] { Scenes.Make("Target1", pen.gameObject, "Untagged", -5).transform, Scenes.Make("Target2", pen.gameObject, "Untagged", 5).transform };
        return pen;
    }

    protected static T Walker<T>(params float[] targets) where T : MonoBehaviour
    {
        Scenes.Box(Scenes.Make("Floor", null, "Floor", 0, -1.5f), 400, 1, false);
        // The walker starts midway between the first two targets, e.g. Walker(30, 31) puts it at x
        // 30.5; fewer than two targets throws.
        var go = Scenes.Make(typeof(T).Name, null, "Enemy", (targets[0] + targets[1]) / 2);
        go.AddComponent<Rigidbody2D>();
        Scenes.Box(go, 1, 2, false);
        go.AddComponent<Animator>();
        var walker = go.AddComponent<T>();
        // T must expose a public field named target already holding a List<Transform>, or the
        // reflection or the cast fails.
        var list = (System.Collections.Generic.List<Transform>)typeof(T).GetField("target").GetValue(walker);
        foreach (float x in targets) list.Add(Scenes.Make("T" + x, null, "Untagged", x).transform);
        return walker;
    }

    protected static DialogueTrigger Npc(string name, float x, params string[] sentences)
    {
        // Only an NPC named Sivrin gets the Sivrin tag; every other name stays Untagged.
        var npc = Scenes.Make(name, null, name == "Sivrin" ? "Sivrin" : "Untagged", x);
        var range = Scenes.Make("Range", npc);
        Scenes.Box(range, 4, 2, true);
        var trigger = range.AddComponent<DialogueTrigger>();
        trigger.dialogue = new Dialogue { name = name };
        trigger.dialogue.sentences.AddRange(sentences);
        trigger.characterimg = Scenes.Ui<Image>(name + "Image", null, false);
        trigger.interact = Scenes.Ui<Text>(name + "Interact", null, false);
        return trigger;
    }

    protected static GameObject Explosion()
    {
        var exp = Scenes.Make("Explosion");
        exp.AddComponent<SpriteRenderer>();
        exp.AddComponent<AudioSource>();
        // Clones of this prefab appear as Explosion(Clone), the name HudTests searches for.
        return Engine.Prefab(exp);
    }

    protected static GameObject Shot(string tag, float x, float y = 0, string name = "Shot")
    {
        // The tag picks the projectile kind the hit zones react to; the small trigger box with a
        // Rigidbody2D lets a contact be reported from a single step.
        var shot = Scenes.Make(name, null, tag, x, y);
        shot.AddComponent<Rigidbody2D>();
        Scenes.Box(shot, 0.3f, 0.3f, true);
        return shot;
    }
}
