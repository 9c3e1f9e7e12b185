using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EngineTests : GameTest
{
    [Fact] // J42: the dropper's clones appear one per 0.5 s from 1 s on, near its x, and fall
    public void MainMenuDropperDropsAmmoClones()
    {
        var dropper = new GameObject("Dropper");
        dropper.transform.position = new Vector3(3, 4, 0);
        dropper.AddComponent<MainMenuDropper>().ammo = Scenes.AmmoBox();
        Engine.Run(2.05f);
        Assert.True(GameObject.Find("AmmoBox(Clone)").transform.position.y < 4);
        Engine.Run(0.95f);
        var drops = Engine.SceneObjects().Where(go => go.name == "AmmoBox(Clone)").ToArray();
        Assert.InRange(drops.Length, 4, 5);
        Assert.All(drops, d => Assert.InRange(d.transform.position.x, 1f, 5f));
        Assert.All(drops, d => Assert.NotNull(d.GetComponent<PickUp>()));
    }

    [Fact] // J27: a real bullet flies by its velocity into an enemy
    public void BulletFlyingIntoEnemyHurtsItAndGoes()
    {
        Arena();
        var ai = Enemy(4);
        var bullet = Object.Instantiate(Find("MainCharacter").GetComponent<PlayerScript>().bullet, new Vector3(0, 0, 0), Quaternion.identity);
        bullet.name = "UZI";
        bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(20, 0);
        Engine.Run(0.3f);
        Assert.InRange(ai.hp, 22, 24);
        Assert.True(bullet == null);
        Assert.Equal(Color.yellow, Popups().Single().color);
    }

    [Fact] // J34: walking into a med kit heals and removes it
    public void PlayerWalkingIntoMedsIsHealed()
    {
        var ps = Arena();
        var meds = Object.Instantiate(Scenes.Speedster().GetComponent<AI>().meditem, new Vector3(2, 0, 0), Quaternion.identity);
        ps.Health = 50;
        Input.SetKey(KeyCode.D, true);
        Engine.Run(0.4f);
        Assert.InRange(ps.Health, 80, 81);
        Assert.True(meds == null);
    }

    [Fact] // J2: Stay keeps canjump while on the floor, Exit clears it on leaving
    public void FloorDetectStayAndExit()
    {
        var ps = Arena();
        ps.canjump = false;
        Engine.Step();
        Assert.True(ps.canjump);
        ps.transform.position = new Vector3(0, 3, 0);
        Engine.Step();
        Assert.False(ps.canjump);
    }

    [Fact] // J42: the Start button fades in, loads FirstScene, fades out, once
    public void StartButtonLoadsFirstSceneOnce()
    {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Engine.Step();
        var start = Find("MainMenu").GetComponent<StartLevel>();
        var black = Find("BlackScreen").GetComponent<CanvasRenderer>();
        Engine.Step();
        Assert.True(Find("MainMenu").GetComponent<Animator>().GetBool("Open"));
        start.nextlevel();
        Engine.Run(1);
        Assert.InRange(black.GetAlpha(), 0.4f, 0.6f);
        start.nextlevel();
        Engine.Run(1.4f);
        Assert.Equal("FirstScene", SceneManager.GetActiveScene().name);
        var player = Find("MainCharacter");
        Engine.Run(2.5f);
        Assert.True(black.GetAlpha() <= 0);
        Assert.Equal("FirstScene", SceneManager.GetActiveScene().name);
        Assert.True(player != null);
    }
}
