/*
 * Runs one play session: each frame while gameplaying is set, it raises speed toward a cap scaled
 * by Move_Car.RoadSpeedFactor, drains HP, adds speed-based points and pushes HP, speed and score
 * to the Gui_ bars. The static gp is set in Start, and Gen_Obs, Gui_ and Move_Car reach this
 * instance through it; gameplaying, isPlay and dead are the shared flags they check. HitBreak and
 * getFuel change HP from outside, Dead starts the end sequence that hands the score to Gui_.END,
 * and Wake restores a run. A timed coroutine alternates two lighting states whose tweened colors
 * are copied into fog, sky and light.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game_Play : MonoBehaviour
{
    public GameObject prefabsText;
    /// <summary>
    /// HP lost per second during play; with MaxHp 30 a full tank lasts 20 seconds without fuel.
    /// </summary>
    private float hpDrainSpeed = 1.5f;
    float timeDropHp;
    public static bool isPlay;
    public GameObject prefabsCoin;

    public GameObject[] prefabsOBS;

    public GameObject[] prefabsTree;
    public GameObject[] prefabsOther;

    public GameObject prefabsEffect;
    public GameObject prefabsEffectCoin;
    public GameObject prefabsEffectDead;

    public Gui_ UI;

    public float speed;

    public float speedDrop;

    public float Maxspeed;
    public float ForceSpeed;

    public float HP = 30;
    public float MaxHp = 30;

    public int perChange_Reborn = 1;
    public int perChange_Coin = 30;
    public int perChange_Def = 3;

    public static int COIN = 0;

    public Move_Car MC;
    public int perChange_x2Obs = 40;

    public bool dead;

    public float genTime_perPlus = 0.03f;

    public float genTimeRang_A = 0.8f;
    public float genTimeRang_B = 1.2f;

    public bool _isCanGen_DefItem = true;
    public float Time_nextGenDef = 10;
    public bool Item_DefActive = false;

    public Camera CamUI;

    private float TempSpeed;

    public static int count_to_Play;
    public static bool gameplaying;
    public static Game_Play gp = null;
    /// <summary>
    /// The inspector speed is kept in TempSpeed and speed starts at 0; gameplaying stays false
    /// until Gui_.Play sets it. The defense-item cooldown begins at once, so no defense item can
    /// spawn in the first Time_nextGenDef seconds.
    /// </summary>
    void Start()
    {
        gp = this;

        TempSpeed = speed;
        speed = 0;
        PlusSpeed = speed * 0.01f;

        gp.StartCooldownCanNot_ItemDef();
        setScreen();

        gameplaying = false;

        COIN = 0;
    }

    public void setScreen()
    {
    }

    public int point = 0;
    /// <summary>
    /// Shows the value as floating text at post, writing it to the spawned object's TextMesh and to
    /// the TextMesh of its first child; the object is destroyed after 5 seconds.
    /// </summary>
    public void POINTSHOW(int point, Vector3 post)
    {
        GameObject text = Instantiate(prefabsText, post, prefabsText.transform.rotation) as GameObject;
        Destroy(text, 5);

        text.GetComponent<TextMesh>().text = point.ToString();
        text.transform.GetChild(0).GetComponent<TextMesh>().text = point.ToString();
    }
    /// <summary>
    /// Slowper is a multiplier, so 0.5 halves speed. speedDrop is forced negative and scaled: with
    /// speedDrop 1 and Slowper 0.5 it becomes -1.25, and Update then raises it by one per second
    /// until it reaches 1.
    /// </summary>
    public void HitBreak(int Damage, float Slowper)
    {
        speed = speed * Slowper;
        HP -= Damage;
        speedDrop = Mathf.Abs(speedDrop) * Slowper * -1 * 2.5f;
    }

    public void getFuel(float Value)
    {
        HP += Value;
        if (HP > MaxHp) { HP = MaxHp; }
    }

    /// <summary>
    /// Adds value to the coin total stored under the PlayerPrefs key mycoin; a missing key reads as
    /// 0, so the first call stores value itself.
    /// </summary>
    public static void savecoin(int value)
    {
        int coin = PlayerPrefs.GetInt("mycoin");
        PlayerPrefs.SetInt("mycoin", coin + value);

        Debug.Log("  mycoin :" + getcoin().ToString());
    }
    public static int getcoin()
    {
        return PlayerPrefs.GetInt("mycoin");
    }
    private float PlusSpeed;
    void Update()
    {
        if (gameplaying)
        {
            // Move_Car.RoadSpeedFactor lowers the cap on the edge lanes: with Maxspeed 100 the cap
            // is 40 there and 100 in the middle, and speed snaps down to the cap at once when it is
            // over.
            if (speed < Maxspeed * Move_Car.RoadSpeedFactor)
            {
                speed += ForceSpeed * Time.deltaTime;
            }
            else
            {
                speed = Maxspeed * Move_Car.RoadSpeedFactor;
            }

            // Dead is reached on the first frame HP is at or below 0; Over_ clears gameplaying
            // before its first wait, so this branch does not run again on later frames.
            if (HP > 0) { HP -= hpDrainSpeed * Time.deltaTime; }
            else
            {
                Dead();
            }

            if (UI._ui_BarHp != null)
                UI._ui_BarHp.fillAmount = HP / MaxHp;

            // Points are added each frame in whole steps of 20 speed: speed 50 gives 2 per frame,
            // and under 20 gives none, which turns the label white.
            int pointadd = (int)(speed / 20);
            point += pointadd;
            if (pointadd > 0)
            {
                UI.ChangeTextColor(Color.yellow);
            }
            else
            {
                UI.ChangeTextColor(Color.white);
            }
            UI.ChangeTextPoint(point.ToString("#,##0"));

            if (UI._ui_BarSpeed != null)
                UI._ui_BarSpeed.fillAmount = speed / Maxspeed;

            if (speedDrop < 1)
            {
                speedDrop += Time.deltaTime;
            }

        }

        // These keys are read whether or not a run is in progress.
        if (Input.GetKeyDown(KeyCode.Space)) { MC.StartDef(); }

        if (Input.GetKeyDown(KeyCode.A)) { MC.movecarL(); }
        if (Input.GetKeyDown(KeyCode.D)) { MC.movecarR(); }
        if (Input.GetKeyDown(KeyCode.T)) { setState_01(); }
        if (Input.GetKeyDown(KeyCode.Y)) { setState_02(); }
        if (Input.GetKeyDown(KeyCode.U)) { setState_03(); }

        // setState holds copyColors for one second, matching the one-second iTween.ColorTo tweens,
        // so each frame the tweened colors of the three helper objects are copied into the fog,
        // the cam2 background and the directional light.
        if (copyColors)
        {
            CC_fog = ColorObjFog.GetComponent<MeshRenderer>().material.color;
            RenderSettings.fogColor = CC_fog;

            CC_Sky = ColorObjSky.GetComponent<MeshRenderer>().material.color;
            gameObject.GetComponent<Gui_>().cam2.camera.backgroundColor = CC_Sky;

            CC_Dir = ColorObjDir.GetComponent<MeshRenderer>().material.color;
            diractionLight.gameObject.light.color = CC_Dir;
        }
    }

    public void StartCooldownCanNot_ItemDef()
    {
        StartCoroutine(keepitemDef());
    }

    IEnumerator keepitemDef()
    {
        _isCanGen_DefItem = false;
        yield return new WaitForSeconds(Time_nextGenDef);
        _isCanGen_DefItem = true;
    }

    public void Dead()
    {
        StartCoroutine(Over_());
    }

    /// <summary>
    /// Spawns the death effect at the car model, stops the car, clears gameplaying, sets dead and
    /// freezes the lane-change animations and smoke. After two seconds Gui_.END decides between
    /// offering a reborn and the death flow.
    /// </summary>
    IEnumerator Over_()
    {
        GameObject Effect = Instantiate(gp.prefabsEffectDead, MC.CG.transform.position, gp.prefabsEffectDead.transform.rotation) as GameObject;
        Destroy(Effect, 5);

        Sound_.sound.Play(Sound_.sound._list._sound_Sfx_END);

        TempSpeed = speed;
        speed = 0;

        gameplaying = false;
        dead = true;

        if (MC != null)
        {
            MC.CG.animation["L_move"].speed = 0;
            MC.CG.animation["R_move"].speed = 0;
            MC.Smoke.SetActive(false);
        }

        yield return new WaitForSeconds(2);
        speed = 0;

        UI.END(point);

    }

    /// <summary>
    /// Resumes a run after death with HP at half of MaxHp (15 of 30) and speed 0; MC.StartDef then
    /// starts a turbo, so the car regains speed under the boosted force. The smoke particle system
    /// is stopped before Play so it restarts.
    /// </summary>
    public void Wake()
    {
        OpenPage_.op.ClosePage();

        speed = 0;
        HP = MaxHp * 0.5f;
        dead = false;

        MC.CG.animation["L_move"].speed = 1;
        MC.CG.animation["R_move"].speed = 1;

        MC.Smoke.SetActive(true);
        MC.Smoke.particleSystem.Stop();
        MC.Smoke.particleSystem.Play();

        gameplaying = true;

        MC.StartDef();
    }

    IEnumerator dead__M()
    {
        yield return new WaitForSeconds(0.5f);

        dead = true;
    }

    /// <summary>
    /// Reloads scene 0 and sets timeScale back to 1, since pause leaves it at 0.
    /// </summary>
    public void Replay()
    {
        Application.LoadLevel(0);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Adds ins to point and refreshes the coin label from COIN. Each time point reaches the next
    /// multiple of CheckPoint, a marker from prefabsOther[1] is spawned labelled with that
    /// threshold: 10,000, then 20,000 and so on. Only one marker is spawned per call, and points
    /// added in Update are checked here only on the next call.
    /// </summary>
    public void ADDPOINT(int ins)
    {
        UI._ui_BarCoin.text = COIN.ToString("#,##0");
        point += ins;
        if (point >= CheckPoint * CheckPointCount)
        {
            GameObject marker = Instantiate(gp.prefabsOther[1], gp.prefabsOther[1].transform.position, Quaternion.identity) as GameObject;
            marker.GetComponent<OBS_>()._objtext.text = "#"+(CheckPoint * CheckPointCount).ToString("#,##0");
            CheckPointCount++;
        }
    }

    private int CheckPointCount = 1;
    private int CheckPoint = 10000;
    bool setDay = true;

    public void setGameState()
    {
        StartCoroutine(change());
    }

    /// <summary>
    /// Alternates setState_01 and setState_03, starting with setState_01, then waits 20 to 40
    /// seconds and starts itself again, so the cycle runs as long as this object does.
    /// </summary>
    IEnumerator change()
    {
        if (setDay)
        {
            setState_01();
        }
        else
        {
            setState_03();
        }

        setDay = !setDay;
        yield return new WaitForSeconds(Random.Range(20f, 40f));
        StartCoroutine(change());
    }


 

    bool copyColors;
    /// <summary>
    /// Opens the one-second window in which Update copies the tweened colors.
    /// </summary>
    IEnumerator setState()
    {
        copyColors = true;
        yield return new WaitForSeconds(1);
        copyColors = false;
    }

    public GameObject ColorObjFog;
    public GameObject ColorObjSky;
    public GameObject ColorObjDir;

    Color CC_fog;
    Color CC_Sky;
    Color CC_Dir;

    public GameObject PointLight;
    public GameObject diractionLight;

    public Color[] ccSkyset;
    public Color[] ccfogset;
    public Color[] ccLightDir;
    /// <summary>
    /// Tweens the helper objects to the first entries of the color sets with the point light off;
    /// setState_03 uses the second entries with the light on, and setState_02 only sets the fog to
    /// blue at once.
    /// </summary>
    public void setState_01()
    {
        PointLight.SetActive(false);
        iTween.ColorTo(ColorObjSky, ccSkyset[0], 1);
        iTween.ColorTo(ColorObjFog, ccfogset[0], 1);
        iTween.ColorTo(ColorObjDir, ccLightDir[0], 1);
        StartCoroutine(setState());
    }
    public void setState_02()
    {
        RenderSettings.fogColor = Color.blue;
    }

    public void setState_03()
    {
        PointLight.SetActive(true);
        iTween.ColorTo(ColorObjSky, ccSkyset[1], 1);
        iTween.ColorTo(ColorObjFog, ccfogset[1], 1);
        iTween.ColorTo(ColorObjDir, ccLightDir[1], 1);
        StartCoroutine(setState());
    }


}
