/*
 * Moves the player car between lanes, runs the timed turbo and scrolls the road textures by speed.
 * A lane change sets the static RoadSpeedFactor that Game_Play uses to cap speed. The turbo raises
 * Game_Play's force and cap for ten seconds and marks the defense item active. SetIN registers
 * this car with Game_Play and Gui_ after the first frame.
 */
using UnityEngine;
using System.Collections;
public class Move_Car : MonoBehaviour
{
    public Transform[] Road;
    public Gui_ UI;
    public GameObject CG;
    public GameObject Def;
    public GameObject Smoke;
    public GameObject SmokeSuper;
    public GameObject Image_cg;
    public GameObject Wind_cg;
    public bool isDefCar;

    Vector2 turboColliderCenter = new Vector2(0, 1.5f);

    public static float RoadSpeedFactor = 1;

    public void StartDef()
    {
        StartCoroutine(DEF());
    }

    public void EndDef()
    {
    }

    /// <summary>
    /// Raises ForceSpeed by 5 times and Maxspeed by 2 times for about ten seconds, with the wind
    /// effect, shifted collider and turbo animations. At the end Maxspeed is halved, ForceSpeed
    /// goes back to the value read at the start of this call, genTime_perPlus is set to 0.0365, the
    /// defense cooldown starts and ClearObs runs. isDefCar stays true for one more second.
    /// </summary>
    IEnumerator DEF()
    {
        AudioSource turboSound = Sound_.sound.CreSoundClip(Sound_.sound._list._sound_Sfx_Turbo, false, 1f);

        Def.SetActive(true);
        isDefCar = true;
        Game_Play.gp.Item_DefActive = true;
        float baseForce = Game_Play.gp.ForceSpeed;
        Game_Play.gp.ForceSpeed = baseForce * 5;
        Game_Play.gp.Maxspeed = Game_Play.gp.Maxspeed * 2;
        yield return new WaitForSeconds(0.3f);

        Smoke.SetActive(false);

        Game_Play.gp.genTime_perPlus = 0.025f;
        Wind_cg.SetActive(true);
        // The collider is shifted by turboColliderCenter, 1.5 units up, for the turbo and reset to
        // zero afterwards.
        gameObject.GetComponent<BoxCollider2D>().center = turboColliderCenter;
        Image_cg.animation.Play("anim_Turbo_in");
        yield return new WaitForSeconds(0.5f);
        Image_cg.animation.Play("anim_Turbo_stay");

        yield return new WaitForSeconds(10);
        Game_Play.gp.Maxspeed = Game_Play.gp.Maxspeed / 2;
        Def.SetActive(false);

        Game_Play.gp.Item_DefActive = false;
        Game_Play.gp.StartCooldownCanNot_ItemDef();

        Image_cg.animation.Play("anim_Turbo_out");
        gameObject.GetComponent<BoxCollider2D>().center = Vector2.zero;
        Wind_cg.SetActive(false);
        Smoke.SetActive(true);
        Game_Play.gp.ForceSpeed = baseForce;
        Game_Play.gp.genTime_perPlus = 0.0365f;

        StartCoroutine(UI.ClearObs());
        Destroy(turboSound.gameObject);
        yield return new WaitForSeconds(1);
        isDefCar = false;
    }

    /// <summary>
    /// Moves one lane right unless the car is dead or already on the last road, and skips the
    /// lane-change animation during the turbo. Reaching the last road sets RoadSpeedFactor to 0.4
    /// and shifts the camera rig 3 units right; any other lane restores 1 and recentres it.
    /// movecarL mirrors this for road 0.
    /// </summary>
    public void movecarR()
    {
        if (!Game_Play.gp.dead)
        {
            if (DirMove < Road.Length - 1)
            {
                DirMove++;
                CG.animation.Stop();

                if (!isDefCar)
                {
                    CG.animation.Play("R_move");
                }

                iTween.MoveTo(gameObject, Road[DirMove].position, 0.2f);

                if (DirMove == Road.Length - 1)
                {
                    RoadSpeedFactor = 0.4f;

                    iTween.MoveTo(UI.camGroup, postMoveR, 0.5f);
                    SmokeSuper.SetActive(true);
                }
                else
                {
                    RoadSpeedFactor = 1;
                    iTween.MoveTo(UI.camGroup, Vector3.zero, 0.5f);
                    SmokeSuper.SetActive(false);
                }

            }
        }
    }
    Vector3 postMoveL = new Vector3(-3f, 0, 0);
    Vector3 postMoveR = new Vector3(3f, 0, 0);

    public void movecarL()
    {
        if (!Game_Play.gp.dead)
        {
            if (DirMove > 0)
            {
                DirMove--;
                CG.animation.Stop();

                if (!isDefCar)
                {
                    CG.animation.Play("L_move");
                }

                iTween.MoveTo(gameObject, Road[DirMove].position, 0.2f);

                if (DirMove == 0)
                {
                    RoadSpeedFactor = 0.4f;

                    iTween.MoveTo(UI.camGroup, postMoveL, 0.5f);
                    SmokeSuper.SetActive(true);
                }
                else
                {
                    RoadSpeedFactor = 1;
                    iTween.MoveTo(UI.camGroup, Vector3.zero, 0.5f);
                    SmokeSuper.SetActive(false);
                }



            }
        }
    }

    public int DirMove;
    float ScreenX;

    /// <summary>
    /// Waits for the end of the first frame before registering, so Game_Play's Start has set gp.
    /// Smoke is shown, but its particles play only once a run has started.
    /// </summary>
    IEnumerator SetIN()
    {
        yield return new WaitForEndOfFrame();

        Game_Play.gp.MC = this;
        Gui_.Mgcar = this;

        Smoke.SetActive(true);
        Smoke.particleSystem.Stop();
        if (Game_Play.isPlay)
        {
            Smoke.particleSystem.Play();
        }

        RoadSpeedFactor = 1;
    }

    void Start()
    {
        StartCoroutine(SetIN());
        iTween.MoveTo(gameObject, Road[DirMove].position, 0.2f);
    }
    public Material roads_Matreral;
    public Material roads_MatreralCenter;
    float offset;
    public float scrollSpeed;

    /// <summary>
    /// The road texture offset advances by speed * 0.5 * scrollSpeed / 10 per second and is wrapped
    /// below 1: at speed 100 and scrollSpeed 1 it moves 5 per second. When gameplaying is off and
    /// the car is not dead, the main road gains a further 2 per second so it scrolls on the menu;
    /// under the pause's timeScale 0, deltaTime is 0 and nothing moves.
    /// </summary>
    void Update()
    {
        if (!Game_Play.gp.dead)
        {
            float speedf = Game_Play.gp.speed * 0.5f * scrollSpeed;

            offset += Time.deltaTime * speedf / 10;
            if (offset >= 1f)
            {
                offset = offset - 1f;
            }
            roads_Matreral.SetTextureOffset("_MainTex", new Vector2(0, offset));

            if (roads_MatreralCenter != null)
            {
                roads_MatreralCenter.SetTextureOffset("_MainTex", new Vector2(0, offset));
            }
        }

        if (!Game_Play.gameplaying && !Game_Play.gp.dead)
        {
            offset += Time.deltaTime * 2f;

            if (offset >= 1f)
            {
                offset = offset - 1f;
            }
            roads_Matreral.SetTextureOffset("_MainTex", new Vector2(0, offset));
        }
    }
}
