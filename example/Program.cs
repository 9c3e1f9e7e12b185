// The start: plays Unity's part for this game. It builds the scenes, clicks the menu's Start
// button, then reads one line a step from standard input: the keys held (Unity's key names, plus
// mouse0, scrollup and scrolldown) and the step's length in seconds, and prints a status line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Engine.Step();
        Engine.Run(1);
        Console.WriteLine(Status());
        GameObject.Find("MainMenu").GetComponent<StartLevel>().nextlevel();
        while (SceneManager.GetActiveScene().name != "FirstScene" && !quit)
        {
            Engine.Run(0.5f);
            Console.WriteLine(Status());
        }

        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A number as the last of several words is the step's length; alone, "1" is a key.
            float seconds = 1;
            var keys = words.ToList();
            if (words.Length > 1 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) keys.RemoveAt(keys.Count - 1);
            else seconds = 1;
            Input.mousePosition = new Vector3(Screen.width, Screen.height / 2f, 0);
            // The keys are let go for the step's last frame, so that each line is a press of its own.
            foreach (var key in keys) Press(key, true);
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0 && !quit; i--)
            {
                if (i == 1) foreach (var key in keys) Press(key, false);
                Engine.Step();
                Input.SetAxis("Mouse ScrollWheel", 0);
            }
            Console.WriteLine(Status());
        }
    }

    static void Press(string key, bool down)
    {
        if (key == "mouse0") Input.SetMouseButton(0, down);
        else if (key == "scrollup" || key == "scrolldown") Input.SetAxis("Mouse ScrollWheel", down ? (key == "scrollup" ? 0.1f : -0.1f) : 0);
        else Input.SetKey(key == "escape" ? KeyCode.Escape : (KeyCode)key[0], down);
    }

    static string Status()
    {
        string scene = SceneManager.GetActiveScene().name;
        string head = string.Format(CultureInfo.InvariantCulture, "t={0:0.00} {1}", Time.time, scene);
        var player = GameObject.Find("MainCharacter");
        if (player == null)
        {
            var black = GameObject.Find("BlackScreen");
            return black == null ? head : string.Format(CultureInfo.InvariantCulture, "{0} black screen alpha {1:0.00}", head, black.GetComponent<CanvasRenderer>().GetAlpha());
        }
        var ps = player.GetComponent<PlayerScript>();
        var waves = GameObject.Find("_GM").GetComponent<Waves>();
        string weapon = ps.lastwpn == null ? "none" : ps.lastwpn.name;
        if (weapon == "UZI") weapon += string.Format(" {0} | {1}", ps.ammo[0], ps.maxammo[0]);
        int enemies = Engine.SceneObjects().Count(go => go.tag == "Enemy");
        return string.Format(CultureInfo.InvariantCulture, "{0} pos={1} Health={2} mana={3} weapon={4} wave={5} alive={6} enemies={7} money=${8}",
            head, player.transform.position, ps.Health, ps.mana, weapon, waves.round + 1, waves.alive, enemies,
            GameObject.Find("Inventory").GetComponent<Inventory>().money);
    }
}
