/*
 * Checks the HUD and small gameplay scripts against an arena scene: bullets and hit zones,
 * explosions, floating damage text, health, mana and enemy bars, money and ammo labels, inventory,
 * shop, pickups, visual effects and cameras. Each test builds Arena, adds the pieces it needs
 * through the GameTest and WorldTest rigs, steps or runs the engine for set times and asserts on
 * state. Expected values are worked from known starting numbers, such as the ammo caps 100, 60 and
 * 3 and hit points set to 1000, so the damage, price and healing of each action can be read from
 * the differences.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : WorldTest
{
    [Fact] // J27: AK damage on each enemy kind; a non-enemy contact leaves the bullet flying
    public void BulletHitsEveryEnemyKindAndPassesOthers()
    {
        Arena();
        var pen = BoarPen();
        var soldier = Walker<MilitaryAIScript>(30, 31);
        Engine.Step();
        // Index 2 skips the pen's two target children and lands on a boar parented to the pen.
        var boar = pen.transform.GetChild(2);
        var wall = Scenes.Make("Wall", null, "Untagged", 0, 30);
        Scenes.Box(wall, 1, 1, false);
        var zone = Scenes.Make("Zone", null, "Enemy", 0, 60);
        Scenes.Box(zone, 1, 1, true);
        // Two enemy kinds, a solid untagged wall and an Enemy-tagged trigger zone; each bullet is
        // placed on its target so one step brings contact.
        var targets = new Component[] { boar, soldier, wall.transform, zone.transform };
        foreach (var target in targets)
        {
            var bullet = Object.Instantiate(Find("MainCharacter").GetComponent<PlayerScript>().bullet, target.transform.position, Quaternion.identity);
            bullet.name = "AK";
            Engine.Step();
            // Only the bullet placed at the wall is still alive after its step; the boar, the
            // soldier and the zone each remove it.
            Assert.Equal(target == wall.transform, bullet != null);
        }
        // Ranges instead of exact values let the single AK hit on each enemy vary in size.
        Assert.InRange(boar.GetChild(0).GetComponent<BoarScript>().hp, 216, 225);
        Assert.InRange(soldier.hp, 16, 25);
    }

    [Theory] // J28: hit zones of an AI and of the goat boss
    [InlineData(false)]
    [InlineData(true)]
    public void HitZonesTakeDamageByProjectileTag(bool goat)
    {
        Arena();
        var host = goat
            ? Object.Instantiate(Find("_GM").GetComponent<Waves>().goatboss, new Vector3(0, 10, 0), Quaternion.identity)
            : Enemy(0, 10).gameObject;
        var zone = Scenes.Make("Zone", host);
        Scenes.Box(zone, 1, 1, true);
        if (goat) zone.AddComponent<CatchBulletGoat>().exp = Explosion();
        else zone.AddComponent<CatchBullet>().exp = Explosion();
        Engine.Step();
        // The hit-point reader is chosen once, so the assertions below work the same for an AI
        // host and a goat host.
        System.Func<float> hp = goat ? () => host.GetComponent<GoatBoss>().hp : () => host.GetComponent<AI>().hp;
        // 1000 hit points keep the host alive through all three hits.
        if (goat) host.GetComponent<GoatBoss>().hp = 1000;
        else host.GetComponent<AI>().hp = 1000;
        var uzi = Shot("UZI", 0, 10);
        Engine.Step();
        // Traced per tag: UZI 1000 to 990 (10), AK 990 to 965 (25), RPG 965 to 765 (200).
        Assert.Equal(990, hp());
        Assert.True(uzi == null);
        Shot("AK", 0, 10);
        Engine.Step();
        Assert.Equal(965, hp());
        Shot("RPG", 0, 10);
        Engine.Step();
        Assert.Equal(765, hp());
        // Single also proves the UZI and AK hits left no explosion behind.
        var exp = All<AudioSource>().Single(a => a.name == "Explosion(Clone)");
        Assert.True(exp.isPlaying);
        // Timeline of the explosion: sprite hidden by 0.22 s, sound fading at 0.52 s, object gone
        // by 1.52 s.
        Engine.Run(0.22f);
        Assert.False(exp.GetComponent<SpriteRenderer>().enabled);
        Engine.Run(0.3f);
        Assert.InRange(exp.volume, 0.1f, 0.9f);
        Engine.Run(1);
        Assert.True(exp == null);
    }

    [Fact] // J29
    public void RocketHitsAndLeavesOneSoundingExplosion()
    {
        Arena();
        var ai = Enemy(0, 10);
        ai.hp = 1000;
        var rocket = Shot("Untagged", 0, 10, "Rocket");
        rocket.AddComponent<RocketScript>().exp = Explosion();
        // The rocket itself is Untagged; the RPG tag is on its parent launcher.
        rocket.transform.SetParent(Scenes.Make("Launcher", null, "RPG").transform);
        Engine.Step();
        Assert.InRange(ai.hp, 801, 850);
        Engine.Run(0.1f);
        var explosions = All<AudioSource>().Where(a => a.name == "Explosion(Clone)").ToArray();
        // Other explosion clones may exist, but exactly one is playing.
        Assert.Single(explosions, e => e.isPlaying);
        float hp = ai.hp;
        Engine.Run(0.15f);
        // Keeping the explosion alive for another 0.15 s takes no further hit points.
        Assert.Equal(hp, ai.hp);
        Assert.All(explosions, e => Assert.False(e.GetComponent<SpriteRenderer>().enabled));
        Engine.Run(1.2f);
        Assert.All(explosions, e => Assert.True(e == null));
    }

    [Fact] // J30
    public void FloatingTextAppearsAndGoes()
    {
        Arena();
        var target = Scenes.Make("Target", null, "Untagged", 2, 1);
        Find("_GM").GetComponent<TextFloatController>().CreateFloatingText("17", target.transform, Color.red);
        var popup = All<TextFloat>().Single();
        Assert.Same(Find("DamagePopUp").transform, popup.transform.parent);
        Assert.Equal("17", popup.damageText.text);
        Assert.Equal(Color.red, popup.damageText.color);
        var screen = Camera.main.WorldToScreenPoint(target.transform.position);
        // The popup must land within 55 screen units of the target's projected point.
        Assert.InRange(popup.transform.position.x, screen.x - 55, screen.x + 55);
        Assert.InRange(popup.transform.position.y, screen.y - 55, screen.y + 55);
        // The popup lives between 0.9 and 1.1 seconds.
        Engine.Run(0.9f);
        Assert.True(popup != null);
        Engine.Run(0.2f);
        Assert.True(popup == null);
    }

    [Fact] // J31: HP and mana bars, with regeneration and empty bars below zero
    public void HealthAndManaBars()
    {
        var ps = Arena();
        var hp = Find("HP").transform;
        var mana = Find("Mana").transform;
        ps.Health = 50;
        ps.mana = 30;
        Engine.Step();
        // A value of 50 gives a scale of 0.5 and 30 gives 0.3, so both bars read the value against
        // 100.
        Assert.Equal(0.5f, hp.localScale.x, 2);
        Assert.Equal(0.3f, mana.localScale.x, 2);
        Engine.Run(1);
        // One second of regeneration adds 2 to each: 50 to 52 and 30 to 32.
        Assert.Equal(52, ps.Health);
        Assert.Equal(32, ps.mana);
        ps.Health = 99.5f;
        ps.mana = 99.5f;
        Engine.Run(1);
        // 99.5 stays at 99.5 after a second, so the regeneration step is not applied at this
        // value.
        Assert.Equal(99.5f, ps.Health);
        Assert.Equal(99.5f, ps.mana);
        ps.Health = -5;
        ps.mana = -5;
        Engine.Step();
        // Negative values give an empty bar rather than a negative scale.
        Assert.Equal(0, hp.localScale.x);
        Assert.Equal(0, mana.localScale.x);
    }

    [Theory] // J31: the enemy bar of an AI, and of the boss by its name
    [InlineData("Speedster", 15, 30, 0.5f)]
    [InlineData("GoatBoss", 250, 0, 0.25f)]
    [InlineData("Speedster", -3, 30, 0)]
    public void EnemyHealthBar(string name, float value, float max, float scale)
    {
        var ps = Arena();
        // Cases: a Speedster at 15 of 30 gives 0.5; the GoatBoss at 250, with no max set, gives
        // 0.25; a Speedster at -3 gives 0.
        var host = name == "GoatBoss" ? Object.Instantiate(Find("_GM").GetComponent<Waves>().goatboss) : Enemy(0, 10).gameObject;
        host.name = name;
        var bar = Scenes.Ui<Image>("Bar", Scenes.Ui<Canvas>("HPCanvas", host).gameObject);
        bar.gameObject.AddComponent<ShowEnemyHP>();
        Engine.Step();
        // Values are set after the first frame and read back one frame later.
        if (host.GetComponent<AI>() is AI ai) (ai.hp, ai.maxhp) = (value, max);
        else host.GetComponent<GoatBoss>().hp = value;
        Engine.Step();
        Assert.Equal(scale, bar.transform.localScale.x, 2);
    }

    [Fact] // J31: money and the held weapon's ammo
    public void MoneyAndAmmoLabels()
    {
        var ps = Arena();
        ps.inventory.GetComponent<Inventory>().money = 120;
        Engine.Step();
        Assert.Equal("$120", Find("Money").GetComponent<Text>().text);
        var ammo = Find("Ammo").GetComponent<Text>();
        Assert.False(ammo.enabled);
        Scroll(0.1f);
        Engine.Step();
        Assert.True(ammo.enabled);
        // The label follows the held child's name: UZI shows 50 | 100, AK shows 30 | 60, and an
        // unknown name such as Stick hides it.
        Assert.Equal("50 | 100", ammo.text);
        ps.transform.Find("UZI").name = "AK";
        Engine.Step();
        Assert.Equal("30 | 60", ammo.text);
        ps.transform.Find("AK").name = "Stick";
        Engine.Step();
        Assert.False(ammo.enabled);
    }

    [Fact] // J32
    public void InventoryPanelShowsItemsAndUsesMeds()
    {
        var ps = Arena();
        var inv = ps.inventory.GetComponent<Inventory>();
        // Index 3 holds two meds and index 4 one item; each non-empty item goes to the next free
        // slot, and an amount of 1 shows no number.
        inv.items[3] = 2;
        inv.items[4] = 1;
        Engine.Step();
        Assert.Equal("Slot1", inv.images[3].transform.parent.name);
        Assert.True(inv.images[3].enabled);
        Assert.Equal("2", inv.images[3].transform.Find("Amount").GetComponent<Text>().text);
        Assert.Equal("Slot2", inv.images[4].transform.parent.name);
        Assert.Equal("", inv.images[4].transform.Find("Amount").GetComponent<Text>().text);
        ps.Health = 70;
        inv.UseMed();
        // Each med heals 50, capped at 100: 70 goes to 100 and 30 to 80.
        Assert.Equal(100, ps.Health);
        Engine.Step();
        Assert.Equal("", inv.images[3].transform.Find("Amount").GetComponent<Text>().text);
        ps.Health = 30;
        inv.UseMed();
        Assert.Equal(80, ps.Health);
        Engine.Run(0.1f);
        Assert.False(inv.images[3].enabled);
        // Once the last med is used, its image is hidden, returned under Items and left with no
        // children.
        Assert.Equal("Items", inv.images[3].transform.parent.name);
        Assert.Equal(0, inv.images[3].transform.childCount);
        inv.UseMed();
        // Using a med with none left keeps the count at 0.
        Assert.Equal(0, inv.items[3]);
    }

    /// <summary>
    /// Builds a shop on the player's Shop object with six prices and two item images, with Slot1 at
    /// x 0 and Slot2 at x 100.
    /// </summary>
    MerchantScript Shop(float money)
    {
        var ps = Arena();
        var shop = ps.Shop.gameObject.AddComponent<MerchantScript>();
        shop.gameObject.AddComponent<AudioSource>();
        shop.inventory = ps.inventory.gameObject;
        shop.plr = ps.gameObject;
        shop.prices = new float[] { 10, 20, 30, 40, 50, 60 };
        shop.items = new Image[2];
        for (int i = 0; i < 2; i++)
        {
            Scenes.Make("Slot" + (i + 1), shop.gameObject, "Untagged", 100 * i, 50);
            shop.items[i] = Scenes.Ui<Image>("Item" + i, shop.gameObject, false);
        }
        ps.inventory.GetComponent<Inventory>().money = money;
        Engine.Step();
        return shop;
    }

    [Fact] // J33
    public void ShopShowsPricesAndSells()
    {
        var shop = Shop(100);
        var inv = shop.inventory.GetComponent<Inventory>();
        var cost = shop.items[1].transform.Find("Cost").GetComponent<Text>();
        Assert.Equal("$20", cost.text);
        Assert.Equal(Color.yellow, cost.color);
        Assert.True(shop.items[1].enabled);
        Assert.Equal(100, shop.items[1].transform.position.x);
        shop.Buy(3);
        Assert.Equal(1, inv.items[3]);
        // Buy(3) takes 50, 100 to 50; the AK and RPG ammo buys then take the remaining 50, raising
        // the caps from 60 to 90 and from 3 to 4.
        Assert.Equal(50, inv.money);
        Assert.True(shop.GetComponent<AudioSource>().isPlaying);
        shop.AMMO("AK");
        Assert.Equal(90, shop.plr.GetComponent<PlayerScript>().maxammo[1]);
        shop.AMMO("RPG");
        Assert.Equal(4, shop.plr.GetComponent<PlayerScript>().maxammo[2]);
        Assert.Equal(0, inv.money);
    }

    [Fact] // J33: too little money changes nothing
    public void ShopRefusesWithoutMoney()
    {
        // 49 is one short of the 50 that Buy(3) takes, so the med is refused; the UZI buys take 40
        // in total, raising the cap from 100 to 300, and the fifth is refused at 9.
        var shop = Shop(49);
        shop.Buy(3);
        shop.AMMO("UZI");
        shop.AMMO("UZI");
        shop.AMMO("UZI");
        shop.AMMO("UZI");
        shop.AMMO("UZI");
        Assert.Equal(0, shop.inventory.GetComponent<Inventory>().items[3]);
        Assert.Equal(300, shop.plr.GetComponent<PlayerScript>().maxammo[0]);
        Assert.Equal(9, shop.inventory.GetComponent<Inventory>().money);
    }

    [Fact] // J34: an ammo box lands, the player walks into it and it fills one slot; a med kit heals at most to maxHP
    public void PickupsFillAmmoAndCapHealing()
    {
        var ps = Arena();
        var box = Object.Instantiate(Scenes.AmmoBox(), new Vector3(2, 0, 0), Quaternion.identity);
        Engine.Run(1);
        // Within a second the box falls and rests at y -0.75.
        Assert.Equal(-0.75f, box.transform.position.y, 3);
        Input.SetKey(KeyCode.D, true);
        Engine.Run(0.5f);
        var gained = ps.maxammo.Zip(new float[] { 100, 60, 3 }, (now, before) => now - before).ToArray();
        // Gains against the starting caps 100, 60 and 3 show exactly one slot filled: 70 UZI, 60
        // AK or 3 RPG.
        Assert.Contains(string.Join(",", gained), new[] { "70,0,0", "0,60,0", "0,0,3" });
        Assert.True(box == null);
        ps.Health = 90;
        Object.Instantiate(Scenes.Speedster().GetComponent<AI>().meditem, ps.transform.position, Quaternion.identity);
        Engine.Step();
        // A med at 90 health tops out at 100.
        Assert.Equal(100, ps.Health);
    }

    [Fact] // J35: Hide, HideOnDemand, CloudScript, NextZoneMessage
    public void SmallEffects()
    {
        var ps = Arena();
        var parent = Scenes.Make("Lamp").AddComponent<SpriteRenderer>();
        var child = Scenes.Make("Glow", parent.gameObject).AddComponent<SpriteRenderer>();
        child.gameObject.AddComponent<Hide>();
        var raycaster = Scenes.Ui<GraphicRaycaster>("Menu");
        raycaster.gameObject.AddComponent<HideOnDemand>().inv = ps.inventory;
        var cloud = Scenes.Make("Cloud").AddComponent<SpriteRenderer>();
        cloud.gameObject.AddComponent<CloudScript>();
        var zone = Scenes.Make("Zone", null, "Untagged", 5).AddComponent<NextZoneMessage>();
        zone.message = "North";
        zone.text = Scenes.Ui<Text>("ZoneText", null, false);
        Scenes.Box(zone.gameObject, 1, 1, true);
        // Ten frames let the cloud reach width 1.02 and the inventory-bound raycaster settle to
        // off.
        Frames(10);
        Assert.True(child.enabled);
        Assert.False(raycaster.enabled);
        Assert.Equal(1.02f, cloud.size.x, 3);
        parent.enabled = false;
        ps.inventory.enabled = true;
        ps.transform.position = new Vector3(5, 0, 0);
        Engine.Step();
        Assert.False(child.enabled);
        Assert.True(raycaster.enabled);
        // With the player moved to x 5, inside the zone's trigger, the zone text shows its
        // message.
        Assert.True(zone.text.enabled);
        Assert.Equal("North", zone.text.text);
        ps.transform.position = new Vector3(0, 0, 0);
        parent.enabled = true;
        Engine.Step();
        Assert.False(zone.text.enabled);
        // Re-enabling the parent does not bring the glow back within this frame.
        Assert.False(child.enabled);
    }

    [Fact] // J35: Flickering and TextFollowPlr
    public void FlickerAndFollowingText()
    {
        var ps = Arena();
        var light = Scenes.Make("Light").AddComponent<SpriteRenderer>();
        light.gameObject.AddComponent<Flickering>();
        var label = Scenes.Ui<Text>("Label");
        label.gameObject.AddComponent<TextFollowPlr>();
        var enter = Scenes.Ui<Text>("Enter");
        enter.gameObject.AddComponent<TextFollowPlr>();
        Engine.Step();
        Assert.False(enter.enabled);
        ps.transform.position = new Vector3(3, 0, 0);
        bool[] states = new bool[5];
        for (int i = 0; i < 5; i++)
        {
            Engine.Run(i == 0 ? 1 : 0.2f);
            states[i] = light.enabled;
        }
        // Samples at 1, 1.2, 1.4, 1.6 and 1.8 s give off, on, off, on, on; after 8 more seconds
        // the light is on.
        Assert.Equal(new[] { false, true, false, true, true }, states);
        Assert.Equal(3, label.transform.position.x);
        // The label sits at the player's x and 1 unit above the player.
        Assert.Equal(1, label.transform.position.y, 3);
        Engine.Run(8);
        Assert.True(light.enabled);
    }

    [Fact] // J36: CameraFollor; SchoolCamera within its range; Parallaxing
    public void CamerasFollow()
    {
        var ps = Arena();
        var cam = Camera.main.gameObject.AddComponent<CameraFollor>();
        cam.campos = Scenes.Make("CamPos");
        cam.ui = Scenes.Make("UI");
        var leaves = Scenes.Ui<Canvas>("Leaves", cam.ui);
        var school = Scenes.Make("SchoolCam").AddComponent<SchoolCamera>();
        (school.minX, school.maxX, school.YZ, school.character) = (new Vector3(-2, 0, 0), new Vector3(2, 0, 0), new Vector3(0, 4, -10), ps.transform);
        var layer = Scenes.Make("Hills").transform;
        layer.position = new Vector3(0, 0, -2);
        var parallax = Scenes.Make("Parallax").AddComponent<Parallaxing>();
        parallax.backgrounds = new[] { layer };
        parallax.smoothing = 50;
        ps.transform.position = new Vector3(5, 0, 0);
        cam.transform.position = new Vector3(1, 0.5f, -10);
        Engine.Step();
        // After one step with the player moved to x 5, the layer at z -2 is at x -8.
        Assert.Equal(-8, layer.position.x, 2);
        Engine.Run(0.2f);
        Assert.Equal(5, cam.transform.position.x);
        // The camera's x snaps to the player while its y only eases, here from 0.5 to 0.28 and
        // later to 0.44.
        Assert.Equal(0.28f, cam.transform.position.y, 2);
        Assert.False(leaves.enabled);
        // Comparing the vectors' text compares rounded values, so tiny float differences do not
        // fail it.
        Assert.Equal(new Vector3(2, 4, -10).ToString(), school.transform.position.ToString());
        ps.transform.position = new Vector3(-5, 0, 0);
        Engine.Run(0.2f);
        Assert.Equal(0.44f, cam.transform.position.y, 2);
        Assert.True(leaves.enabled);
        Assert.Equal(-2, school.transform.position.x);
        ps.transform.position = new Vector3(1, 0, 0);
        Engine.Step();
        // Inside the range the school camera follows the player's x exactly; at -2 it sits on the
        // clamp edge.
        Assert.Equal(1, school.transform.position.x);
        ps.transform.position = new Vector3(-2, 0, 0);
        Engine.Step();
        Assert.Equal(-2, school.transform.position.x);
    }
}
