/*
 * Holds the HUD widgets and camera rig, builds the player's car model at load and starts the day
 * and night cycle. Its methods are button and page handlers: play, pause and resume through
 * Time.timeScale, camera switching, and the end-of-run flow. In that flow, END either offers one
 * reborn per load or reports the death, and _FinishGetReborn acts on the flags set by the accept
 * handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Gui_ : MonoBehaviour
{
    public bool isDestoryPrefabs = false;

    public UILabel _ui_LabelPoint;
    public UITexture _ui_BarHp;
    public UILabel _ui_BarCoin;
    public UITexture _ui_BarSpeed;

    public GameObject cam1;
    public GameObject cam2;

    public GameObject camGroup;

    public Transform CarPost;
    public Material MatMasterCar;
    GameObject mycar;

    public static bool RebornClearObs = false;

    void Start()
    {
        StartCoroutine(StartLoad());
    }

    /// <summary>
    /// Waits one frame after loading meshes before using Game_Play.gp. When isDestoryPrefabs is
    /// set, PlayerPrefs are wiped first, which also drops the saved car and coins.
    /// </summary>
    IEnumerator StartLoad()
    {
        Mesh_3dLoader.loadcar();
        yield return new WaitForEndOfFrame();

        if (isDestoryPrefabs)
        {
            PlayerPrefs.DeleteAll();
        }

        isCan_Reborn = true;
        changeCar();

        Game_Play.gp.setGameState();
    }
    /// <summary>
    /// Replaces the shown model with the one named by the saved caruse key. An unknown or missing
    /// name is replaced by the first mesh's name and saved, which needs at least one mesh loaded.
    /// </summary>
    public void changeCar()
    {
        Destroy(mycar);

        int carUseid = Mesh_3dLoader.Getindex(PlayerPrefs.GetString("caruse"));
        if (carUseid == -1)
        {
            PlayerPrefs.SetString("caruse", Mesh_3dLoader.GetName(0));
            carUseid = Mesh_3dLoader.Getindex(PlayerPrefs.GetString("caruse"));
        }

        Debug.Log("changeCar carUseindex:" + carUseid.ToString());

        mycar = Mesh_3dLoader.CreModel(carUseid, CarPost, MatMasterCar);
    }

    public static Move_Car Mgcar = null;

    public void changecamera()
    {
        if (cam1.activeSelf)
        {
            cam1.SetActive(false);
            cam2.SetActive(true);
        }
        else
        {
            cam1.SetActive(true);
            cam2.SetActive(false);
        }
    }

    public void pausePlay()
    {
        if (Game_Play.gameplaying) { pause(); }
    }
    /// <summary>
    /// timeScale 0 stops time-scaled updates and waits; unpause and Replay_ set it back to 1.
    /// </summary>
    public void pause()
    {
        Game_Play.gameplaying = false;
        Sound_.sound.Play(Sound_.sound._list._sound_Sfx_click);
        OpenPage_.op.OpenPage(PageType.PausePage);
        Time.timeScale = 0;
    }

    public void unpause()
    {
        Game_Play.gameplaying = true;

        Sound_.sound.Play(Sound_.sound._list._sound_Sfx_click);
        OpenPage_.op.ClosePage();
        Time.timeScale = 1;
    }

    public void Replay_() { Application.LoadLevel(0); Time.timeScale = 1; }

    public IEnumerator ClearObs()
    {
        RebornClearObs = true;
        yield return new WaitForSeconds(1);
        RebornClearObs = false;
    }

    public void StartWake__()
    {
        Game_Play.gp.Wake();
        StartCoroutine(ClearObs());
    }

    public void movecarR() { Mgcar.movecarR(); }
    public void movecarL() { Mgcar.movecarL(); }

    /// <summary>
    /// Smoke starts only on the first Play, while isPlay is still false. The camera rig is
    /// recentred and speed starts at half of Maxspeed.
    /// </summary>
    public void Play()
    {
        Sound_.sound.Play(Sound_.sound._list._sound_Sfx_click);

        if (!Game_Play.isPlay)
        {
            Mgcar.Smoke.particleSystem.Play();
        }

        Game_Play.isPlay = true;
        Game_Play.gameplaying = true;
        OpenPage_.op.ClosePage();
        OpenPage_.op.OpenPlayPage();

        camGroup.transform.localPosition = Vector3.zero;
        iTween.RotateTo(camGroup, Vector3.zero, 1);

        Game_Play.gp.speed = Game_Play.gp.Maxspeed / 2;
    }

    static public bool isCan_Reborn;
    public bool _isCanRebornStatus;

    public void _DesReporn()
    {
        Sound_.sound.Play(Sound_.sound._list._sound_Sfx_click);
        GameState_.DeadEvent(Game_Play.gp.point);

    }


    public bool _isCanDealStatus;
    public void _AccReporn()
    {
        _isCanRebornStatus = true;
    }

     
    public void _AccDeal()
    {
        _isCanDealStatus = true;
    }

    int DealGift = 100;
    public void _CheangeTextDeal()
    {
        if (_isCanDealStatus)
        {
            OpenPage_.op.page.GetComponent<_SpecialAds>()._uiLabelHead.text = "Deal Bonus";
            OpenPage_.op.page.GetComponent<_SpecialAds>()._uiLabelData.text = "Congratulation! You recieved a BONUS " + DealGift.ToString() + " coins."; 
        }
    }

    /// <summary>
    /// Acts on the flags set by _AccReporn and _AccDeal. A reborn wakes the car and runs ClearObs;
    /// a deal opens the dead page and adds DealGift (100) to COIN if that page has _DeadPage. Both
    /// flags are cleared afterwards.
    /// </summary>
    public void _FinishGetReborn()
    {
        if (_isCanRebornStatus)
        {
            StartWake__();
        }

        if (_isCanDealStatus)
        {
            OpenPage_.op.OpenPage(PageType.DeadPage);

            if (OpenPage_.op.page.GetComponent<_DeadPage>() != null)
            {
                Game_Play.COIN += DealGift;
                OpenPage_.op.page.GetComponent<_DeadPage>().setBonus();
            }
        }

        _isCanDealStatus = false;
        _isCanRebornStatus = false;
    }

    public void _DesReView()
    {
        OpenPage_.op.OpenPage(PageType.DeadPage);
    }

    public void _AccReView()
    {
        OpenPage_.op.OpenPage(PageType.DeadPage);

    }

    public void ChangeTextColor(Color cc)
    {
        if (_ui_LabelPoint != null)
        {
            _ui_LabelPoint.color = cc;
        }
    }


    public void ChangeTextPoint(string str)
    {
        if (_ui_LabelPoint != null)
        {
            _ui_LabelPoint.text = str;
        }
    }
    
    /// <summary>
    /// isCan_Reborn is set true in StartLoad. Once openASDrandom returns true it stays false for
    /// the rest of the load, so a later death goes straight to DeadEvent with the score.
    /// </summary>
    public void END(int point)
    {
        bool isASD = false;
        if (isCan_Reborn)
        {
            isASD = GameState_.openASDrandom();
            if (isASD)
            {
                isCan_Reborn = false;
            }
        }

        if (!isASD)
        {
            GameState_.DeadEvent(point);
        }

    }
}
