/*
 * Plays the game end to end through its static entry points. Start resets shared state and loads
 * the scene, Do issues command strings, and results are read back through Game_Play.gp and
 * OpenPage_.op. The game keeps its state in static singletons, stored prefs and the global time
 * scale, so parallel runs are switched off for the whole assembly so that no two tests touch that
 * state at once. PlayAlone, Die and Spawn set up a run with spawning held, force a death, or drop
 * a prefab onto the car.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the program does and plays it with the program's commands.</summary>
public class GameTests
{
    /// <summary>
    /// Read through a property on every use rather than cached, because each scene load replaces
    /// the instance; the replay test checks this with NotSame.
    /// </summary>
    static Game_Play gp { get { return Game_Play.gp; } }
    static GameObject page { get { return OpenPage_.op.page; } }

    static void Start(string car = "")
    {
        // Prefs go to a fixed path under the temp directory and are wiped, so coins stored by one
        // test never reach the next.
        PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "carrunner-tests-prefs");
        PlayerPrefs.DeleteAll();
        // The car choice is stored before Scene.Load because the scene reads it on load. An
        // unknown name falls back to Car_01 and is written back, as the first test asserts.
        PlayerPrefs.SetString("caruse", car);
        // These are process-wide statics that outlive a scene, so a test that ended mid-run or
        // paused would otherwise leak that state into the next one.
        Game_Play.isPlay = false;
        Time.timeScale = 1;
        Scene.Load();
    }

    static void Do(params string[] commands)
    {
        foreach (string command in commands) { Program.Command(command); }
    }

    /// <summary>Play, with the spawners held so that nothing random reaches the car.</summary>
    static void PlayAlone()
    {
        Do("Play");
        // Cleared after the Play command, not before, so the run keeps going while spawning is
        // held. The run-loop test shows fuel still draining in this state.
        Game_Play.isPlay = false;
    }

    static void Die(int coins = 0)
    {
        // COIN is set before the death so the death pages and the stored total see that many
        // coins.
        Game_Play.COIN = coins;
        // HP is left just above zero; the death comes during the wait that follows, and callers
        // then read the pages it opens.
        gp.HP = 0.01f;
        Do("wait 2.2");
    }

    static GameObject Spawn(GameObject prefab)
    {
        // Placed at the car's position so the prefab overlaps the car at once. The single Step
        // then lets the pickup or hit resolve before the caller asserts.
        GameObject obj = (GameObject)Object.Instantiate(prefab, gp.MC.transform.position, Quaternion.identity);
        Engine.Step();
        // Returned so callers can adjust it, such as setting dirOut, or check later that it left
        // the scene.
        return obj;
    }

    /// <summary>
    /// Takes a snapshot array of every scene object carrying OBS_, so the result stays fixed while
    /// later frames add or remove items.
    /// </summary>
    static OBS_[] OnRoad() { return Engine.scene.Select(g => g.GetComponent<OBS_>()).Where(o => o != null).ToArray(); }

    static void Same(Color want, Color got)
    {
        // Sums the absolute RGB differences and ignores alpha. Example: want (1,0,0) and got
        // (0.99,0.01,0) sum to 0.02, which passes, because tweened colours only approach their
        // target.
        Assert.True(System.Math.Abs(want.r - got.r) + System.Math.Abs(want.g - got.g) + System.Math.Abs(want.b - got.b) < 0.03, got + " is not " + want);
    }

    [Fact]
    public void SceneStart_BuildsStoredCarElseFirstAndStoresIt()
    {
        Start("Car_02");
        Assert.Equal("Car_02", gp.UI.CarPost.GetChild(0).name);

        Start("NoSuchCar");
        Assert.Equal("Car_01", PlayerPrefs.GetString("caruse"));
        Assert.Equal("Car_01", gp.UI.MatMasterCar.mainTexture.name);
        Assert.Equal("MenuPage", page.name);
        float offset = gp.MC.roads_Matreral.mainTextureOffset.y;
        Do("wait 1.2");
        // The road texture keeps scrolling on the menu, before Play.
        Assert.NotEqual(offset, gp.MC.roads_Matreral.mainTextureOffset.y);
        Same(gp.ccfogset[0], RenderSettings.fogColor);
    }

    [Fact]
    public void Play_OpensHudAtHalfSpeed()
    {
        Start();
        Do("Play");
        Assert.Null(page);
        Assert.True(OpenPage_.op.playPage.activeSelf);
        // Play starts at half of Maxspeed, within 0.5.
        Assert.Equal(gp.Maxspeed / 2, gp.speed, 0.5);
        Assert.True(gp.MC.Smoke.particleSystem.isPlaying);
        Do("wait 1.1");
        Assert.Equal(0, gp.UI.camGroup.transform.eulerAngles.y, 0.01);
    }

    [Fact]
    public void RunLoop_RampsToCapDrainsFuelAndScoresFromSpeed20()
    {
        Start();
        PlayAlone();
        float offset = gp.MC.roads_Matreral.mainTextureOffset.y;
        Do("wait 10");
        Assert.Equal(1, gp.UI._ui_BarSpeed.fillAmount);
        Assert.Equal(0.5, gp.UI._ui_BarHp.fillAmount, 0.01);
        // "#,##0" groups thousands, for example 12345 shows as "12,345".
        Assert.Equal(gp.point.ToString("#,##0"), gp.UI._ui_LabelPoint.text);
        Assert.Equal(Color.yellow, gp.UI._ui_LabelPoint.color);
        Assert.NotEqual(offset, gp.MC.roads_Matreral.mainTextureOffset.y);

        // A cap of 19 holds speed below 20, so point must stay put and the label turns white.
        gp.Maxspeed = 19;
        int point = gp.point;
        Do("wait 1");
        Assert.Equal(point, gp.point);
        Assert.Equal(Color.white, gp.UI._ui_LabelPoint.color);
    }

    [Fact]
    public void Steering_MovesOneLaneCapsShouldersAndStopsAtEnds()
    {
        Start();
        PlayAlone();
        // Two left presses reach the leftmost lane, Road[0], with DirMove 0, and steering leaves
        // speed at 0.4 of Maxspeed.
        Do("A", "wait 0.6", "A");
        Assert.Equal(0, gp.MC.DirMove);
        Assert.Equal(gp.MC.Road[0].position.x, gp.MC.transform.position.x);
        Assert.Equal(gp.Maxspeed * 0.4f, gp.speed, 0.01);
        Assert.Equal(-3, gp.UI.camGroup.transform.position.x);

        // The third D is past the last lane, so DirMove stays 3.
        Do("movecarR", "D", "D", "D");
        Assert.Equal(3, gp.MC.DirMove);
        // Once dead is set, the steering commands that follow are ignored.
        gp.dead = true;
        Do("A", "movecarL");
        Assert.Equal(3, gp.MC.DirMove);
    }

    [Fact]
    public void Spawning_PutsItemsOnEachSideAndRemovesThemBehindTheCar()
    {
        Start();
        Do("Play");
        // Raised so random hits over 240 frames cannot end the run.
        gp.MaxHp = gp.HP = 1000;
        HashSet<OBS_> items = new HashSet<OBS_>();
        for (int i = 0; i < 240; i++)
        {
            Engine.Step();
            // Items are collected across frames because the ones behind the car are removed before
            // the loop ends.
            items.UnionWith(OnRoad());
        }
        // Items with negative type appear only on the shoulders at x = ±6; the other types appear
        // on both sides of the road.
        Assert.Contains(items, o => o.type < 0 && o.transform.position.x == -6);
        Assert.Contains(items, o => o.type < 0 && o.transform.position.x == 6);
        Assert.Contains(items, o => o.type >= 0 && o.transform.position.x < 0);
        Assert.Contains(items, o => o.type >= 0 && o.transform.position.x > 0);

        Game_Play.isPlay = false;
        Do("wait 15");
        Assert.Empty(OnRoad());
    }

    [Fact]
    public void Spawning_GivesCoinsForTurboItemsWhileATurboRuns()
    {
        Start();
        Do("Play");
        // A change value of 100 together with an active turbo forces turbo items, so every
        // positive-type item must come out as type 0.
        gp.perChange_Def = 100;
        gp._isCanGen_DefItem = gp.Item_DefActive = true;
        Do("wait 1.5");
        Assert.All(OnRoad().Where(o => o.type >= 0), o => Assert.Equal(0, o.type));

        gp.Item_DefActive = false;
        Do("wait 1");
        Assert.Single(OnRoad(), o => o.type == 2);
    }

    [Fact]
    public void Pickups_CoinObstacleFuelCanAndTurboItem()
    {
        Start();
        PlayAlone();
        Spawn(gp.prefabsCoin);
        Assert.Equal("1", gp.UI._ui_BarCoin.text);
        Assert.Equal(100, gp.point);
        Assert.Contains(Engine.scene, g => g.name == "PointText");
        Assert.Contains(Engine.scene, g => g.name == "EffectCoin");

        float speed = gp.speed, hp = gp.HP;
        Spawn(gp.prefabsOBS[0]);
        // An obstacle halves speed and costs 5 HP.
        Assert.Equal(speed * 0.5f, gp.speed, 0.1);
        Assert.Equal(hp - 5, gp.HP, 0.1);
        Assert.Contains(Engine.scene, g => g.name == "EffectHit");

        // Starting one below MaxHp checks that the refill is capped at MaxHp rather than going
        // past it.
        gp.HP = gp.MaxHp - 1;
        Spawn(gp.prefabsOBS[1]);
        Assert.Equal(gp.MaxHp, gp.HP, 0.1);

        // With the turbo item taken, the next obstacle is knocked aside along dirOut; the 1.0
        // tolerance allows for fuel drain during the wait.
        Spawn(gp.prefabsOther[0]);
        hp = gp.HP;
        GameObject obs = Spawn(gp.prefabsOBS[0]);
        obs.GetComponent<OBS_>().dirOut = Vector3.left;
        Do("wait 0.5");
        Assert.Equal(hp, gp.HP, 1.0);
        Assert.True(obs.transform.position.x < gp.MC.transform.position.x - 5);
    }

    [Fact]
    public void Turbo_DoublesMaxspeedThenRestoresAndClearsObstacles()
    {
        Start();
        PlayAlone();
        Do("Space", "wait 1");
        // Turbo doubles the 30 cap to 60 and raises the collider centre.
        Assert.Equal(60, gp.Maxspeed);
        Assert.Equal(10, gp.ForceSpeed);
        Assert.Equal(1.5f, gp.MC.GetComponent<BoxCollider2D>().center.y);
        Assert.True(gp.MC.Image_cg.animation.IsPlaying("anim_Turbo_stay"));
        Assert.Contains(Engine.scene, g => g.name == "Sound_Turbo");

        // At 10.9 s after Space the turbo has ended, and an obstacle dropped right after is
        // cleared within 0.1 s.
        Do("wait 9.9");
        Assert.Equal(30, gp.Maxspeed);
        Assert.Equal(0, gp.MC.GetComponent<BoxCollider2D>().center.y);
        Assert.DoesNotContain(Engine.scene, g => g.name == "Sound_Turbo");
        GameObject obs = Spawn(gp.prefabsOBS[0]);
        Do("wait 0.1");
        Assert.DoesNotContain(obs, Engine.scene);

        // Turbo item generation stays off until a further 10 s have passed.
        Assert.False(gp._isCanGen_DefItem);
        Do("wait 10");
        Assert.True(gp._isCanGen_DefItem);
    }

    [Fact]
    public void CheckPoints_PlaceMarkersAt10000And20000()
    {
        Start();
        PlayAlone();
        // 9950 plus the coin's 100 gives 10050, which crosses 10000, so exactly one marker appears
        // with its label as child 0.
        gp.point = 9950;
        Spawn(gp.prefabsCoin);
        OBS_ marker = OnRoad().Single(o => o._objtext != null);
        Assert.Equal("#10,000", marker._objtext.text);
        Assert.Same(marker.transform.GetChild(0).gameObject, marker._objtext.gameObject);

        gp.point = 19950;
        Spawn(gp.prefabsCoin);
        Assert.Contains(OnRoad(), o => o._objtext != null && o._objtext.text == "#20,000");
    }

    [Fact]
    public void Pause_StopsTimeOnlyInARun()
    {
        Start();
        // Pause has no effect on the menu; in a run it freezes the fuel drain until unpause.
        Do("pausePlay");
        Assert.Equal("MenuPage", page.name);

        PlayAlone();
        Do("pausePlay");
        Assert.Equal("PausePage", page.name);
        float hp = gp.HP;
        Do("wait 2");
        Assert.Equal(hp, gp.HP);
        Do("unpause");
        Assert.Null(page);
        Assert.True(gp.HP < hp);
    }

    [Fact]
    public void Death_StopsTheRunThenOffersRevive_DecliningStoresCoins()
    {
        Start();
        PlayAlone();
        Die(7);
        Assert.True(gp.dead);
        Assert.Equal(0, gp.speed);
        Assert.Equal("END", Sound_.sound.GetComponent<AudioSource>().clip.name);
        Assert.Contains(Engine.scene, g => g.name == "EffectDead");
        Assert.Equal("RebornPage", page.name);

        // Declining the revive opens DeadPage and stores the 7 coins.
        Do("_DesReporn");
        Assert.Equal("DeadPage", page.name);
        Assert.Equal(gp.point.ToString("#,##0"), page.GetComponent<_DeadPage>()._uiLabelPoint.text);
        Assert.Equal("7", page.GetComponent<_DeadPage>()._uiLabelCoin.text);
        Assert.Equal(7, Game_Play.getcoin());
    }

    [Fact]
    public void Revive_GoesOnInTurboWithHalfFuel_OnceAScene()
    {
        Start();
        PlayAlone();
        Die();
        Do("_AccReporn", "_FinishGetReborn");
        Assert.Null(page);
        Assert.True(Game_Play.gameplaying);
        Assert.Equal(gp.MaxHp / 2, gp.HP, 0.1);
        Assert.True(gp.MC.Def.activeSelf);
        Assert.True(Gui_.RebornClearObs);

        // A second death in the same scene skips the revive offer.
        Die();
        Assert.Equal("DeadPage", page.name);
    }

    [Fact]
    public void DealBonus_Adds100CoinsShownAndStored()
    {
        Start();
        PlayAlone();
        Die(7);
        // The deal adds 100 to the run's 7, giving 107 both shown and stored.
        Do("_AccDeal", "_CheangeTextDeal");
        Assert.Equal("Deal Bonus", page.GetComponent<_SpecialAds>()._uiLabelHead.text);
        Do("_FinishGetReborn");
        Assert.Equal("107", page.GetComponent<_DeadPage>()._uiLabelCoin.text);
        Assert.Equal(107, Game_Play.getcoin());
    }

    [Fact]
    public void ReviewAnswers_OpenTheDeadPage_CoinsStoredOnce()
    {
        Start();
        PlayAlone();
        Die(7);
        Do("_DesReView");
        Assert.Equal("DeadPage", page.name);
        // Answering again after the decline leaves the stored total at 7, not 14.
        Do("_AccReView");
        Assert.Equal("DeadPage", page.name);
        Assert.Equal(7, Game_Play.getcoin());
    }

    [Fact]
    public void Replay_ReloadsTheSceneWithTimeRunning()
    {
        // Both replay command names are checked. Each must leave a new Game_Play, time scale 1,
        // COIN reset and the menu open.
        foreach (string replay in new[] { "Replay_", "Replay" })
        {
            Start();
            Game_Play first = gp;
            PlayAlone();
            Game_Play.COIN = 5;
            Do("pausePlay", replay, "wait 0.1");
            Assert.NotSame(first, gp);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(0, Game_Play.COIN);
            Assert.Equal("MenuPage", page.name);
        }
    }

    [Fact]
    public void Camera_ChangecameraSwitchesCam1AndCam2()
    {
        Start();
        Do("changecamera");
        Assert.True(gp.UI.cam2.activeSelf && !gp.UI.cam1.activeSelf);
        Do("changecamera");
        Assert.True(gp.UI.cam1.activeSelf && !gp.UI.cam2.activeSelf);
    }

    [Fact]
    public void DayAndNight_KeysTweenSkyFogAndLight()
    {
        Start();
        // U tweens to the index 1 night colours and T back to index 0; each is followed by a wait
        // so the tween can settle.
        Do("wait 1.2", "U", "wait 1.2");
        Assert.True(gp.PointLight.activeSelf);
        Same(gp.ccfogset[1], RenderSettings.fogColor);
        Same(gp.ccSkyset[1], gp.UI.cam2.camera.backgroundColor);
        Same(gp.ccLightDir[1], gp.diractionLight.light.color);
        Do("Y");
        // Y sets fog to blue at once, so the check is exact rather than through Same.
        Assert.Equal(Color.blue, RenderSettings.fogColor);
        Do("T", "wait 1.2");
        Assert.False(gp.PointLight.activeSelf);
        Same(gp.ccSkyset[0], gp.UI.cam2.camera.backgroundColor);
    }

    [Fact]
    public void StoredCoins_OutliveTheProgram()
    {
        Start();
        // Start emptied the store, so 5 + 3 = 8 shows savecoin adds to the stored total rather
        // than replacing it.
        Game_Play.savecoin(5);
        Game_Play.savecoin(3);
        // Pointing the store at its file again reads it back, as a new run of the program would.
        PlayerPrefs.file = PlayerPrefs.file;
        Scene.Load();
        Assert.Equal(8, Game_Play.getcoin());
    }
}
