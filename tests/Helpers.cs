using System.Linq;
using UnityEngine.UI;
using UnityEngine;

/// <summary>Each test starts from an empty engine; rigs come from the example's scene builders.</summary>
public abstract class GameTest
{
    protected GameTest() => Engine.Reset();

    protected static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Step();
    }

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

    protected static void Scroll(float notch)
    {
        Input.SetAxis("Mouse ScrollWheel", notch);
        Engine.Step();
        Input.SetAxis("Mouse ScrollWheel", 0);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static T[] All<T>() => Engine.SceneObjects().Select(go => go.GetComponent<T>()).Where(c => c != null).ToArray();

    /// <summary>The wave arena as the example builds it, without its spawner; the player is started.</summary>
    protected static PlayerScript Arena()
    {
        Scenes.FirstScene();
        Object.Destroy(Find("Spawn"));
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
        Scroll(0.1f);
        return ps;
    }

    protected static AI Enemy(float x, float y = 0)
    {
        var ai = Object.Instantiate(Scenes.Speedster(), new Vector3(x, y, 0), Quaternion.identity).GetComponent<AI>();
        ai.speed = 0;
        return ai;
    }

    protected static Text[] Popups() => All<TextFloat>().Select(t => t.damageText).ToArray();
}
