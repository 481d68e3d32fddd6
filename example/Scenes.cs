// The host's part, in place of the Unity editor's scene and prefab files: builds the five scenes
// in build order and the prefabs, with the objects and public fields the scripts use. Art is blank.
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;

/// <summary>
/// The scene methods below are handed to Host.AddScene as delegates and read the prefab fields when
/// they run, so Register must be called before any scene is loaded. Game.Start does this by calling
/// Register just before Host.LoadScene(0).
/// </summary>
public static class Scenes
{
    /// <summary>The buttons of the loaded scene, by the name the player clicks.</summary>
    public static readonly Dictionary<string, Action> Buttons = new Dictionary<string, Action>();

    /// <summary>The loaded scene's input field and what its submit calls.</summary>
    public static TMP_InputField InputField;
    /// <summary>
    /// Set only together with InputField, in Field. The type command writes the field's text first
    /// and then calls this.
    /// </summary>
    public static Action Submit;

    /// <summary>
    /// Prefab templates that Register fills. Scene builders hand them to scripts as fields, and
    /// BasicWalls reads scoreOrb, so these must be set before those builders run.
    /// </summary>
    static GameObject tile, scoreOrb, projectile, jumpProgress, mapPoint;

    public static void Register()
    {
        tile = Host.Prefab(Tile);
        // scoreOrb is assigned here, ahead of the BasicWalls prefab built below. BasicWalls copies
        // this field into the wall's scoreOrb, which would be null if that prefab were built
        // first.
        scoreOrb = Host.Prefab(ScoreOrb);
        projectile = Host.Prefab(Projectile);
        jumpProgress = Host.Prefab(JumpProgress);
        mapPoint = Host.Prefab(MapPoint);
        // Only these five prefabs are registered under a name. Tile, projectile, jumpProgress and
        // mapPoint reach scripts only through the fields set in the scene builders.
        Host.AddResource("scoreOrb", scoreOrb);
        Host.AddResource("basicWalls", Host.Prefab(BasicWalls));
        Host.AddResource("crusher", Host.Prefab(Crusher));
        Host.AddResource("growBomb", Host.Prefab(GrowBomb));
        Host.AddResource("spikeBomb", Host.Prefab(SpikeBomb));

        // The order of these calls is the build order Host.LoadScene indexes by, so intro is scene
        // 0, the one Game.Start loads.
        Host.AddScene("intro", Intro);
        Host.AddScene("levelSelect", LevelSelect);
        Host.AddScene("menu", Menu);
        Host.AddScene("sss", Arena);
        Host.AddScene("loseScreen", LoseScreen);
    }

    // ─── Helpers ───────────────────────────────────────────────────────────

    static GameObject Obj(string name, Transform parent = null, Vector3? position = null, Vector3? scale = null)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the local position and scale, so both are relative to the
        // parent. A null position gives zero and a null scale gives one.
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = position ?? Vector3.zero;
        go.transform.localScale = scale ?? Vector3.one;
        return go;
    }

    static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    static GameObject Box(string name, Transform parent = null, Vector3? position = null)
    {
        // Each box gets a new material named after the object, so no two boxes share one.
        GameObject go = Obj(name, parent, position);
        Add<MeshRenderer>(go).sharedMaterial = Mat(name);
        Add<BoxCollider>(go);
        return go;
    }

    static GameObject MainCamera()
    {
        GameObject cam = Obj("Main Camera");
        // The MainCamera tag is what Camera.main looks for.
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        return cam;
    }

    static Material Mat(string name) => new Material(Shader.Find("Standard")) { name = name };

    /// <summary>
    /// T chooses between the TextMeshPro world-space text and the TextMeshProUGUI interface text.
    /// Game.Show lists both, since it looks for any TMP_Text.
    /// </summary>
    static T Text<T>(string name, string text, Transform parent = null) where T : TMP_Text
    {
        T t = Add<T>(Obj(name, parent));
        t.text = text;
        return t;
    }

    static TextAsset Data(string file)
    {
        using Stream s = typeof(dataManager).Assembly.GetManifestResourceStream(file);
        return new TextAsset(new StreamReader(s).ReadToEnd());
    }

    static GameObject Loader()
    {
        // Every scene that needs a LevelLoader builds its own, with a Crossfade child carrying the
        // Animator.
        LevelLoader loader = Add<LevelLoader>(Obj("LevelLoader"));
        loader.crossFade = Obj("Crossfade", loader.transform);
        Add<Animator>(loader.crossFade);
        return loader.gameObject;
    }

    static TMP_InputField Field(string name, Action submit)
    {
        // InputField and Submit are static and single, so a scene can drive only one field. A
        // second call to Field would replace the first one's submit.
        InputField = Add<TMP_InputField>(Obj(name));
        InputField.textComponent = Text<TextMeshProUGUI>(name + "Text", "", InputField.transform);
        InputField.text = "";
        Submit = submit;
        return InputField;
    }

    static void NewScene()
    {
        // Called first by every scene builder, so buttons and the submit action of the previous
        // scene cannot be triggered after a switch.
        Buttons.Clear();
        InputField = null;
        Submit = null;
    }

    // ─── Scenes ────────────────────────────────────────────────────────────

    static void Intro()
    {
        // The three status labels start at "default" text.
        NewScene();
        dataManager data = Add<dataManager>(Obj("dataManager"));
        data.levelsJSON = Data("levels.json");
        data.presetsJSON = Data("presets.json");
        data.controlsJSON = Data("controls.json");
        data.textPresetStatus = Text<TextMeshProUGUI>("PresetStatus", "PRESET DATA: default");
        data.textLevelStatus = Text<TextMeshProUGUI>("LevelStatus", "LEVELS DATA: default");
        data.textControlsStatus = Text<TextMeshProUGUI>("ControlsStatus", "CONTROLS DATA: default");
        Add<SettingsScript>(Obj("SettingsScript"));

        IntroController intro = Add<IntroController>(Obj("IntroController"));
        intro.levelLoader = Loader();
        intro.textSaveStatus = Text<TextMeshProUGUI>("SaveStatus", "");
        // The cast succeeds because Field builds the text component as a TextMeshProUGUI. The
        // method group binds submitCommandLine to this intro object now.
        intro.commandLine = (TextMeshProUGUI)Field("CommandLine", intro.submitCommandLine).textComponent;
        Buttons["StartGame"] = intro.StartGame;
    }

    static void LevelSelect()
    {
        NewScene();
        // The Player object carries levelSelectScript, and the info screen below is given it as
        // playerObj.
        GameObject player = Obj("Player");
        levelSelectScript select = Add<levelSelectScript>(player);
        select.mapPoint = mapPoint;
        select.levelLoader = Loader();
        select.marker = Obj("Marker");
        // The four path markers are world-space TextMeshPro labels; only their GameObjects are
        // handed to the script.
        select.markerPosX = Text<TextMeshPro>("MarkerPosX", "path +X").gameObject;
        select.markerNegX = Text<TextMeshPro>("MarkerNegX", "path -X").gameObject;
        select.markerPosZ = Text<TextMeshPro>("MarkerPosZ", "path +Z").gameObject;
        select.markerNegZ = Text<TextMeshPro>("MarkerNegZ", "path -Z").gameObject;

        levelSelectInfoScreen info = Add<levelSelectInfoScreen>(Obj("InfoScreen"));
        info.playerObj = player;
        info.textLevelTitle = Text<TextMeshPro>("LevelTitle", "", info.transform);
        info.textLevelDescrip = Text<TextMeshPro>("LevelDescription", "", info.transform);
        info.playerInfo = Obj("PlayerInfo", info.transform);
        info.textPersonalBest = Text<TextMeshPro>("PersonalBest", "", info.playerInfo.transform);
        info.textNumRuns = Text<TextMeshPro>("NumRuns", "", info.playerInfo.transform);
        // The same InfoScreen object is also given to the camera as infoBoard.
        select.infoScreen = info.gameObject;

        GameObject cam = MainCamera();
        LevelSelectCamera look = Add<LevelSelectCamera>(cam);
        look.target = player.transform;
        look.pivot = Obj("Pivot").transform;
        // The camera gets the very LevelLoader object built for select, not a second loader.
        look.LevelLoader = select.levelLoader;
        // The same three numbers are given to the arena's CameraController.
        look.rotateSpeed = 5;
        look.maxViewAngle = 45;
        look.minViewAngle = 30;
        look.infoBoard = info.gameObject;
        select.camera = cam;
    }

    static void Menu()
    {
        NewScene();
        MainMenuScript menu = Add<MainMenuScript>(Obj("MainMenu"));
        menu.filePresetDefault = Data("presetDefault.txt");
        menu.filePreset1 = Data("preset1.txt");
        menu.filePreset2 = Data("preset2.txt");
        menu.filePreset3 = Data("preset3.txt");
        menu.filePreset4 = Data("preset4.txt");
        menu.textCurrentPresetLabel = Text<TextMeshProUGUI>("CurrentPreset", "");
        menu.textPresetContents = Text<TextMeshProUGUI>("PresetContents", "");

        // terminal is declared before Field because the lambda must name it, while the component
        // can only be added to the object that Field creates. The lambda reads the variable at
        // submit time, when it is already assigned.
        menuInputTerminalController terminal = null;
        TMP_InputField field = Field("Terminal", () => terminal.submitTerminal());
        terminal = Add<menuInputTerminalController>(field.gameObject);
        // This is the text child that Field made, not the field object itself.
        terminal.terminalInputField = field.textComponent.gameObject;
        terminal.MainMenu = menu.gameObject;
        Buttons["PlayGame"] = menu.PlayGame;
    }

    static void Arena()
    {
        NewScene();
        GameObject loader = Loader();
        eventManager events = Add<eventManager>(Obj("EventManager"));

        // The player starts at y 10, above the origin.
        GameObject player = Obj("Player", null, new Vector3(0, 10, 0));
        Add<CharacterController>(player);
        PlayerController control = Add<PlayerController>(player);
        control.eventManager = events;
        // Each side sensor sits 0.6 out along its axis and is only 0.3 thick along that axis, 1.4
        // tall and 0.8 wide.
        control.sensorPosX = Sensor("sensor +X", player, new Vector3(0.6f, 0, 0), new Vector3(0.3f, 1.4f, 0.8f));
        control.sensorNegX = Sensor("sensor -X", player, new Vector3(-0.6f, 0, 0), new Vector3(0.3f, 1.4f, 0.8f));
        control.sensorPosZ = Sensor("sensor +Z", player, new Vector3(0, 0, 0.6f), new Vector3(0.8f, 1.4f, 0.3f));
        control.sensorNegZ = Sensor("sensor -Z", player, new Vector3(0, 0, -0.6f), new Vector3(0.8f, 1.4f, 0.3f));
        // With side false the bottom sensor gets no PlayerSensorScript and is not stored on the
        // controller. It is only a trigger collider, 1 unit below the player.
        Sensor("sensor bottom", player, new Vector3(0, -1, 0), new Vector3(0.8f, 0.3f, 0.8f), false);
        control.projectile = projectile;
        control.projectileContainer = Obj("Projectiles");
        // This one OrbHolder object is shared; ScoreController receives it as well.
        control.orbHolder = Obj("OrbHolder");
        control.hoverCube = Obj("HoverCube");
        Add<MeshRenderer>(control.hoverCube);

        GameObject cam = MainCamera();
        CameraController follow = Add<CameraController>(cam);
        follow.target = player.transform;
        follow.pivot = Obj("Pivot").transform;
        follow.LevelLoader = loader;
        follow.rotateSpeed = 5;
        follow.maxViewAngle = 45;
        follow.minViewAngle = 30;
        control.camera = cam;

        ScoreController score = Add<ScoreController>(Obj("ScoreController"));
        score.topText = Text<TextMeshPro>("ScoreTop", "").gameObject;
        score.bottomText = Text<TextMeshPro>("ScoreBottom", "").gameObject;
        score.leftText = Text<TextMeshPro>("ScoreLeft", "").gameObject;
        score.rightText = Text<TextMeshPro>("ScoreRight", "").gameObject;
        // Unlike most objects here, the backboard is given a scale, 20 by 5 by 1.
        score.backboard = Obj("Backboard", null, null, new Vector3(20, 5, 1));
        score.scoreOrb = scoreOrb;
        score.orbHolder = control.orbHolder;
        score.player = player;
        score.scoreGUI = Text<TextMeshProUGUI>("ScoreGUI", "");
        score.eventManager = events;
        // With its centre at y 1 and size 10 by 4 by 10 at scale one, the trigger spans x and z
        // from -5 to 5 and y from -1 to 3.
        GameObject area = Obj("ScoreArea", null, new Vector3(0, 1, 0));
        Add<BoxCollider>(area).isTrigger = true;
        area.GetComponent<BoxCollider>().size = new Vector3(10, 4, 10);
        // scoreAreaScript sits on the same object as the trigger collider.
        score.scoreArea = Add<scoreAreaScript>(area);
        control.scoreController = score.gameObject;

        GroundController ground = Add<GroundController>(Obj("GroundController"));
        ground.tileGround = tile;
        // ModelGround is a scene object, not a prefab, placed at y -20. Its collider footprint is
        // set to 1.4142 on x and z.
        ground.sideHoleGround = Box("ModelGround", null, new Vector3(0, -20, 0));
        ground.sideHoleGround.GetComponent<BoxCollider>().size = new Vector3(1.4142f, 5, 1.4142f);
        Add<GroundScript>(ground.sideHoleGround);
        ground.player = player;
        // Ground and player controllers both get the ScoreController's GameObject, not the
        // component.
        ground.scoreController = score.gameObject;

        WallController walls = Add<WallController>(Obj("WallController"));
        walls.wallTop = Box("WallTop");
        walls.wallBottom = Box("WallBottom");
        walls.wallLeft = Box("WallLeft");
        walls.wallRight = Box("WallRight");

        spawnManager spawns = Add<spawnManager>(Obj("spawnManager"));
        scriptJumpProgContainer jumps = Add<scriptJumpProgContainer>(Obj("JumpProgContainer"));
        jumps.jumpProgressPrefab = jumpProgress;
        jumps.player = player;

        // These four are the only listeners added to onPhaseChange here. Another component that
        // needs the phase change must be added in the same way.
        events.onPhaseChange.AddListener(score.updateVariables);
        events.onPhaseChange.AddListener(control.pullVars);
        events.onPhaseChange.AddListener(ground.pullVars);
        events.onPhaseChange.AddListener(spawns.pullVars);

        dropShadowScript shadow = Add<dropShadowScript>(Obj("DropShadow"));
        // The shadow plane is a child of DropShadow, so it moves with that object.
        shadow.plane = Obj("ShadowPlane", shadow.transform);
        Add<MeshRenderer>(shadow.plane);
        shadow.player = player;
        Add<LightController>(Obj("Light", null, new Vector3(0, 10, 0)));
    }

    static GameObject Sensor(string name, GameObject player, Vector3 position, Vector3 size, bool side = true)
    {
        // The sensor is parented to the player, so position is an offset from the player.
        GameObject sensor = Obj(name, player.transform, position);
        Add<BoxCollider>(sensor).isTrigger = true;
        sensor.GetComponent<BoxCollider>().size = size;
        if (side) Add<PlayerSensorScript>(sensor);
        return sensor;
    }

    static void LoseScreen()
    {
        NewScene();
        LoseController lose = Add<LoseController>(Obj("LoseController"));
        lose.textScore = Text<TextMeshProUGUI>("Score", "");
        lose.levelLoader = Loader();
        // The PlayGame key is reused from the menu scene. This is safe because NewScene clears
        // Buttons on every load.
        Buttons["PlayGame"] = lose.PlayGame;
        Buttons["OpenOptions"] = lose.OpenOptions;
    }

    // ─── Prefabs ───────────────────────────────────────────────────────────

    /// <summary>A 1-unit solid box; its child 0 is the trigger the player touches, reaching above the top face.</summary>
    static GameObject Tile()
    {
        GameObject root = Box("tile");
        // With a default collider size of 1, the trigger spans y 0.45 to 0.75 against the box's
        // top face at 0.5. It pokes 0.25 above the box and is inset 0.025 on each side.
        GameObject trigger = Obj("TileTrigger", root.transform, new Vector3(0, 0.6f, 0), new Vector3(0.95f, 0.3f, 0.95f));
        Add<BoxCollider>(trigger).isTrigger = true;
        tileGroundScript script = Add<tileGroundScript>(trigger);
        // The default material is the box's own material, named tile. The second is a new one
        // named touched.
        script.defaultMaterial = root.GetComponent<MeshRenderer>().sharedMaterial;
        script.secondMaterial = Mat("touched");
        // At y 0.48 the delay indicator lies just under the top face at 0.5.
        script.delayIndicator = Obj("DelayIndicator", root.transform, new Vector3(0, 0.48f, 0));
        Add<MeshRenderer>(script.delayIndicator);
        return root;
    }

    static GameObject ScoreOrb()
    {
        GameObject orb = Obj("scoreOrb");
        Add<MeshRenderer>(orb);
        Add<SphereCollider>(orb).isTrigger = true;
        Add<OrbScript>(orb);
        return orb;
    }

    static GameObject Projectile()
    {
        // The projectile is built at half scale with a Rigidbody and no collider.
        GameObject p = Obj("projectile", null, null, Vector3.one * 0.5f);
        Add<MeshRenderer>(p);
        Add<Rigidbody>(p);
        Add<playerProjectileScript>(p);
        return p;
    }

    static GameObject JumpProgress()
    {
        JumpProgressScript bar = Add<JumpProgressScript>(Obj("JumpProgress"));
        bar.objBase = Obj("Base", bar.transform);
        Add<MeshRenderer>(bar.objBase);
        // The two bar materials are new, empty materials told apart only by name.
        bar.completeProgressMaterial = Mat("complete");
        bar.incompleteProgressMaterial = Mat("incomplete");
        return bar.gameObject;
    }

    static GameObject MapPoint()
    {
        GameObject point = Obj("MapPoint");
        Add<MeshRenderer>(point);
        mapPointScript script = Add<mapPointScript>(point);
        script.pointMaterial = Mat("point");
        script.levelMaterial = Mat("level");
        script.labelLocation = Text<TextMeshPro>("Location", "", point.transform);
        script.labelIndex = Text<TextMeshPro>("Label", "", point.transform);
        return point;
    }

    static GameObject BasicWalls()
    {
        obsScriptBasicWalls wall = Add<obsScriptBasicWalls>(Obj("basicWalls"));
        // The wall gets the scoreOrb template, which Register must already have set.
        wall.scoreOrb = scoreOrb;
        wall.obstacleMaterialPush = Mat("push");
        wall.obstacleMaterialKill = Mat("kill");
        wall.obstacleMaterialNoColl = Mat("noCollision");
        return wall.gameObject;
    }

    static GameObject Crusher()
    {
        obsScriptCrusher crusher = Add<obsScriptCrusher>(Obj("crusher"));
        crusher.topCube = Box("TopCube", crusher.transform);
        crusher.bottomCube = Box("BottomCube", crusher.transform);
        // The chained assignment gives both cubes the Crushable tag.
        crusher.topCube.tag = crusher.bottomCube.tag = "Crushable";
        crusher.topLasers = Obj("TopLasers", crusher.transform);
        crusher.bottomLasers = Obj("BottomLasers", crusher.transform);
        return crusher.gameObject;
    }

    static GameObject GrowBomb()
    {
        obsScriptGrowBomb bomb = Add<obsScriptGrowBomb>(Obj("growBomb"));
        Add<MeshRenderer>(bomb.gameObject);
        // The small sphere is a 0.3-scale child of the bomb object, which has its own renderer.
        bomb.smallSphere = Obj("SmallSphere", bomb.transform, null, Vector3.one * 0.3f);
        Add<MeshRenderer>(bomb.smallSphere);
        return bomb.gameObject;
    }

    /// <summary>The SpikeBombCollider sits below the floor until the bomb jumps 1.5 units.</summary>
    static GameObject SpikeBomb()
    {
        obsScriptSpikeBomb bomb = Add<obsScriptSpikeBomb>(Obj("spikeBomb"));
        bomb.spikes1 = Obj("Spikes1", bomb.transform);
        bomb.spikes2 = Obj("Spikes2", bomb.transform);
        bomb.barPosX = Obj("BarPosX", bomb.transform);
        bomb.barNegX = Obj("BarNegX", bomb.transform);
        bomb.barPosZ = Obj("BarPosZ", bomb.transform);
        bomb.barNegZ = Obj("BarNegZ", bomb.transform);
        // The child sits at local y -1 with a default collider size of 1, so it spans y -1.5 to
        // -0.5 relative to the bomb.
        GameObject hit = Obj("SpikeBombCollider", bomb.transform, new Vector3(0, -1, 0));
        Add<BoxCollider>(hit).isTrigger = true;
        Add<SpikeBombCollider>(hit);
        return bomb.gameObject;
    }
}
