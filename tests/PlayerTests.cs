/*
 * Exercises the player controller by driving simulated keys, mouse buttons and the scroll wheel,
 * advancing a stepped engine clock with Engine.Step or Engine.Run, and then reading positions,
 * Animator parameters, ammo, mana and enemy hp. Each test builds a fresh arena through Arena or
 * HoldingJarnror, so no state carries between tests. Tests that need a gun call Scroll(0.1f) once,
 * which selects the UZI in the first weapon slot. The timed asserts are tied to the clock, so a
 * Run length and the range checked after it must change together with movement speeds, cooldowns
 * and reload times.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
    /// <summary>
    /// Walking speed is 5 units per second. One second of D gives x = 5. Half a second of A then
    /// gives 5 - 2.5 = 2.5 and turns the player to face 180 degrees. Holding A and D together for
    /// another half second leaves x at 2.5, so opposite keys cancel out. Walk clears one step after
    /// both keys are released.
    /// </summary>
    [Fact] // J1
    public void WalkRightLeftAndBoth()
    {
        var ps = Arena();
        var anim = ps.GetComponent<Animator>();
        // The key stays held until it is set false, unlike Tap, so Run keeps walking for the whole
        // interval.
        Input.SetKey(KeyCode.D, true);
        Engine.Run(1);
        Assert.Equal(5, ps.transform.position.x, 2);
        Assert.True(anim.GetBool("Walk"));
        Input.SetKey(KeyCode.D, false);
        Input.SetKey(KeyCode.A, true);
        Engine.Run(0.5f);
        Assert.Equal(2.5, ps.transform.position.x, 2);
        Assert.InRange(ps.transform.eulerAngles.y, 179, 181);
        Input.SetKey(KeyCode.D, true);
        Engine.Run(0.5f);
        Assert.Equal(2.5, ps.transform.position.x, 2);
        Input.SetKey(KeyCode.D, false);
        Input.SetKey(KeyCode.A, false);
        Engine.Step();
        Assert.False(anim.GetBool("Walk"));
    }

    /// <summary>
    /// A tap gives an upward speed between 4.5 and 5. Three frames later canjump is false. A second
    /// tap then leaves the speed at 3 to 4, which shows it is only decaying under gravity and no
    /// new impulse was added.
    /// </summary>
    [Fact] // J2, with a second jump in the air refused
    public void JumpOnlyFromTheFloor()
    {
        var ps = Arena();
        var rb = ps.GetComponent<Rigidbody2D>();
        Assert.True(ps.canjump);
        Tap(KeyCode.W);
        Assert.InRange(rb.velocity.y, 4.5f, 5);
        Assert.True(ps.GetComponent<Animator>().GetBool("Jump"));
        Frames(3);
        Assert.False(ps.canjump);
        Tap(KeyCode.W);
        Assert.InRange(rb.velocity.y, 3, 4);
    }

    [Fact] // J2 through the arena: the jump comes down on the Floor, and W jumps again
    public void JumpLandsAndJumpsAgain()
    {
        var ps = Arena();
        Tap(KeyCode.W);
        float top = 0;
        // Across 58 steps the highest point is tracked. The player must peak between 1 and 1.3 and
        // be back at y = 0 with Jump cleared, and only then does a new tap lift it again.
        for (int i = 0; i < 58; i++)
        {
            Engine.Step();
            top = System.Math.Max(top, ps.transform.position.y);
        }
        Assert.InRange(top, 1, 1.3f);
        Assert.Equal(0, ps.transform.position.y, 2);
        Assert.False(ps.GetComponent<Animator>().GetBool("Jump"));
        Tap(KeyCode.W);
        Assert.True(ps.transform.position.y > 0.05f);
    }

    /// <summary>
    /// While the menu is open, holding the mouse for 0.5 s leaves the UZI magazine at 50. After
    /// Escape closes the menu, the button still held starts spending ammo again within 0.2 s
    /// without being pressed anew.
    /// </summary>
    [Fact] // J3: the menu opens, blocks fire, and closes every child
    public void EscapeMenuOpensBlocksAndCloses()
    {
        var ps = Arena();
        Scroll(0.1f);
        Tap(KeyCode.Escape);
        Assert.True(ps.escape.transform.Find("Button").GetComponent<Animator>().GetBool("Open"));
        Assert.True(ps.escape.transform.Find("Image").GetComponent<Image>().enabled);
        Input.SetMouseButton(0, true);
        Engine.Run(0.5f);
        Assert.Equal(50, ps.ammo[0]);
        Tap(KeyCode.Escape);
        Assert.False(ps.escape.transform.Find("Button").GetComponent<Animator>().GetBool("Open"));
        Assert.False(ps.escape.transform.Find("Image").GetComponent<Image>().enabled);
        Engine.Run(0.2f);
        Assert.True(ps.ammo[0] < 50);
    }

    /// <summary>
    /// Each B press flips the inventory canvas. Either an enabled Shop canvas or IsOpen on the
    /// dialog box Animator makes B do nothing.
    /// </summary>
    [Fact] // J4: B toggles, but not while the shop or the dialogue box is up
    public void InventoryToggle()
    {
        var ps = Arena();
        Tap(KeyCode.B);
        Assert.True(ps.inventory.enabled);
        Tap(KeyCode.B);
        Assert.False(ps.inventory.enabled);
        ps.Shop.enabled = true;
        Tap(KeyCode.B);
        Assert.False(ps.inventory.enabled);
        ps.Shop.enabled = false;
        ps.dialogbox.SetBool("IsOpen", true);
        Tap(KeyCode.B);
        Assert.False(ps.inventory.enabled);
    }

    [Fact] // J5
    public void WeaponScrollSelectsAndEmptiesHands()
    {
        var ps = Arena();
        // Tagging the pipe child as Weapon and then stepping gives it the second slot. The UZI
        // keeps slot 0.
        ps.transform.Find("Järnrör").tag = "Weapon";
        Engine.Step();
        var slots = ps.weaponscroll.transform;
        var icon = slots.GetChild(0).GetChild(0).GetComponent<Image>();
        Assert.Equal("UZI", icon.name);
        Assert.Same(Resources.Load<Sprite>("UZI"), icon.sprite);
        Assert.Equal(0.8f, icon.color.a, 3);
        Assert.Equal("Järnrör", slots.GetChild(1).GetChild(0).name);

        // The scroll order runs from empty hands to the UZI to Järnrör, and scrolling down walks
        // back. The selected slot grows to scale 0.7 with alpha 0.5. Leaving a slot sets it back
        // to 0.5. WeaponHolding is 1 while holding a weapon and 0 with empty hands.
        Scroll(0.1f);
        Assert.Equal("UZI", ps.lastwpn.name);
        Assert.True(ps.holdingwpn);
        Assert.Equal(1, ps.GetComponent<Animator>().GetInteger("WeaponHolding"));
        Assert.True(ps.transform.Find("UZI").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(0.7f, slots.GetChild(0).localScale.x, 3);
        Assert.Equal(0.5f, slots.GetChild(0).GetComponent<Image>().color.a, 3);

        Scroll(0.1f);
        Assert.Equal("Järnrör", ps.lastwpn.name);
        Assert.False(ps.transform.Find("UZI").GetComponent<SpriteRenderer>().enabled);
        Assert.True(ps.transform.Find("Järnrör").GetComponentInChildren<SpriteRenderer>().enabled);
        Assert.Equal(0.5f, slots.GetChild(0).localScale.x, 3);

        Scroll(-0.1f);
        Assert.Equal("UZI", ps.lastwpn.name);
        Scroll(-0.1f);
        Assert.Null(ps.lastwpn);
        Assert.False(ps.holdingwpn);
        Assert.Equal(0, ps.GetComponent<Animator>().GetInteger("WeaponHolding"));
    }

    /// <summary>
    /// The shop blocks the first scroll, so lastwpn stays null. After the UZI is selected, a
    /// partial magazine of 10 lets R start a reload, and the scroll down during it is ignored.
    /// </summary>
    [Fact] // J5: no scrolling during a reload or while the shop is up
    public void NoScrollWhileReloadingOrShopping()
    {
        var ps = Arena();
        ps.Shop.enabled = true;
        Scroll(0.1f);
        Assert.Null(ps.lastwpn);
        ps.Shop.enabled = false;
        Scroll(0.1f);
        ps.ammo[0] = 10;
        Tap(KeyCode.R);
        Scroll(-0.1f);
        Assert.Equal("UZI", ps.lastwpn.name);
    }

    [Fact] // J6
    public void FireShootsBulletsTowardTheMouse()
    {
        var ps = Arena();
        Scroll(0.1f);
        var barrel = ps.transform.Find("UZI").Find("Barrel");
        // The mouse is placed at an offset of (3, 4) from the barrel, a 3-4-5 triangle. The bullet
        // velocity of (12, 16) is that direction (0.6, 0.8) times a speed of 20.
        Input.mousePosition = Camera.main.WorldToScreenPoint(barrel.position + new Vector3(3, 4, 0));
        Input.SetMouseButton(0, true);
        Engine.Step();
        var bullet = All<BulletScript>().Single();
        Assert.Equal("UZI", bullet.name);
        Assert.Equal(12, bullet.GetComponent<Rigidbody2D>().velocity.x, 2);
        Assert.Equal(16, bullet.GetComponent<Rigidbody2D>().velocity.y, 2);
        Assert.Equal(49, ps.ammo[0]);
        Assert.True(ps.transform.Find("UZI").Find("Fire").GetComponent<SpriteRenderer>().enabled);
        Assert.True(barrel.GetComponent<AudioSource>().isPlaying);
        // One second of held fire leaves 40 to 42 rounds from 50. The muzzle sprite is off 0.3 s
        // after release, and every bullet is gone after 2 s more.
        Engine.Run(1);
        Assert.InRange(ps.ammo[0], 40, 42);
        Input.SetMouseButton(0, false);
        Engine.Run(0.3f);
        Assert.False(ps.transform.Find("UZI").Find("Fire").GetComponent<SpriteRenderer>().enabled);
        Engine.Run(2);
        Assert.Empty(All<BulletScript>());
    }

    /// <summary>
    /// An empty magazine fires nothing. Enabling the inventory canvas blocks fire even with 5
    /// rounds loaded, and those 5 rounds stay in the magazine.
    /// </summary>
    [Fact] // J6: no shot with an empty magazine, nor while a `uis` canvas shows
    public void NoFireWithoutAmmoOrWithUiShown()
    {
        var ps = Arena();
        Scroll(0.1f);
        ps.ammo[0] = 0;
        Input.SetMouseButton(0, true);
        Engine.Run(0.3f);
        Assert.Empty(All<BulletScript>());
        ps.ammo[0] = 5;
        ps.inventory.enabled = true;
        Engine.Run(0.3f);
        Assert.Empty(All<BulletScript>());
        Assert.Equal(5, ps.ammo[0]);
    }

    /// <summary>
    /// The magazine holds 20 when R is pressed. With a reserve of 100, 30 rounds move over, giving
    /// 50 and 70 left. With a reserve of 10, all 10 move, giving 30 and 0. Nothing changes before 2
    /// s, as the check at 1.8 s shows.
    /// </summary>
    [Theory] // J7: both refill branches
    [InlineData(100, 50, 70)]
    [InlineData(10, 30, 0)]
    public void ReloadRefillsTheUziAfterTwoSeconds(float reserve, float magazine, float left)
    {
        var ps = Arena();
        Scroll(0.1f);
        ps.ammo[0] = 20;
        ps.maxammo[0] = reserve;
        Tap(KeyCode.R);
        Assert.True(ps.GetComponent<AudioSource>().isPlaying);
        Engine.Run(1.8f);
        Assert.Equal(20, ps.ammo[0]);
        Engine.Run(0.2f);
        Assert.Equal(magazine, ps.ammo[0]);
        Assert.Equal(left, ps.maxammo[0]);
    }

    [Fact] // J8: the swing hits through the Damage hitbox; SwingOff refills mana to at most 100
    public void SwingDamagesAndRefillsMana()
    {
        var ps = HoldingJarnror();
        Click();
        Assert.True(ps.GetComponent<Animator>().GetBool("Swing"));
        var ai = Enemy(1);
        Engine.Step();
        // A single step with an enemy one unit away takes it to between 6 and 10 hp and shows one
        // yellow popup.
        Assert.InRange(ai.hp, 6, 10);
        Assert.Equal(Color.yellow, Popups().Single().color);
        ps.mana = 90;
        ps.SwingOff();
        Assert.Equal(95, ps.mana);
        Assert.False(ps.GetComponent<Animator>().GetBool("Swing"));
        // 97 + 5 would pass 100, and the mana stays at 97 rather than being raised to 100, so the
        // refill is skipped rather than clamped.
        ps.mana = 97;
        ps.SwingOff();
        Assert.Equal(97, ps.mana);
    }

    [Fact] // J8: the throw needs 50 mana, ThrowOff spends it; key 3 sets Ult
    public void ThrowAndUlt()
    {
        var ps = HoldingJarnror();
        var anim = ps.GetComponent<Animator>();
        // 40 mana refuses the throw and 60 allows it. ThrowOff then leaves 10 to 11, so about 50
        // is spent at the end of the throw, not when it starts.
        ps.mana = 40;
        Tap(KeyCode.Alpha1);
        Assert.False(anim.GetBool("Throw"));
        ps.mana = 60;
        Tap(KeyCode.Alpha1);
        Assert.True(anim.GetBool("Throw"));
        var ai = Enemy(1);
        Engine.Step();
        Assert.InRange(ai.hp, -19, 15);
        ps.ThrowOff();
        Assert.InRange(ps.mana, 10, 11);
        Assert.False(anim.GetBool("Throw"));
        Tap(KeyCode.Alpha3);
        Assert.True(anim.GetBool("Ult"));
    }

    [Fact] // J8: key 2 pushes enemies away and hurts them, bosses unpushed, then a 40 s cooldown
    public void ExplodeKnocksBackWithCooldown()
    {
        var ps = HoldingJarnror();
        // The Waves component is removed from _GM before the three enemies are placed.
        Object.Destroy(Find("_GM").GetComponent<Waves>());
        var right = Enemy(3);
        var left = Enemy(-3);
        var boss = Enemy(2);
        Engine.Step();
        // The Boss tag is set after a step, on an enemy already placed at x = 2.
        boss.tag = "Boss";
        Tap(KeyCode.Alpha2);
        Engine.Run(0.2f);
        Assert.True(right.GetComponent<Rigidbody2D>().velocity.x > 0);
        // The enemy on the left is pushed to a velocity of about -5.1 on x, the one on the right
        // to a positive velocity, and the boss stays at 0 yet loses as much hp as the others.
        Assert.Equal(-5.1f, left.GetComponent<Rigidbody2D>().velocity.x, 1);
        Assert.Equal(0, boss.GetComponent<Rigidbody2D>().velocity.x);
        Assert.InRange(right.hp, 24, 28);
        Assert.InRange(boss.hp, 24, 28);
        // The right enemy is put back at x = 3 and stopped so a second blast would reach it again.
        // At 30 s the key is refused and its hp is unchanged; at 40 s the key works again.
        float hp = right.hp;
        right.GetComponent<Rigidbody2D>().velocity = new Vector2();
        right.transform.position = new Vector3(3, 0, 0);
        Engine.Run(30);
        Tap(KeyCode.Alpha2);
        Assert.Equal(hp, right.hp);
        Engine.Run(10);
        Tap(KeyCode.Alpha2);
        Assert.True(right.hp < hp);
    }

    [Fact] // J9
    public void DeathFadesAndRespawns()
    {
        var ps = Arena();
        // A camera named House is created under the player's camera holder. It must be turned off
        // on respawn and the main camera turned back on.
        var house = Scenes.Make("House", ps.cameras).AddComponent<Camera>();
        ps.transform.position = new Vector3(7, 0, 0);
        ps.Health = 0;
        Engine.Step();
        Assert.True(ps.youdied.GetComponent<Animator>().GetBool("Fade"));
        // At 2.5 s the screen is in Fade and the player is still at x = 7. By 3.5 s it is back at
        // x = 0 with full health. At 4 s the screen shows Fade1, and walking works again.
        Engine.Run(2.5f);
        Assert.Equal("Fade", ps.blackscreen.state);
        Assert.Equal(7, ps.transform.position.x);
        Engine.Run(1);
        Assert.Equal(0, ps.transform.position.x);
        Assert.Equal(ps.maxHP, ps.Health);
        Assert.False(house.enabled);
        Assert.True(Camera.main.enabled);
        Engine.Run(0.5f);
        Assert.Equal("Fade1", ps.blackscreen.state);
        Input.SetKey(KeyCode.D, true);
        Engine.Run(0.2f);
        Assert.True(ps.transform.position.x > 0.5f);
    }

    [Fact] // J10: 20 per kick, then 0.5 s without kick damage
    public void KickHurtsEnemyInTrigger()
    {
        var ps = Arena();
        // Kick is set directly on the Animator. The enemy at 1.2 drops to 10 hp in one step, holds
        // there at 0.4 s, and is at -10 by 0.6 s, so each kick does 20 with a gap of about 0.5 s
        // between hits.
        ps.GetComponent<Animator>().SetBool("Kick", true);
        var ai = Enemy(1.2f);
        Engine.Step();
        Assert.Equal(10, ai.hp);
        Engine.Run(0.4f);
        Assert.Equal(10, ai.hp);
        Engine.Run(0.2f);
        Assert.Equal(-10, ai.hp);
        ps.KickOff();
        // An enemy with its AI removed takes kick damage through a HitBox child carrying
        // CatchBulletStudent, which goes from 50 to 30.
        var pupil = Enemy(0.3f);
        Object.Destroy(pupil.GetComponent<AI>());
        Scenes.Make("HitBox", pupil.gameObject).AddComponent<CatchBulletStudent>().HP = 50;
        Engine.Step();
        ps.GetComponent<Animator>().SetBool("Kick", true);
        Engine.Run(0.6f);
        Assert.Equal(30, pupil.transform.Find("HitBox").GetComponent<CatchBulletStudent>().HP);
    }
}
