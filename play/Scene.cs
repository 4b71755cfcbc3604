// The host's part: builds in code the scene the editor would have held (objects, components,
// inspector values, prefabs as templates outside the frame loop) and registers it as level 0.
using UnityEngine;

public static class Scene
{
    /// <summary>Registers the level, builds it and runs its first frame.</summary>
    public static void Load()
    {
        // Level 0 is this builder, so a later Application.LoadLevel(0) makes Engine.Step clear the
        // scene at the end of that frame and call Build again, which starts a fresh run.
        Application.levels.Clear();
        Application.levels.Add(Build);
        // Clearing first leaves in the frame loop only what this Build makes.
        Engine.Clear();
        Build();
        // This first frame runs Start on every active script, which sets statics such as
        // OpenPage_.op and opens the menu page, so Program.Hud can read them before any command.
        Engine.Step();
    }

    /// <summary>
    /// x and y are local to the parent, so a child's world position is its parent's plus these; z
    /// is always 0.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Objects made inactive here receive no Start or Update until something activates them; for a
    /// page, OpenPage_ does so.
    /// </summary>
    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A template leaves the frame loop with all its children, so its scripts never run and its box
    /// never triggers; each Instantiate copy joins the loop because the GameObject constructor adds
    /// it to the scene.
    /// </summary>
    static GameObject Template(GameObject go)
    {
        Engine.Prefab(go);
        return go;
    }

    /// <summary>A lane item at the spawn line: a trigger box and its OBS_ type.</summary>
    static GameObject Item(string name, int type)
    {
        // Spawned at y 30, the spawn line; a 1 by 1 box meets the car's 1 by 2 box once both
        // centres are under 1 apart in x and under 1.5 apart in y.
        GameObject go = Template(Make(name, null, 0, 30));
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<OBS_>().type = type;
        return go;
    }

    static GameObject ColorHelper(string name, Color color)
    {
        GameObject go = Make(name);
        // Each colour helper starts white, and its material holds the colour.
        go.AddComponent<MeshRenderer>().material = new Material { color = color };
        return go;
    }

    static UILabel Label(GameObject page, string name, string text)
    {
        // Labels are children of their page, so while that page is open Program.Hud prints their
        // text after the page's name.
        UILabel label = Make(name, page.transform).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static void Build()
    {
        // Four lanes two units apart, the car's at y 0 and the spawn line at y 30; lanes 0 and 3
        // are the shoulders.
        Transform[] lanes = new Transform[4], spawns = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // i * 2 - 3 gives x = -3, -1, 1, 3 for lanes 0 to 3.
            lanes[i] = Make("Lane" + i, null, i * 2 - 3, 0).transform;
            spawns[i] = Make("Spawn" + i, null, i * 2 - 3, 30).transform;
        }

        GameObject manager = Make("GameManager");
        // Game_Play and Gui_ share this object, so a button word that Program sends with
        // SendMessage reaches whichever of the two has that method.
        Game_Play gp = manager.AddComponent<Game_Play>();
        Gui_ ui = manager.AddComponent<Gui_>();
        gp.UI = ui;
        gp.Maxspeed = 30;
        gp.ForceSpeed = 2;

        ui.camGroup = Make("CamGroup");
        // Only the Euler angles are stored; no position is rotated by them.
        ui.camGroup.transform.eulerAngles = new Vector3(0, 30, 0);
        ui.cam1 = Make("cam1", ui.camGroup.transform, 0, -6);
        ui.cam1.AddComponent<Camera>();
        // cam2 starts off, so the HUD reports cam1 until something switches them.
        ui.cam2 = Inactive(Make("cam2", ui.camGroup.transform, 0, -3));
        ui.cam2.AddComponent<Camera>();

        gp.PointLight = Inactive(Make("PointLight"));
        gp.PointLight.AddComponent<Light>();
        gp.diractionLight = Make("DirectionalLight");
        gp.diractionLight.AddComponent<Light>();
        gp.ColorObjSky = ColorHelper("ColorSky", Color.white);
        gp.ColorObjFog = ColorHelper("ColorFog", Color.white);
        gp.ColorObjDir = ColorHelper("ColorDir", Color.white);
        // Sky, fog and light each get two colours, in matching order.
        gp.ccSkyset = new[] { new Color(0.5f, 0.75f, 1), new Color(0.05f, 0.05f, 0.2f) };
        gp.ccfogset = new[] { new Color(0.8f, 0.85f, 0.9f), new Color(0.1f, 0.1f, 0.25f) };
        gp.ccLightDir = new[] { new Color(1, 0.95f, 0.85f), new Color(0.3f, 0.3f, 0.5f) };

        GameObject car = Make("Car");
        // The car's box is 1 wide and 2 long, centred on the car.
        car.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        Move_Car mc = car.AddComponent<Move_Car>();
        gp.MC = mc;
        mc.UI = ui;
        mc.Road = lanes;
        // Lane 1 is Road[1], at x -1, the inner lane of the left side.
        mc.DirMove = 1;
        mc.scrollSpeed = 1;
        mc.roads_Matreral = new Material();
        mc.roads_MatreralCenter = new Material();
        mc.CG = Make("CG", car.transform);
        mc.CG.AddComponent<Animation>();
        ui.CarPost = Make("CarPost", mc.CG.transform).transform;
        ui.MatMasterCar = new Material();
        // Def, SmokeSuper and Wind_cg start off.
        mc.Def = Inactive(Make("Def", car.transform));
        mc.Smoke = Make("Smoke", car.transform, 0, -1);
        mc.Smoke.AddComponent<ParticleSystem>();
        mc.SmokeSuper = Inactive(Make("SmokeSuper", car.transform, 0, -1));
        mc.Wind_cg = Inactive(Make("Wind_cg", car.transform));
        mc.Image_cg = Make("Image_cg");
        mc.Image_cg.AddComponent<Animation>();

        // One Gen_Obs a side, on that side's two lanes, with trees beside the road.
        for (int side = 0; side < 2; side++)
        {
            Gen_Obs gen = Make("Gen_Obs" + side).AddComponent<Gen_Obs>();
            // Exactly one of L and R is true on each generator.
            gen.L = side == 0;
            gen.R = side == 1;
            gen.Roads = new[] { spawns[side * 2], spawns[side * 2 + 1] };
            // Tree posts stand at x -6 and 6, outside the shoulder lanes at -3 and 3.
            gen.Tree_Post = Make("TreePost" + side, null, side * 12 - 6, 30).transform;
        }

        gp.prefabsCoin = Item("Coin", 0);
        gp.prefabsOBS = new[] { Item("Obstacle", 1), Item("FuelCan", 3) };
        GameObject marker = Template(Make("CheckPoint", null, 0, 30));
        // The marker has no box, so it never triggers; its OBS_ type stays at the default -1,
        // making it scenery.
        marker.AddComponent<OBS_>()._objtext = Make("Text", marker.transform).AddComponent<TextMesh>();
        gp.prefabsOther = new[] { Item("TurboItem", 2), marker };
        GameObject tree = Template(Make("Tree"));
        // Trees have no box either and keep type -1.
        tree.AddComponent<OBS_>();
        gp.prefabsTree = new[] { tree };
        gp.prefabsText = Template(Make("PointText"));
        gp.prefabsText.AddComponent<TextMesh>();
        // The shadow text is a child of the template, so Prefab removes it from the loop as well,
        // and Instantiate copies it.
        Make("Shadow", gp.prefabsText.transform).AddComponent<TextMesh>();
        gp.prefabsEffect = Template(Make("EffectHit"));
        gp.prefabsEffectCoin = Template(Make("EffectCoin"));
        gp.prefabsEffectDead = Template(Make("EffectDead"));

        GameObject soundObj = Make("Sound");
        soundObj.AddComponent<AudioSource>();
        soundObj.AddComponent<Sound_>()._list = new SoundList_
        {
            _sound_Sfx_END = new AudioClip { name = "END" },
            _sound_Sfx_click = new AudioClip { name = "click" },
            _sound_Sfx_Turbo = new AudioClip { name = "Turbo" },
        };

        // The pages, each closed until OpenPage_ opens it, over the play HUD.
        OpenPage_ op = Make("UI Root").AddComponent<OpenPage_>();
        // The play page is not in pages, so OpenPage and ClosePage never hide it; only
        // OpenPlayPage turns it on.
        op.playPage = Inactive(Make("PlayPage", op.transform));
        ui._ui_LabelPoint = Label(op.playPage, "LabelPoint", "0");
        ui._ui_BarCoin = Label(op.playPage, "BarCoin", "0");
        ui._ui_BarHp = Make("BarHp", op.playPage.transform).AddComponent<UITexture>();
        ui._ui_BarSpeed = Make("BarSpeed", op.playPage.transform).AddComponent<UITexture>();
        GameObject menu = Inactive(Make("MenuPage", op.transform));
        GameObject pause = Inactive(Make("PausePage", op.transform));
        GameObject dead = Inactive(Make("DeadPage", op.transform));
        // Opening the dead page calls SetActive(true), which calls OnEnable here and so
        // _DeadPage.setBonus.
        _DeadPage deadPage = dead.AddComponent<_DeadPage>();
        deadPage._uiLabelPoint = Label(dead, "Point", "0");
        deadPage._uiLabelCoin = Label(dead, "Coin", "0");
        GameObject reborn = Inactive(Make("RebornPage", op.transform));
        _SpecialAds ads = reborn.AddComponent<_SpecialAds>();
        ads._uiLabelHead = Label(reborn, "Head", "Revive?");
        ads._uiLabelData = Label(reborn, "Data", "Watch an ad to go on with half fuel.");
        // The order must match PageType (MenuPage, PausePage, DeadPage, RebornPage), since
        // OpenPage indexes this array with (int)type.
        op.pages = new[] { menu, pause, dead, reborn };
    }
}
