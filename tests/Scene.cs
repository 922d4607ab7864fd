/*
 * Builds the game's scene by hand on the test host and steps its frames. H resets the host, every
 * Singleton<> instance and one static flag, and makes scene objects, prefab assets and panels
 * whose public fields it fills by reflection. Game registers the level, skin and shop item prefabs
 * under their resource paths, builds player, joystick, UI pool and panels under one inactive root,
 * wires the panel references and adds the level controller last. Nothing runs until Start
 * activates the root; Play then leaves the menu. The assembly attribute runs tests one at a time,
 * as they share this static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds what the game's scene and prefabs hold, as Unity would load them, and runs frames.</summary>
public static class H
{
    /// <summary>A clean host, its own save folder, and the game's static state as at a new start.</summary>
    public static void Fresh()
    {
        // Each call gets a new GUID folder under the temp path, so saves from one test never reach
        // the next.
        UnityHost.Reset(Path.Combine(Path.GetTempPath(), "ylzj-tests", Guid.NewGuid().ToString()));
        // Matches only types whose direct base is a constructed Singleton<>; a static field
        // belongs to each closed generic type, so nulling its private instance makes the next
        // Instance call build a new object.
        foreach (Type t in typeof(Const).Assembly.GetTypes().Where(t => t.BaseType is { IsGenericType: true } b && b.GetGenericTypeDefinition() == typeof(Singleton<>)))
            t.BaseType.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        // A plain static field, outside the singletons, so it is cleared separately.
        YLZJ_GameLoder.isOpenRedPacket = false;
    }

    /// <summary>
    /// Read through Instance on every access, so after Fresh it returns the new manager's data.
    /// </summary>
    public static YLZJ_GameData Data => Singleton<YLZJ_DataManager>.Instance.data;

    public static void Frames(int count, float delta = 1f / 60)
    {
        // Each step is one host frame of delta seconds; Frames(12, 0.03f) advances 0.36 s.
        for (int i = 0; i < count; i++) UnityHost.Frame(delta);
    }

    public static GameObject Obj(string name, Transform parent, params Type[] components) => Make(name, parent, false, components);
    public static GameObject Ui(string name, Transform parent, params Type[] components) => Make(name, parent, true, components);

    static GameObject Make(string name, Transform parent, bool ui, Type[] components)
    {
        // UI objects get their RectTransform at creation.
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // Passing false keeps local position, rotation and scale. An object with no parent starts
        // inactive, so its components run only once activated, which Game.Start relies on for the
        // root.
        if (parent != null) go.transform.SetParent(parent, false);
        else go.SetActive(false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>A prefab asset, built under an asset root so that its components never run.</summary>
    public static GameObject Prefab(string name, bool ui, params Type[] components)
    {
        var go = UnityHost.Asset(ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name));
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// A panel with its inspector fields filled: each Button has an Image child and a Text child, each
    /// Text, Image or Transform field its own child, each GameObject field a child holding three
    /// children of one child each.
    /// </summary>
    public static T Panel<T>(Transform parent, bool active = false) where T : Component
    {
        GameObject go = Ui(typeof(T).Name, parent);
        // Most panels start hidden; only those asked for are active.
        go.SetActive(active);
        var panel = go.AddComponent<T>();
        // DeclaredOnly takes just the fields declared on T, so inherited public fields stay unset,
        // as do fields of any type not handled below.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (f.FieldType == typeof(Button))
            {
                // The Image sits on the Button object; on is child 0 and the label child 1, which
                // the skin tests read for the buy button's text color.
                GameObject b = Ui(f.Name, go.transform, typeof(Image), typeof(Button));
                Ui("on", b.transform, typeof(Image));
                Ui("label", b.transform, typeof(Text));
                f.SetValue(panel, b.GetComponent<Button>());
            }
            else if (f.FieldType == typeof(Text) || f.FieldType == typeof(Image))
                f.SetValue(panel, Ui(f.Name, go.transform, f.FieldType).GetComponent(f.FieldType));
            else if (f.FieldType == typeof(Transform))
                f.SetValue(panel, Ui(f.Name, go.transform).transform);
            else if (f.FieldType == typeof(GameObject))
            {
                GameObject g = Ui(f.Name, go.transform);
                // Holder i wraps child i, so an entry is reached as GetChild(i).GetChild(0), as
                // the HUD test does with ImgStars.
                for (int i = 0; i < 3; i++) Ui("child" + i, Ui("holder" + i, g.transform).transform);
                f.SetValue(panel, g);
            }
        }
        return panel;
    }

    public static Collider Box(GameObject go, float size, bool trigger = false)
    {
        // A cube collider with edges of the given size, a trigger only when asked.
        var c = go.AddComponent<Collider>();
        c.size = Vector3.one * size;
        c.isTrigger = trigger;
        return c;
    }
}

/// <summary>The game scene (YLZJGameScence): camera, UI panels, level controller, player and joystick,
/// with the prefabs that Resources and the UI pool serve.</summary>
public class Game
{
    /// <summary>
    /// Parent of every scene object; inactive until Start.
    /// </summary>
    public GameObject root;
    public YLZJ_GameCol gameCol;
    public YLZJ_PlayerCol player;
    public ETCJoystick joystick;
    public YLZJ_MainPanelCol main;
    public YLZJ_GamePanelCol hud;
    public YLZJ_SetPanelCol set;
    public YLZJ_AllSkinPanelCol shop;
    public YLZJ_CarPanelCol cars;
    public YLZJ_PackPanelCol packs;
    public YLZJ_PlayerPanelCol players;
    public YLZJ_PausePanel pause;
    public YLZJ_PassPanel pass;
    public YLZJ_PassUnlcokPanelCol prize;
    public YLZJ_ShiYongSkinPanelCol trial;
    public YLZJ_FailPanel fail;
    public YLZJ_RevivePanel revive;
    public RedPacketPanelCol red;
    public OpendRedPacketPanelCol opened;
    public TiXianPanelCol withdraw;

    /// <summary>The level prefab: items in a row along +z from the start, one guard far off, the car at x = 30.</summary>
    public static GameObject Level(int items = 10)
    {
        // Built as an asset, so its components run only in the copy the game makes.
        GameObject level = H.Prefab("Level", false);
        GameObject absorbables = H.Obj("Absorbables", level.transform);
        for (int i = 0; i < items; i++)
        {
            GameObject item = H.Obj("Item" + i, absorbables.transform, typeof(Renderer), typeof(YLZJ_AbsorbableCol));
            item.tag = "Absorbable";
            // Items step 0.5 along z from 1, so ten items reach z = 5.5, ahead of a player at the
            // origin; each scores 2 and has a 0.4 trigger box.
            item.transform.localPosition = new Vector3(0, 0.5f, 1 + i * 0.5f);
            item.GetComponent<YLZJ_AbsorbableCol>().Score = 2;
            H.Box(item, 0.4f, true);
        }
        GameObject guard = H.Obj("Guard", H.Obj("Enemys", level.transform).transform, typeof(YLZJ_EnemyCol));
        // The guard stands 40 units to the side with a solid box, away from the item row.
        guard.transform.localPosition = new Vector3(-40, 0.5f, 0);
        H.Box(guard, 1);
        GameObject hb = H.Obj("HB", H.Obj("HBs", level.transform).transform);
        hb.tag = "HB";
        // HB sits 30 units behind the start, also a trigger.
        hb.transform.localPosition = new Vector3(0, 0.5f, -30);
        H.Box(hb, 0.5f, true);
        H.Obj("CarPos", level.transform).transform.localPosition = new Vector3(30, 0, 0);
        H.Obj("PlayerPos", level.transform);
        return level;
    }

    public static void RegisterPrefabs(GameObject level)
    {
        // The same prefab serves every level from 1 to maxLV, so each level has this layout.
        for (int lv = 1; lv <= Singleton<Const>.Instance.maxLV; lv++) UnityHost.Register("Levels/Level" + lv, level);
        for (int i = 0; i < 6; i++)
        {
            // Skins are named by index, so a copy of skin 3 is called Car3(Clone) or
            // Player3(Clone), names the tests compare.
            GameObject car = H.Prefab("Car" + i, false);
            car.tag = "Car";
            H.Box(car, 2);
            UnityHost.Register("Skins/Car/" + i, car);
            UnityHost.Register("Skins/Player/" + i, H.Prefab("Player" + i, false, typeof(Animator)));
        }
        UnityHost.Register("UI/CarItem", SkinItem(typeof(CarItemCol), 1));
        UnityHost.Register("UI/PackItem", SkinItem(typeof(PackItemCol), 0));
        UnityHost.Register("UI/PlayerSkinItem", SkinItem(typeof(PlayerItemCol), 0));
    }

    /// <summary>A shop entry: the icon at iconIndex, the lock after it, the timer badge (with its text as child 1) last.</summary>
    static GameObject SkinItem(Type item, int iconIndex)
    {
        // Child order for a car item is bg 0, icon 1, lock 2, timer 3; for the others icon 0, lock
        // 1, timer 2. Inside the timer the text is child 1.
        GameObject prefab = H.Prefab("Item", true, typeof(Image), typeof(Button), item);
        if (iconIndex == 1) H.Ui("bg", prefab.transform, typeof(Image));
        H.Ui("icon", prefab.transform, typeof(Image));
        H.Ui("lock", prefab.transform);
        GameObject timer = H.Ui("timer", prefab.transform);
        H.Ui("bg", timer.transform);
        H.Ui("txt", timer.transform, typeof(Text));
        return prefab;
    }

    public Game(GameObject level = null)
    {
        // Prefabs are registered before any scene object exists, so loads made when the scene
        // starts find them.
        RegisterPrefabs(level ?? Level());
        root = H.Obj("Scene", null);
        GameObject cam = H.Obj("Main Camera", root.transform, typeof(Camera));
        cam.tag = "MainCamera";
        var uiCamera = H.Obj("UICamera", root.transform, typeof(Camera)).GetComponent<Camera>();

        GameObject playerGo = H.Obj("Player", root.transform);
        // The player has a trigger box of size 1; its Box child with the second Animator starts
        // hidden.
        H.Box(playerGo, 1, true);
        GameObject model = H.Obj("Model", playerGo.transform, typeof(Animator));
        GameObject box = H.Obj("Box", playerGo.transform, typeof(Animator));
        box.SetActive(false);
        player = playerGo.AddComponent<YLZJ_PlayerCol>();
        player.playerAnimator = model.GetComponent<Animator>();
        player.xiangZiAnimator = box.GetComponent<Animator>();
        player.packPos = H.Obj("PackPos", playerGo.transform).transform;

        Transform canvas = H.Ui("Canvas", root.transform).transform;
        joystick = H.Ui("Joystick", canvas, typeof(ETCJoystick)).GetComponent<ETCJoystick>();
        joystick.directTransform = playerGo.transform;
        // The joystick moves the player's transform and reports the start and end of movement to
        // the player.
        joystick.onMoveStart.AddListener(player.OnMonveStart);
        joystick.onMoveEnd.AddListener(player.OnMonveEnd);
        player._etcJoystick = joystick;

        // The pool under the canvas serves txtScore copies and is registered as UIPool in
        // PoolManager.Pools.
        var pool = new PathologicalGames.SpawnPool(H.Ui("UIPool", canvas).transform);
        pool.Add("txtScore", H.Prefab("txtScore", true, typeof(Text), typeof(YLZJ_TxtScoreCol)).transform);
        PathologicalGames.PoolManager.Pools["UIPool"] = pool;

        // Only main, red, opened and withdraw are built active; the three shop pages sit under the
        // shop panel.
        main = H.Panel<YLZJ_MainPanelCol>(canvas, true);
        hud = H.Panel<YLZJ_GamePanelCol>(canvas);
        // Panel leaves GameObject fields as plain objects, so imgZhiShi gets its CarDirectTipCol
        // here.
        hud.imgZhiShi.AddComponent<CarDirectTipCol>();
        set = H.Panel<YLZJ_SetPanelCol>(canvas);
        shop = H.Panel<YLZJ_AllSkinPanelCol>(canvas);
        cars = H.Panel<YLZJ_CarPanelCol>(shop.transform);
        packs = H.Panel<YLZJ_PackPanelCol>(shop.transform);
        players = H.Panel<YLZJ_PlayerPanelCol>(shop.transform);
        pause = H.Panel<YLZJ_PausePanel>(canvas);
        pass = H.Panel<YLZJ_PassPanel>(canvas);
        prize = H.Panel<YLZJ_PassUnlcokPanelCol>(canvas);
        trial = H.Panel<YLZJ_ShiYongSkinPanelCol>(canvas);
        fail = H.Panel<YLZJ_FailPanel>(canvas);
        revive = H.Panel<YLZJ_RevivePanel>(canvas);
        red = H.Panel<RedPacketPanelCol>(canvas, true);
        opened = H.Panel<OpendRedPacketPanelCol>(canvas, true);
        withdraw = H.Panel<TiXianPanelCol>(canvas, true);
        foreach (Transform types in new[] { red.RedPacketTypes, opened.RedPacketTypes })
            for (int i = 0; i < 3; i++) H.Ui("type" + i, types);
        // Four amount buttons under TXJEBtns, each holding a txtMoney Text.
        for (int i = 0; i < 4; i++) H.Ui("txtMoney", H.Ui("amount" + i, withdraw.TXJEBtns).transform, typeof(Text));

        // Fills the cross references the panels use to open one another.
        main.GamePanel = hud.gameObject; main.SetPanel = set.gameObject; main.SkinPanel = shop.gameObject;
        hud.PausePanel = pause.gameObject; hud.PassPanel = pass.gameObject; hud.FailPanel = fail.gameObject; hud.RevivePanel = revive.gameObject;
        shop.CarPanel = cars.gameObject; shop.PackPanel = packs.gameObject; shop.PlayerPanel = players.gameObject;
        pass.PassUnlockPanel = prize.gameObject; pass.ShiYongPanel = trial.gameObject;

        // The level controller comes last and gets the player and UI camera before Start runs it.
        gameCol = H.Obj("GameCol", root.transform, typeof(YLZJ_GameCol)).GetComponent<YLZJ_GameCol>();
        gameCol.player = playerGo;
        gameCol.UICamera = uiCamera;
    }

    /// <summary>Loads the scene: activates it and runs the first frame.</summary>
    public Game Start()
    {
        root.SetActive(true);
        H.Frames(1);
        return this;
    }

    /// <summary>Leaves the main menu for the HUD, as the menu's play button does.</summary>
    public Game Play()
    {
        // Calls the handler directly; one frame then lets the HUD start.
        main.PlayBtnDown();
        H.Frames(1);
        return this;
    }

    /// <summary>Holds the joystick in a direction for a number of frames.</summary>
    public void Move(float x, float z, int frames)
    {
        // The stick holds its value until changed, so movement continues through every frame.
        joystick.stick = new Vector2(x, z);
        H.Frames(frames);
    }

    public void Stop()
    {
        // One frame at zero stick lets the end of movement register.
        joystick.stick = Vector2.zero;
        H.Frames(1);
    }

    /// <summary>
    /// First entry of gameCol.Enemys; the default level has one guard.
    /// </summary>
    public GameObject Guard => gameCol.Enemys[0];
}
