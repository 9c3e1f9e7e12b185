/*
 * Covers the talking and world-interaction scripts: the dialogue trigger and DialogueManager with
 * the quest steps run when a talk ends, the goat turn-in, merchants, doors that switch cameras,
 * zone music, the menu's scene change and settings, and the cheat. The helpers Manager,
 * MerchantNpc and Door build the objects each script reads from its public fields. They wire those
 * fields to the player's own dialog box, shop, inventory, black screen and camera holder, so every
 * effect can be read back from the player. Most tests place the player by setting its transform,
 * step once so trigger contacts update, then tap keys or click.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TalkTests : WorldTest
{
    /// <summary>
    /// Builds a DialogueManager whose dialog box, shop and inventory are the player's own, so the
    /// player's B and fire checks see a talk in progress. The door gets an OpenDoor that is
    /// disabled and locked. The turn-in object gets a trigger box that starts disabled. Tests then
    /// read these objects to see which quest step ran.
    /// </summary>
    static DialogueManager Manager(PlayerScript ps)
    {
        var dm = Scenes.Make("DialogueManager").AddComponent<DialogueManager>();
        (dm.nameText, dm.dialogueText, dm.currentquest) = (Scenes.Ui<Text>("Name"), Scenes.Ui<Text>("Sentence"), Scenes.Ui<Text>("Quest"));
        dm.anim = ps.dialogbox;
        dm.shop = ps.Shop;
        dm.inventory = ps.inventory.gameObject;
        dm.sexdungeondoor = Scenes.Make("DungeonDoor");
        dm.sexdungeondoor.AddComponent<OpenDoor>().enabled = false;
        dm.sexdungeondoor.GetComponent<OpenDoor>().locked = true;
        dm.southborder = Scenes.Box(Scenes.Make("SouthBorder", null, "Untagged", 0, 50), 1, 1, false);
        dm.goatquestcomplete = Scenes.Make("TurnIn");
        Scenes.Box(dm.goatquestcomplete, 4, 2, true).enabled = false;
        return dm;
    }

    [Fact] // J37: E in range opens and types; the button goes on; the end applies Sivrin's stage 0
    public void NpcDialogueOpensTypesAndCloses()
    {
        var ps = Arena();
        var dm = Manager(ps);
        // Sivrin stands at x = 20. The UZI is untagged before the talk so the test can see the end
        // of the talk tag it Weapon again.
        var sivrin = Npc("Sivrin", 20, "Hello.", "Bye.");
        ps.transform.Find("UZI").tag = "Untagged";
        Engine.Step();
        // At x = 0 the player is out of range, so E opens nothing.
        Tap(KeyCode.E);
        Assert.False(ps.dialogbox.GetBool("IsOpen"));
        ps.transform.position = new Vector3(20, 0, 0);
        Engine.Step();
        Assert.True(sivrin.interact.enabled);
        Input.SetKey(KeyCode.E, true);
        Engine.Step();
        Assert.True(ps.dialogbox.GetBool("IsOpen"));
        Assert.Equal("Sivrin", dm.nameText.text);
        Assert.True(sivrin.characterimg.enabled);
        // The sentence is typed one character per frame: "H" on the opening frame and "Hel" two
        // frames later.
        Assert.Equal("H", dm.dialogueText.text);
        Frames(2);
        Assert.Equal("Hel", dm.dialogueText.text);
        Frames(5);
        // This call comes after the first sentence has finished typing. The last call, once Bye.
        // is shown, ends the talk: it closes the box, hides the face, unlocks the dungeon door and
        // restores the UZI tag.
        dm.DisplayNextSentence();
        Frames(4);
        Assert.Equal("Bye.", dm.dialogueText.text);
        dm.DisplayNextSentence();
        Assert.False(ps.dialogbox.GetBool("IsOpen"));
        Assert.False(sivrin.characterimg.enabled);
        Assert.False(dm.sexdungeondoor.GetComponent<OpenDoor>().locked);
        Assert.Equal("Weapon", ps.transform.Find("UZI").tag);
        Input.SetKey(KeyCode.E, false);
        // Once E is released and tapped again and the player leaves range, the box stays shut and
        // the prompt goes off.
        Tap(KeyCode.E);
        ps.transform.position = new Vector3(0, 0, 0);
        Engine.Step();
        Assert.False(ps.dialogbox.GetBool("IsOpen"));
        Assert.False(sivrin.interact.enabled);
    }

    /// <summary>
    /// Each row sets the NPC's dialogueset and the count in items[5], runs EndDialogue, and checks
    /// every side effect against that row, so each step's effects and the absence of the others are
    /// both checked. For example, Sivrin at stage 3 with 5 in items[5] clears them to 0 and moves
    /// to set 4 with "Thank you my friend.", while 4 in the same slot leaves the set at 3 and the
    /// sentence at "Hi.".
    /// </summary>
    [Theory] // J37: the quest steps applied when a talk ends
    [InlineData("Sivrin", 1, 0)]
    [InlineData("Sivrin", 2, 0)]
    [InlineData("Sivrin", 3, 5)]
    [InlineData("Sivrin", 3, 4)]
    [InlineData("MerchantCharacter", 1, 0)]
    [InlineData("MerchantCharacter", 0, 0)]
    [InlineData("Imam", 0, 0)]
    public void QuestSteps(string name, int stage, int tusks)
    {
        var ps = Arena();
        var dm = Manager(ps);
        var npc = Npc(name, 20, "Hi.");
        npc.dialogueset = stage;
        var inv = ps.inventory.GetComponent<Inventory>();
        inv.items[5] = tusks;
        dm.currentquest.text = "Find the merchant.";
        Engine.Step();
        // The manager's npc is the trigger's parent object.
        dm.npc = npc.transform.parent.gameObject;
        dm.EndDialogue();
        // The asserts are read after one more frame, so the removed south border can be seen
        // through the null test below.
        Engine.Step();
        bool sivrin = name == "Sivrin";
        // This uses Unity's == on the field. A destroyed object compares equal to null even though
        // the reference is kept.
        Assert.Equal(sivrin && stage == 1, dm.southborder == null);
        Assert.Equal(sivrin && stage == 2, ps.transform.Find("Järnrör").tag == "Weapon");
        Assert.Equal(name == "MerchantCharacter" && stage == 1, ps.Shop.enabled);
        Assert.Equal(name == "Imam", dm.goatquestcomplete.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(sivrin && stage == 3 && tusks == 5 ? 0 : tusks, inv.items[5]);
        // Only Sivrin at stage 2 clears the quest line, and the Imam sets the goat count line at
        // 0/5. Every other row keeps "Find the merchant.".
        var expected = !sivrin ? (name == "Imam" ? "Pick up five goats and return them to the imam. 0/5" : "Find the merchant.")
            : stage == 2 ? "" : "Find the merchant.";
        Assert.Equal(expected, dm.currentquest.text);
        if (sivrin && stage >= 2)
        {
            Assert.Equal(tusks == 4 ? 3 : stage + 1, npc.dialogueset);
            Assert.Equal(tusks == 4 ? "Hi." : stage == 2 ? "Have you collected 5 tusks yet?" : "Thank you my friend.", npc.dialogue.sentences.Single());
        }
    }

    /// <summary>
    /// Five goats walk between x = 30 + i and 31 + i under the Goats object. The turn-in trigger is
    /// at x = 20 in the same group. Capturing two makes the quest line read 2/5.
    /// </summary>
    [Fact] // J38
    public void GoatQuestPaysForFiveGoats()
    {
        var ps = Arena();
        var sivrin = Find("Sivrin").GetComponentInChildren<DialogueTrigger>();
        var imam = Npc("Imam", 70, "Hi.");
        var pen = Scenes.Make("Goats");
        var turnIn = Scenes.Make("TurnIn", pen, "Untagged", 20);
        Scenes.Box(turnIn, 4, 2, true);
        var quest = turnIn.AddComponent<GoatQuestTurnIn>();
        (quest.imam, quest.currentquest, quest.confetti) = (imam.transform.parent.gameObject, Scenes.Ui<Text>("Quest"), Scenes.Make("Confetti").AddComponent<Animator>());
        var goats = Enumerable.Range(0, 5).Select(i => Walker<QuestGoatScript>(30 + i, 31 + i)).ToArray();
        foreach (var goat in goats)
        {
            goat.tag = "Goat";
            goat.transform.SetParent(pen.transform);
        }
        ps.transform.position = new Vector3(20, 0, 0);
        Engine.Step();
        goats[0].Capture();
        goats[1].Capture();
        Engine.Step();
        Assert.Equal("Pick up five goats and return them to the imam. 2/5", quest.currentquest.text);
        // Moving an uncaptured goat in and out of the turn-in ten times pays nothing.
        for (int i = 0; i < 10; i++)
        {
            goats[4].transform.position = new Vector3(i % 2 == 0 ? 20 : 40, 0, 0);
            Engine.Step();
        }
        Assert.Equal(0, ps.inventory.GetComponent<Inventory>().money);
        // Once all five are captured and 3 s pass, the quest pays 1000 and moves both the Imam and
        // Sivrin to set 1, giving Sivrin four sentences. It starts the confetti, points the player
        // back to Sivrin, and destroys the goats and the quest component itself.
        foreach (var goat in goats) goat.Capture();
        Engine.Run(3);
        Assert.Equal(1000, ps.inventory.GetComponent<Inventory>().money);
        Assert.Equal(1, imam.dialogueset);
        Assert.Equal(1, sivrin.dialogueset);
        Assert.Equal(4, sivrin.dialogue.sentences.Count);
        Assert.True(quest.confetti.GetBool("Confetti"));
        Assert.Equal("Head back to Sivrin.", quest.currentquest.text);
        // Assert.True with == is used instead of Assert.Null because destroyed Unity objects only
        // compare equal to null through Unity's operator.
        Assert.All(goats, g => Assert.True(g == null));
        Assert.True(quest == null);
    }

    /// <summary>
    /// Puts a Merchant on a Talk child of a parent standing at x = 20, with a 2 by 1 trigger box.
    /// It then walks the player in for real so the trigger sees it enter: starting at 14 and
    /// walking at 5 units per second for 1.2 s gives 14 + 6 = 20. One more step runs with D
    /// released.
    /// </summary>
    static Merchant MerchantNpc(PlayerScript ps, string name, bool exalted, params string[] messages)
    {
        var merchant = Scenes.Make("Talk", Scenes.Make(name, null, "Untagged", 20), "Untagged", 0, 0.5f).AddComponent<Merchant>();
        Scenes.Box(merchant.gameObject, 2, 1, true);
        (merchant.text, merchant.interact) = (Scenes.Ui<Text>("Said"), Scenes.Ui<Text>("Interact", null, false));
        (merchant.dialogwindow, merchant.characterimg) = (Scenes.Ui<Canvas>("Window", null, false), Scenes.Ui<Image>("Face", null, false));
        (merchant.shop, merchant.inventory, merchant.exalted) = (ps.Shop, ps.inventory, exalted);
        merchant.messages = messages.ToList();
        ps.transform.position = new Vector3(14, 0, 0);
        Input.SetKey(KeyCode.D, true);
        Engine.Run(1.2f);
        Input.SetKey(KeyCode.D, false);
        Engine.Step();
        return merchant;
    }

    [Fact] // J39: types letter by letter, a click shows it whole, a click then closes; leaving resets
    public void MerchantTalks()
    {
        var ps = Arena();
        var merchant = MerchantNpc(ps, "MerchantCharacter", false, "Welcome, friend!");
        Assert.True(merchant.interact.enabled);
        Tap(KeyCode.E);
        Assert.True(merchant.dialogwindow.enabled);
        Assert.True(merchant.characterimg.enabled);
        // By the time the tap returns, two letters are shown. The first click completes the line
        // and the second closes the window.
        Assert.Equal("We", merchant.text.text);
        Click();
        Assert.Equal("Welcome, friend!", merchant.text.text);
        Click();
        Assert.False(merchant.dialogwindow.enabled);
        // After this pair of taps the window is shut. One more tap followed by leaving range shows
        // that walking off closes the window, hides the prompt and resets messageturn to 0.
        Tap(KeyCode.E);
        Tap(KeyCode.E);
        Assert.False(merchant.dialogwindow.enabled);
        Tap(KeyCode.E);
        ps.transform.position = new Vector3(0, 0, 0);
        Engine.Step();
        Assert.False(merchant.dialogwindow.enabled);
        Assert.False(merchant.interact.enabled);
        Assert.Equal(0, merchant.messageturn);
    }

    /// <summary>
    /// For an exalted merchant the first message is skipped: the text shows messages[1] and then
    /// messages[2]. On the last line cantype is false, and key 1 opens the shop and closes the
    /// window.
    /// </summary>
    [Fact] // J39: the exalted merchant says messages[1] then [2], and key 1 opens the shop
    public void ExaltedMerchantOffersTheShop()
    {
        var ps = Arena();
        var merchant = MerchantNpc(ps, "MerchantCharacter", true, "-", "Hail!", "Buy?");
        Tap(KeyCode.E);
        Engine.Run(0.2f);
        Assert.Equal("Hail!", merchant.text.text);
        Click();
        Engine.Run(0.2f);
        Assert.Equal("Buy?", merchant.text.text);
        Assert.False(merchant.cantype);
        Tap(KeyCode.Alpha1);
        Assert.True(ps.Shop.enabled);
        Assert.False(merchant.dialogwindow.enabled);
    }

    /// <summary>
    /// Each click moves to the next of the three messages. The click after the last one opens the
    /// shop and closes the window.
    /// </summary>
    [Fact] // J39: a quest character goes through its messages, then a click opens the shop
    public void QuestCharacterTalksThenOpensShop()
    {
        var ps = Arena();
        var merchant = MerchantNpc(ps, "QuestCharacter", false, "One.", "Two.", "Three.");
        Tap(KeyCode.E);
        Engine.Run(0.2f);
        Assert.Equal("One.", merchant.text.text);
        Click();
        Engine.Run(0.2f);
        Assert.Equal("Two.", merchant.text.text);
        Click();
        Engine.Run(0.2f);
        Assert.Equal("Three.", merchant.text.text);
        Assert.False(ps.Shop.enabled);
        Click();
        Assert.True(ps.Shop.enabled);
        Assert.False(merchant.dialogwindow.enabled);
    }

    /// <summary>
    /// Adds a CameraFollor to the main camera with a CamPos at x = -100 and a UI object holding a
    /// Leaves canvas. It makes a camera named after the house under the player's camera holder, and
    /// places a door with a 2 by 2 trigger at x = 10 whose destination is Inside at (100, 5). The
    /// Enter prompt and its Locked sibling both start hidden. After one step the house camera must
    /// be off.
    /// </summary>
    OpenDoor Door(PlayerScript ps, string house, bool outside)
    {
        var follow = Camera.main.gameObject.AddComponent<CameraFollor>();
        (follow.campos, follow.ui) = (Scenes.Make("CamPos", null, "Untagged", -100), Scenes.Make("UI"));
        Scenes.Ui<Canvas>("Leaves", follow.ui);
        var houseCam = Scenes.Make(house, ps.cameras).AddComponent<Camera>();
        var door = Scenes.Make("Door", Scenes.Make(house, null, "Untagged", 10)).AddComponent<OpenDoor>();
        Scenes.Box(door.gameObject, 2, 2, true);
        var prompt = Scenes.Make("Prompt");
        (door.anim, door.Door, door.cameras, door.totheoutside) = (ps.blackscreen, Scenes.Make("Inside", null, "Untagged", 100, 5), ps.cameras, outside);
        door.text = Scenes.Ui<Text>("Enter", prompt, false);
        Scenes.Ui<Text>("Locked", prompt, false);
        Engine.Step();
        Assert.False(houseCam.enabled);
        return door;
    }

    [Fact] // J40: enter a house and wake the boss; a locked door stays shut
    public void DoorsMoveThePlayerAndSwitchCameras()
    {
        var ps = Arena();
        // The boss is placed far off at x = 200 and disabled, so the test can see the dungeon
        // entry wake it with its hp at 1000.
        var boss = Object.Instantiate(Find("_GM").GetComponent<Waves>().goatboss, new Vector3(200, 0, 0), Quaternion.identity).GetComponent<GoatBoss>();
        boss.name = "GoatBoss";
        boss.enabled = false;
        var door = Door(ps, "SexDungeon", false);
        var locked = door.text.transform.parent.Find("Locked").GetComponent<Text>();
        // While locked, standing at the door shows Locked, and E leaves the player at x = 10 after
        // the fade time.
        door.Lock();
        ps.transform.position = new Vector3(10, 0, 0);
        Engine.Step();
        Assert.True(locked.enabled);
        Tap(KeyCode.E);
        Engine.Run(1.1f);
        Assert.Equal(10, ps.transform.position.x);
        ps.transform.position = new Vector3(0, 0, 0);
        Engine.Step();
        door.Unlock();
        Shot("Untagged", 10);
        // The door is unlocked now, but the player is at x = 0, out of range, so E does nothing.
        Tap(KeyCode.E);
        Engine.Run(1.1f);
        Assert.Equal(0, ps.transform.position.x);
        ps.transform.position = new Vector3(10, 0, 0);
        Engine.Step();
        Assert.True(door.text.enabled);
        Tap(KeyCode.E);
        Assert.Equal("Fade", ps.blackscreen.state);
        Engine.Run(1);
        // Positions are compared as formatted text rather than exact floats.
        Assert.Equal(new Vector3(100, 5, 0).ToString(), ps.transform.position.ToString());
        Assert.Equal("Fade1", ps.blackscreen.state);
        // The main camera is disabled, so Camera.main finds none, and the dungeon camera is the
        // one on.
        Assert.Null(Camera.main);
        Assert.True(ps.cameras.transform.Find("SexDungeon").GetComponent<Camera>().enabled);
        Assert.Equal("SexDungeon", ps.HouseName);
        Engine.Step();
        Assert.Equal(1000, boss.hp);
    }

    /// <summary>
    /// The state is set up as if the player were inside Shed, with the shed camera current and the
    /// main camera off. Leaving through the door turns the main camera back on, turns the shed
    /// camera off and clears HouseName.
    /// </summary>
    [Fact] // J40: a door to the outside brings the main camera back
    public void DoorToTheOutside()
    {
        var ps = Arena();
        var door = Door(ps, "Shed", true);
        var main = Camera.main;
        var follow = main.GetComponent<CameraFollor>();
        follow.currentcam = ps.cameras.transform.Find("Shed").GetComponent<Camera>();
        follow.currentcam.enabled = true;
        main.enabled = false;
        ps.HouseName = "Shed";
        ps.transform.position = new Vector3(10, 0, 0);
        Engine.Step();
        Tap(KeyCode.E);
        Engine.Run(1);
        Assert.True(main.enabled);
        Assert.False(follow.currentcam.enabled);
        Assert.Equal("", ps.HouseName);
    }

    [Fact] // J41
    public void ShiftSongFadesToItsClipAndBack()
    {
        var ps = Arena();
        var music = Find("_GM").GetComponent<AudioSource>();
        var first = music.clip;
        // The zone is a 1 by 1 trigger at x = 10 with its own clip.
        var zone = Scenes.Make("Zone", null, "Untagged", 10).AddComponent<ShiftSong>();
        zone.clip = new AudioClip();
        Scenes.Box(zone.gameObject, 1, 1, true);
        Engine.Step();
        ps.transform.position = new Vector3(10, 0, 0);
        // One second in, the volume is about halfway down and the old clip still plays. After 3.1
        // s more the zone clip plays at volume 1.
        Engine.Run(1);
        Assert.InRange(music.volume, 0.45f, 0.55f);
        Assert.Same(first, music.clip);
        Engine.Run(3.1f);
        Assert.Same(zone.clip, music.clip);
        Assert.True(music.isPlaying);
        Assert.Equal(1, music.volume);
        // Each re-entry switches the clip, so entering again after leaving brings the first clip
        // back. The two quick leave-and-enter cycles that follow switch away and back, ending on
        // the first clip at volume 1.
        ps.transform.position = new Vector3(0, 0, 0);
        Engine.Step();
        ps.transform.position = new Vector3(10, 0, 0);
        Engine.Run(4.1f);
        Assert.Same(first, music.clip);
        for (int i = 0; i < 2; i++)
        {
            ps.transform.position = new Vector3(0, 0, 0);
            Engine.Step();
            ps.transform.position = new Vector3(10, 0, 0);
            Engine.Run(3);
        }
        Engine.Run(1.1f);
        Assert.Same(first, music.clip);
        Assert.Equal(1, music.volume);
    }

    [Fact] // J42: LevelChanger loads only from the menu; quit, resolution, volume
    public void MenuSettings()
    {
        // A LevelChanger outside the Menu scene starts its FadeOut but never loads: after 2 s the
        // active scene name is still empty. From Menu, the load lands between 0.9 and 1.1 s after
        // OnFadeComplete starts.
        var outside = Scenes.Make("Changer").AddComponent<LevelChanger>();
        outside.animator = outside.gameObject.AddComponent<Animator>();
        Scenes.Register();
        Engine.Step();
        outside.FadeToLevel("FirstScene");
        Assert.True(outside.animator.GetBool("FadeOut"));
        outside.StartCoroutine(outside.OnFadeComplete());
        Engine.Run(2);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        SceneManager.LoadScene("Menu");
        Engine.Step();
        var changer = Scenes.Make("Changer").AddComponent<LevelChanger>();
        changer.animator = changer.gameObject.AddComponent<Animator>();
        Engine.Step();
        changer.FadeToLevel("FirstScene");
        changer.StartCoroutine(changer.OnFadeComplete());
        Engine.Run(0.9f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Engine.Run(0.2f);
        Assert.Equal("FirstScene", SceneManager.GetActiveScene().name);

        bool quit = false;
        // Quit is checked through Application.quitting. SetRes(false) must give 1920 by 1080 in a
        // window, and the Volume slider copies its value into AudioListener.volume after one step.
        Application.quitting += () => quit = true;
        Scenes.Make("Quit").AddComponent<QuitGame>().Quit();
        Assert.True(quit);
        Scenes.Make("Res").AddComponent<ChangeResolution>().SetRes(false);
        Assert.Equal((1920, 1080, false), (Screen.width, Screen.height, Screen.fullScreen));
        var slider = Scenes.Ui<Slider>("Slider");
        slider.gameObject.AddComponent<Volume>();
        slider.value = 0.3f;
        Engine.Step();
        Assert.Equal(0.3f, AudioListener.volume);
    }

    /// <summary>
    /// Hax sets the player's health and every entry of maxammo to 9999.
    /// </summary>
    [Fact] // J43
    public void HaxorCheat()
    {
        var ps = Arena();
        Scenes.Make("Hax").AddComponent<Haxor>().Hax();
        Assert.Equal(9999, ps.Health);
        Assert.All(ps.maxammo, a => Assert.Equal(9999, a));
    }
}
