// The game's two scenes, built in code as Unity's scene files would hold them, as small as the
// scripts allow; every sprite is a blank placeholder.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void Register()
    {
        SceneManager.Add("Menu", Menu);
        SceneManager.Add("FirstScene", FirstScene);
        Resources.Add("UZI", new Sprite { name = "UZI" });
        Resources.Add("Järnrör", new Sprite { name = "Järnrör" });
    }

    public static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", float x = 0, float y = 0)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent == null ? null : parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    public static T Ui<T>(string name, GameObject parent = null, bool enabled = true) where T : Behaviour
    {
        var go = new GameObject(name);
        var ui = go.AddComponent<T>();
        ui.enabled = enabled;
        go.transform.SetParent(parent == null ? null : parent.transform, false);
        return ui;
    }

    public static void Menu()
    {
        var black = Ui<Image>("BlackScreen", Ui<Canvas>("BlackCanvas").gameObject);
        black.gameObject.AddComponent<CanvasRenderer>();
        black.gameObject.AddComponent<Alpha0>().blackscreen = black;
        var menu = Make("MainMenu");
        menu.AddComponent<Animator>();
        menu.AddComponent<MainMenuSetTriggerOpen>();
        menu.AddComponent<StartLevel>().blackscreen = black.gameObject;
        Make("Dropper", null, "Untagged", 0, 4).AddComponent<MainMenuDropper>().ammo = AmmoBox();
    }

    public static GameObject AmmoBox()
    {
        var ammo = Make("AmmoBox");
        ammo.AddComponent<SpriteRenderer>();
        Box(ammo, 0.5f, 0.5f, false);
        ammo.AddComponent<Rigidbody2D>();
        ammo.AddComponent<PickUp>();
        return Engine.Prefab(ammo);
    }

    public static void FirstScene()
    {
        Box(Make("Floor", null, "Floor", 0, -1.5f), 400, 1, false);
        var cameras = Make("Cameras");
        Make("Main Camera", cameras, "MainCamera", 0, 0).AddComponent<Camera>().transform.localPosition = new Vector3(0, 0, -10);
        Ui<Canvas>("DamagePopUp");

        var gm = Make("_GM", null, "GM");
        var tfc = gm.AddComponent<TextFloatController>();
        tfc.popupText = PopUp();
        tfc.canvas = GameObject.Find("DamagePopUp");
        gm.AddComponent<Dialog>();
        gm.AddComponent<AudioSource>().clip = new AudioClip { name = "Song" };

        var inventory = Ui<Canvas>("Inventory", null, false);
        var inv = inventory.gameObject.AddComponent<Inventory>();
        var items = Make("Items", inventory.gameObject);
        inv.items = new int[6];
        inv.images = new Image[6];
        for (int i = 3; i < 6; i++) inv.images[i] = Ui<Image>("Item" + i, items, false);
        for (int i = 1; i <= 3; i++) Ui<Image>("Slot" + i, inventory.gameObject);

        var player = Player(cameras, inventory);
        var waves = gm.AddComponent<Waves>();
        waves.waves = new float[4];
        waves.wavecounter = Ui<Text>("WaveCounter");
        waves.bossdropper = Make("BossDropper", null, "Untagged", 12, 0);
        waves.goatboss = GoatBoss(inventory.gameObject);

        // The goat boss's death moves these two on a dialogue stage, found by name.
        foreach (var npc in new[] { "Sivrin", "MerchantCharacter" })
            Make("Talk", Make(npc, null, npc == "Sivrin" ? "Sivrin" : "Untagged", 60)).AddComponent<DialogueTrigger>().dialogue = new Dialogue { name = npc };
        var spawn = Make("Spawn", null, "Untagged", 15, 0).AddComponent<Spawn>();
        spawn.gm = gm;
        spawn.enemy = Speedster();

        Ui<Image>("HP").gameObject.AddComponent<ShowHP>().player = player;
        Ui<Image>("Mana").gameObject.AddComponent<ManaScript>();
        Ui<Text>("Money").gameObject.AddComponent<ShowMoney>().inventory = inventory.gameObject;
        var ammo = Ui<Text>("Ammo");
        var update = ammo.gameObject.AddComponent<Update>();
        update.go = player;
        update.txt = ammo;
    }

    public static GameObject Player(GameObject cameras, Canvas inventory)
    {
        var player = Make("MainCharacter", null, "Player");
        var ps = player.AddComponent<PlayerScript>();
        player.AddComponent<Rigidbody2D>();
        Box(player, 1, 2, false);
        var anim = player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();

        var uzi = Make("UZI", player, "Weapon", 0.5f, 0);
        uzi.AddComponent<SpriteRenderer>().enabled = false;
        Make("Barrel", uzi, "Untagged", 0.5f, 0).AddComponent<AudioSource>();
        Make("Fire", uzi, "Untagged", 1, 0).AddComponent<SpriteRenderer>().enabled = false;
        var damage = Make("Damage", Make("Järnrör", player, "Untagged", 0.5f, 0));
        damage.AddComponent<SpriteRenderer>().enabled = false;
        damage.AddComponent<Damage>();
        Box(damage, 1, 1, true);
        var explode = Make("ExplodeArrayTriggerObject", player);
        explode.AddComponent<KnockBackArray>();
        Box(explode, 8, 2, true);
        var floor = Make("FloorDetect", player, "Untagged", 0, -1);
        floor.AddComponent<FloorDetect>();
        Box(floor, 0.8f, 0.2f, true);
        var kick = Make("KickTrigger", player, "Untagged", 0.8f, 0);
        kick.AddComponent<Kicktrigger>().anim = anim;
        Box(kick, 0.6f, 1, true);

        ps.escape = Ui<Canvas>("Escape");
        Ui<Animator>("Button", ps.escape.gameObject);
        Ui<Image>("Image", ps.escape.gameObject, false);
        ps.inventory = inventory;
        ps.Shop = Ui<Canvas>("Shop", null, false);
        ps.uis = new[] { inventory, ps.Shop };
        ps.weaponscroll = Ui<Canvas>("WeaponScroll");
        for (int i = 0; i < 3; i++) Ui<Image>("Slot", ps.weaponscroll.gameObject);
        ps.youdied = Ui<Canvas>("YouDied");
        ps.youdied.gameObject.AddComponent<Animator>();
        ps.blackscreen = Make("Fader").AddComponent<Animator>();
        ps.dialogopen = Ui<Image>("DialogueBox");
        ps.dialogbox = ps.dialogopen.gameObject.AddComponent<Animator>();
        ps.spawnpoint = Make("SpawnPoint").transform;
        ps.cameras = cameras;
        ps.ammo = new float[] { 50, 30, 1 };
        ps.maxammo = new float[] { 100, 60, 3 };

        var bullet = Make("Bullet");
        bullet.AddComponent<SpriteRenderer>();
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(bullet, 0.3f, 0.3f, true);
        bullet.AddComponent<BulletScript>();
        ps.bullet = Engine.Prefab(bullet);
        return player;
    }

    public static GameObject PopUp()
    {
        var popup = Ui<Canvas>("PopUp").gameObject;
        var tf = popup.AddComponent<TextFloat>();
        tf.anim = popup.AddComponent<Animator>();
        tf.anim.clip = new AnimationClip { length = 1 };
        tf.damageText = Ui<Text>("Text", popup);
        return Engine.Prefab(popup);
    }

    public static GameObject Speedster()
    {
        var enemy = Make("Speedster", null, "Enemy");
        enemy.AddComponent<SpriteRenderer>();
        Box(enemy, 1, 2, false);
        enemy.AddComponent<Rigidbody2D>();
        var ai = enemy.AddComponent<AI>();
        ai.hp = ai.maxhp = 30;
        ai.speed = 2;
        ai.turn = 1;
        ai.s1 = new Sprite { name = "s1" };
        ai.s2 = new Sprite { name = "s2" };
        ai.desp = enemy.transform;
        ai.ammoitem = AmmoBox();
        var meds = Make("Meds");
        meds.AddComponent<SpriteRenderer>();
        Box(meds, 0.5f, 0.5f, false);
        meds.AddComponent<Rigidbody2D>();
        meds.AddComponent<PickupMEDS>().reward = 30;
        ai.meditem = Engine.Prefab(meds);
        return Engine.Prefab(enemy);
    }

    public static GameObject GoatBoss(GameObject inventory)
    {
        var boss = Make("GoatBoss", null, "Boss");
        boss.AddComponent<SpriteRenderer>();
        Box(boss, 3, 3, false);
        boss.AddComponent<Rigidbody2D>();
        boss.AddComponent<Animator>();
        boss.AddComponent<AudioSource>();
        Make("Targ", boss, "Untagged", -4, 0);
        Make("GrenadeSpawn", boss, "Untagged", -1, 1);
        Make("Explosion", boss).AddComponent<SpriteRenderer>().enabled = false;
        Make("Overlay", boss).AddComponent<SpriteRenderer>().enabled = false;
        var gb = boss.AddComponent<GoatBoss>();
        gb.inv = inventory;
        gb.shoot = new Sprite { name = "shoot" };
        gb.grenade = Grenade();
        return Engine.Prefab(boss);
    }

    public static GameObject Grenade()
    {
        var grenade = Make("Grenade");
        grenade.AddComponent<SpriteRenderer>();
        grenade.AddComponent<Rigidbody2D>();
        Box(grenade, 0.3f, 0.3f, false);
        Make("Explosion", grenade).AddComponent<SpriteRenderer>().enabled = false;
        var trigger = Make("GameObject", grenade);
        trigger.AddComponent<GrenadeTrigger>();
        trigger.AddComponent<AudioSource>();
        Box(trigger, 3, 3, true);
        return Engine.Prefab(grenade);
    }
}
