// The player's part: each of the game's scenes built in code, as the Unity scenes would hold them.
// Sprites, clips and pictures are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ZALDATO;

/// <summary>
/// Builds each scene's object tree in code when that scene loads. Register hands one builder per
/// scene to Engine.AddScene, and each builder creates GameObjects with Make, attaches the game's
/// components and fills in their public fields the way a saved scene would. Small helpers share the
/// work: Off leaves an object inactive, Label adds a Text, and Blank makes a 4x4 sprite. Kit,
/// Canvas and Icons build the ad kit that both Loading and Demo use. Falling shapes come from the
/// ShapeCells table, where the first point of each entry is the rotation pivot and the rest are
/// block cells.
/// </summary>
public static class Scenes
{
    // Build order: DemoEx.CallNextScene loads index 1.
    public static void Register()
    {
        // Loading is registered first. Script.Run loads it by name when a script's first line is
        // not a scene line, so swapping these calls would shift every scene that is loaded by
        // index.
        Engine.AddScene("Loading", Loading);
        Engine.AddScene("Menu", Menu);
        Engine.AddScene("GamePlay", GamePlay);
        Engine.AddScene("Demo", Demo);
    }

    static void Loading()
    {
        var loading = Make("LoadingManager").AddComponent<LoadingManager>();
        loading.loadingSlider = Make("loadingSlider", loading.transform).AddComponent<Slider>();
        loading.loadingSlider.maxValue = 8;
        Make("ParsingLevel").AddComponent<ParsingLevel>();
        // Here the kit is only built and handed to ZALDATOInitAds; unlike Demo, this scene does
        // not place a copy of the kit itself.
        InitAds(Kit());
    }

    static void Menu()
    {
        var menu = Make("MenuManager").AddComponent<MenuManager>();
        menu.settingPanel = Make("settingPanel", menu.transform, typeof(PanelSettingZoom));
        menu.ratePanel = Make("ratePanel", menu.transform);
        // The menu's Managers object carries only an AudioManager. Managers.Awake therefore leaves
        // Game, Input, Grid and Spawner null in this scene, and Script.Screen checks for that
        // before drawing a board.
        Audio(Make("Managers", null, typeof(Managers)));
        var icons = Make("IconGameController");
        // The three icons are parented under the controller and start inactive.
        icons.AddComponent<IconGameController>().icons = Icons(icons.transform);
    }

    static void GamePlay()
    {
        var cam = Make("FixPossitionCam", null, typeof(Camera), typeof(FixPossitionCam));
        // The tag makes this camera Camera.main, which Script uses to turn object positions into
        // screen points for touch and click lines.
        cam.tag = "MainCamera";
        // For an orthographic camera this is half the visible height in world units, so the view
        // is 30 units tall.
        cam.GetComponent<Camera>().orthographicSize = 15;

        var gc = Make("GameController").AddComponent<GameController>();
        gc.iInGame_UI = Make("iInGame_UI", gc.transform);
        gc.txtScore = Label("txtScore", gc.iInGame_UI.transform, "0");
        gc.txtHighScore = Label("txtHighScore", gc.iInGame_UI.transform, "0");
        gc.txtLevel = Label("txtLevel", gc.iInGame_UI.transform, "1");
        gc.txtTimePlay = Label("txtTimePlay", gc.transform);
        // This is the same label as txtTimePlay, handed over as its GameObject.
        gc.txtObTimePlay = gc.txtTimePlay.gameObject;
        gc.gameOverPanel = Make("gameOverPanel", gc.transform);
        gc.pausePanel = Make("pausePanel", gc.transform, typeof(Animator), typeof(PausePanel));
        var zoom = gc.pausePanel.GetComponent<Animator>();
        // The zoom-in plays while the game is paused, and ends by calling SetStates.
        zoom.clips["ZoomIn"] = (0.3f, "SetStates", true);
        // PausePanel drives the same Animator that holds the ZoomIn clip.
        gc.pausePanel.GetComponent<PausePanel>().anim = zoom;

        // This Managers object holds every component Managers.Awake looks up, so all of its static
        // fields are set in this scene.
        var managers = Make("Managers", null, typeof(Managers));
        // GridManager.PlaceShape moves landed blocks under this holder.
        managers.AddComponent<GameManager>().blockHolder = Make("blockHolder", managers.transform).transform;
        Audio(managers);
        managers.AddComponent<InputManager>();
        managers.AddComponent<GridManager>();
        var spawn = managers.AddComponent<SpawnManager>();
        // One shape prefab is made per ShapeCells entry.
        spawn.shapeTypes = ShapeCells.Select(s => Shape(s.Key, s.Value)).ToArray();
        // This is the same Select over ShapeCells, so it matches shapeTypes in length and order;
        // each preview object is an inactive SpriteRenderer named "next" plus the shape key.
        spawn.shapeTypesBefore = ShapeCells.Select(s => Off(Make("next" + s.Key, managers.transform, typeof(SpriteRenderer)))).ToArray();
        Make("GamePlayState", managers.transform).AddComponent<GamePlayState>();

        var pool = Make("ObjectPooler").AddComponent<ObjectPooler>();
        // These names become the pool tags. GridManager asks for "ScoreShow (" plus the count of
        // cleared rows plus ")", so clearing 2 rows looks up "ScoreShow (2)". A tag not listed
        // here makes GetPooledObject return null.
        pool.objectsToPool = new[] { "ScoreShow (1)", "ScoreShow (2)", "ScoreShow (3)", "ScoreShow (4)", "ComboShow" }.Select(Popup).ToList();
        Make("TouchController").AddComponent<TouchController>();
        // The four buttons sit three units apart at y -7. Each has a 2x2 collider, so neighbours
        // leave a one-unit gap between them.
        TouchButton<BtnLeft>(1);
        TouchButton<BtnRight>(4);
        TouchButton<BtnDown>(7);
        TouchButton<BtnRotation>(10);
        // Both buttons get a BoxCollider2D, so a click line's Physics2D raycast can hit them.
        Make("BtnPause", null, typeof(BoxCollider2D), typeof(BtnPause)).transform.position = new Vector3(13, 18, 0);
        Make("BtnExit", null, typeof(BoxCollider2D), typeof(BtnExit)).transform.position = new Vector3(11, 18, 0);
    }

    static void Demo()
    {
        var kit = Kit();
        // The same kit prefab is handed to ZALDATOInitAds as well.
        InitAds(kit);
        // The kit placed in the scene, so ZALDATOScripts.THIS exists before DemoEx's Start.
        UnityEngine.Object.Instantiate(kit);
        var demo = Make("DemoEx").AddComponent<DemoEx>();
        demo.txtDisplay = Label("txtDisplay", demo.transform);
        demo.dropDownMenu = demo.gameObject.AddComponent<Dropdown>();
        demo.dropDownMenu.captionText = Label("captionText", demo.transform);
        // A choose line indexes this list: "choose DemoEx 2" sets value 2, which is "Show
        // Interstitial".
        demo.dropDownMenu.options = new List<string> { "Show Banner", "Hide Banner", "Show Interstitial", "Show Video Reward", "Facebook Login",
            "Share Feed", "Invite Friends", "Facebook Banner", "Facebook Interstitial", "Log App Event", "Unity Video", "More Games",
            "Show House Banner", "Hide House Banner", "House Interstitial" };
        // The chosen index is not passed to CallDropDownAction.
        demo.dropDownMenu.onValueChanged = value => demo.CallDropDownAction();
        // This canvas sits at the root, separate from the canvas built inside the kit.
        demo.gCanvasMoreGame = Canvas(null);
        demo.gBanner = Off(Make("gBanner", null, typeof(RectTransform), typeof(Image), typeof(GameItem), typeof(ResizeBanner)));
        demo.gBanner.GetComponent<GameItem>().adsType = ZALDATOCrossAds.ADS_TYPE.BANNER;
        ((RectTransform)demo.gBanner.transform).sizeDelta = new Vector2(728, 90);
        demo.gIcons = Icons(demo.transform);

        var board = Off(Make("FBLeaderBoard", null, typeof(ScrollRect), typeof(FBLeaderBoard))).GetComponent<FBLeaderBoard>();
        board.scrollRect = board.GetComponent<ScrollRect>();
        // The row prefab gets avatar, name, score and rank children below; it starts inactive.
        board.gInstance = Engine.Prefab(Off(Make("row", null, typeof(Image))));
        Make("avatar", board.gInstance.transform, typeof(Image));
        Label("name", board.gInstance.transform);
        Label("score", board.gInstance.transform);
        Label("rank", board.gInstance.transform);
        board.spr1 = Blank("gold");
        board.spr2 = Blank("silver");
        board.spr3 = Blank("bronze");
        board.spr4 = Blank("plain");
    }

    // The kit prefab that ZALDATOInitAds instantiates.
    static GameObject Kit()
    {
        var kit = Engine.Prefab(Make("ZALDATO", null, typeof(ZALDATOScripts)));
        kit.AddComponent<AdmobAds>().txtDisplay = Label("txtDisplay", kit.transform);
        var fb = kit.AddComponent<IMOFB>();
        fb.fbBannerID = "FB_BANNER_PLACEMENT_ID";
        fb.fbInterestitialID = "FB_INTERSTITIAL_PLACEMENT_ID";
        kit.AddComponent<ZALDATOUnityAds>().adsKey = "UNITY_GAME_ID";
        kit.AddComponent<FBController>();
        // The canvas is parented to the kit, so each copy of the kit carries its own.
        // ZALDATOScripts.ShowOnCanvas turns its children on by index.
        kit.GetComponent<ZALDATOScripts>().gCanvasMoreGame = Canvas(kit.transform);
        return kit;
    }

    static void InitAds(GameObject kit)
    {
        var init = Make("ZALDATOInitAds").AddComponent<ZALDATOInitAds>();
        init.zaldato = kit;
        init.admobBannerID = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_ID";
        init.admobInterstitialID = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_UNIT_ID";
        init.admobVideoID = "ca-app-pub-XXXXXXXXXXXXXXXX/REWARDED_UNIT_ID";
        init.facebookBannerID = "FB_BANNER_PLACEMENT_ID";
        init.facebookInterstitialID = "FB_INTERSTITIAL_PLACEMENT_ID";
        init.unityID = "UNITY_GAME_ID";
        init.GameID = "91";
        init.GamePackage = "com.example.blocks";
        init.isPortrait = true;
        init.isShowBannerBottom = true;
        init.gIcons = Icons(init.transform);
    }

    // CanvasMoreGame: 0 background, 1 more-games panel, 2 house interstitial, 3 close button.
    static GameObject Canvas(Transform parent)
    {
        var canvas = Off(Make("CanvasMoreGame", parent, typeof(RectTransform), typeof(CanvasScaler), typeof(CanvasMoreGame)));
        Make("background", canvas.transform, typeof(Image));
        // The children are created in the index order the canvas relies on. Adding a child before
        // closeButton would shift the indices that ZALDATOScripts.ShowOnCanvas uses.
        var more = Off(Make("MoreGameController", canvas.transform, typeof(MoreGameController))).GetComponent<MoreGameController>();
        more.gMoreGameCanvas = canvas;
        // The item prefab is made at the root, not under the canvas, so it does not count among
        // the canvas's children.
        more.gItem = Engine.Prefab(Make("GameItem", null, typeof(GameItem)));
        more.gItem.GetComponent<GameItem>().adsType = ZALDATOCrossAds.ADS_TYPE.MOREGAME;
        Make("image", more.gItem.transform, typeof(Image));
        Make("frame", more.gItem.transform, typeof(Image));
        Label("title", more.gItem.transform);
        // This second GameItem has the same name as the prefab but is child 2 of the canvas.
        Off(Make("GameItem", canvas.transform, typeof(Image), typeof(GameItem))).GetComponent<GameItem>().adsType = ZALDATOCrossAds.ADS_TYPE.INTERESTITIAL;
        Off(Make("closeButton", canvas.transform, typeof(Image)));
        return canvas;
    }

    /// <summary>
    /// Makes exactly three inactive icons under the given parent, each marked as an ICON ad item.
    /// </summary>
    static GameObject[] Icons(Transform parent) => Enumerable.Range(0, 3).Select(i =>
    {
        var icon = Off(Make("Icon" + i, parent, typeof(Image), typeof(GameItem)));
        icon.GetComponent<GameItem>().adsType = ZALDATOCrossAds.ADS_TYPE.ICON;
        return icon;
    }).ToArray();

    /// <summary>
    /// Menu and GamePlay both use this. The three sources become children of the Managers object,
    /// and the clips carry only a name.
    /// </summary>
    static void Audio(GameObject managers)
    {
        var audio = managers.AddComponent<AudioManager>();
        audio.soundSource = Make("soundSource", managers.transform).AddComponent<AudioSource>();
        audio.soundSource2 = Make("soundSource2", managers.transform).AddComponent<AudioSource>();
        audio.musicSource = Make("musicSource", managers.transform).AddComponent<AudioSource>();
        audio.gameMusic = new AudioClip { name = "gameMusic" };
        audio.uiClick = new AudioClip { name = "uiClick" };
        audio.levelUp = new AudioClip { name = "levelUp" };
    }

    // Block cells of each shape about its spawn point, and the pivot it turns about.
    static readonly Dictionary<string, Vector2[]> ShapeCells = new Dictionary<string, Vector2[]>
    {
        ["I"] = Cells(0.5f, 0.5f, -1, 0, 0, 0, 1, 0, 2, 0),
        ["O"] = Cells(0.5f, 0.5f, 0, 0, 1, 0, 0, 1, 1, 1),
        ["T"] = Cells(0, 0, -1, 0, 0, 0, 1, 0, 0, 1),
        ["S"] = Cells(0, 0, -1, 0, 0, 0, 0, 1, 1, 1),
        ["Z"] = Cells(0, 0, -1, 1, 0, 1, 0, 0, 1, 0),
        ["J"] = Cells(0, 0, -1, 1, -1, 0, 0, 0, 1, 0),
        ["L"] = Cells(0, 0, -1, 0, 0, 0, 1, 0, 1, 1),
    };

    /// <summary>
    /// Reads the values in pairs, so Cells(0, 0, -1, 0, 0, 0, 1, 0, 0, 1) gives the pivot (0,0) and
    /// blocks (-1,0), (0,0), (1,0) and (0,1). With an odd count, integer division drops the last
    /// value.
    /// </summary>
    static Vector2[] Cells(params float[] v) => Enumerable.Range(0, v.Length / 2).Select(i => new Vector2(v[2 * i], v[2 * i + 1])).ToArray();

    static GameObject Shape(string name, Vector2[] cells)
    {
        var shape = Engine.Prefab(Make(name, null, typeof(TetrisShape), typeof(ShapeMovementController)));
        // This is the spawn point. For T, the blocks land at x 3 to 5 and y 22 to 23, inside a
        // board of 10 columns and rows 0 to 24.
        shape.transform.position = new Vector3(4, 22, 0);
        var move = shape.GetComponent<ShapeMovementController>();
        shape.GetComponent<TetrisShape>().movementController = move;
        move.rotationPivot = Make("pivot", shape.transform).transform;
        move.rotationPivot.localPosition = cells[0];
        foreach (var cell in cells.Skip(1))
        {
            var block = Make("block", shape.transform, typeof(SpriteRenderer));
            block.transform.localPosition = cell;
            block.GetComponent<SpriteRenderer>().sprite = Blank(name);
        }
        return shape;
    }

    static GameObject Popup(string tag)
    {
        // The prefab starts inactive. Its tag below equals its name, which is how ObjectPooler
        // finds it by tag.
        var popup = Engine.Prefab(Off(Make(tag, null, typeof(Animator), typeof(Text), typeof(ScoreShow), typeof(OffObject))));
        popup.tag = tag;
        popup.GetComponent<ScoreShow>().anim = popup.GetComponent<Animator>();
        popup.GetComponent<ScoreShow>().txtScoreShow = popup.GetComponent<Text>();
        popup.GetComponent<OffObject>().timerOff = 1;
        return popup;
    }

    // A touch button below the board, with its icon and on/off sprites.
    static void TouchButton<T>(float x) where T : MonoBehaviour
    {
        var button = Make(typeof(T).Name, null, typeof(Image), typeof(BoxCollider2D), typeof(T));
        button.tag = "InTouch";
        button.transform.position = new Vector3(x, -7, 0);
        button.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
        // dynamic binds these fields by name at run time. Every T passed here needs imaIc, spOn,
        // spOff, spIcOn and spIcOff, or a runtime binder exception is thrown.
        dynamic script = button.GetComponent<T>();
        script.imaIc = Make("icon", button.transform).AddComponent<Image>();
        script.spOn = Blank("on");
        script.spOff = Blank("off");
        script.spIcOn = Blank("iconOn");
        script.spIcOff = Blank("iconOff");
    }

    static GameObject Make(string name, Transform parent = null, params Type[] types)
    {
        var go = new GameObject(name, types);
        // Passing false keeps the object's local position, rotation and scale as they are when it
        // is parented.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The sprite covers the whole 4x4 texture with its pivot in the centre; the name is set on the
    /// texture, not on the sprite.
    /// </summary>
    static Sprite Blank(string name) => Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
}
