/*
 * Builds the two scenes in code. Load registers each builder in SceneManager.builds and opens the
 * loading screen, which is a canvas holding a LoadControl. Sc makes block, water and ground
 * prototypes and takes them out of the scene as assets. It then creates the control object, a
 * camera on a pivot, the player, the cube loader, InGame and its HUD, and wires up the references
 * last. Engine.Load runs a builder before it sends Awake, so every field set here is in place when
 * the behaviours wake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's two scenes, built in code as the editor's scene files would hold them: the loading
/// screen and "Sc". Art is a blank placeholder, a Renderer with a plain Material.
/// </summary>
public static class Scenes {

    /// <summary>
    /// Adds both scenes to the build and opens the loading screen.
    /// </summary>
    public static void Load()
    {
        // These names must match the ones given to Engine.Load or SceneManager.LoadScene, because
        // Engine.Load indexes this dictionary and an unregistered name throws
        // KeyNotFoundException.
        SceneManager.builds["Loading"] = Loading;
        SceneManager.builds["Sc"] = Sc;
        Engine.Load("Loading");
    }

    static void Loading()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        GameObject graphic = new GameObject("Loading", typeof(RectTransform));
        graphic.transform.SetParent(canvas.transform, false);
        graphic.AddComponent<LoadControl>();
    }

    static void Sc()
    {
        // These are prototypes. Block makes them assets, and FindGameObjectsWithTag searches only
        // scene objects, so the "delete" and "tmp" tags are found only on clones.
        Transform cube = Block("Cube", "delete", false, false);
        Transform startBlock = Block("Start", "tmp", true, false);
        Transform endBlock = Block("End", "tmp", false, true);
        Transform water = Art(new GameObject("Water")).transform;
        Env tide = water.gameObject.AddComponent<Env>();
        tide.water = true;
        // Env points at its own object's transform; when the water is instantiated, CloneTree
        // remaps this field to the copy's transform.
        tide.Water = water;
        tide.waitPerFlow = 1;
        Transform ground = Art(new GameObject("Ground")).transform;
        ground.localScale = new Vector3(1, 0.2f, 1);
        // From here on water and ground are out of the scene: their behaviours get no messages,
        // and the host's look and tap commands never see them.
        Engine.Asset(water.gameObject);
        Engine.Asset(ground.gameObject);

        GameObject controlObject = new GameObject("GameControl");
        GameControl control = controlObject.AddComponent<GameControl>();
        control.blockCount = 4;
        control.distance = 0;
        control.music = true;
        SoundControl sound = controlObject.AddComponent<SoundControl>();
        // Both sources sit on one object, so GetComponent<AudioSource> would return only the first
        // one, sourceMusic; each is reached through its own field.
        sound.sourceMusic = controlObject.AddComponent<AudioSource>();
        sound.sourceFX = controlObject.AddComponent<AudioSource>();
        // One empty clip is shared by all eight sound fields.
        sound.inGame = sound.click = sound.levelUp = sound.tap = sound.well = sound.hit = sound.paralyze = sound.screenMove = new AudioClip();
        GUIControl gui = controlObject.AddComponent<GUIControl>();
        ModuleLoader modules = controlObject.AddComponent<ModuleLoader>();
        modules.ground = ground;
        modules.water = water;
        modules.cube = cube;

        // The camera sits behind and above the follow point, pitched down, and turns around it.
        GameObject follow = new GameObject("Follow");
        GameObject cameraObject = new GameObject("Camera");
        // The pivot stays at the origin, so (0, 6, -8) is both the world and the local position,
        // and SetParent with false keeps these local values.
        cameraObject.transform.position = new Vector3(0, 6, -8);
        cameraObject.transform.rotation = Quaternion.Euler(30, 0, 0);
        cameraObject.transform.SetParent(follow.transform, false);
        cameraObject.AddComponent<Camera>();
        CameraControl cameraControl = cameraObject.AddComponent<CameraControl>();
        cameraControl.follow = follow.transform;
        cameraControl.center = follow.transform;

        // Player and WaterElement are not made assets, so they stay in the scene and their
        // behaviours run.
        GameObject player = Art(new GameObject("Player"));
        CubeRoller roller = player.AddComponent<CubeRoller>();
        roller.ball = player.transform;
        roller.dropWait = 0.25f;

        GameObject loaderObject = new GameObject("CubeLoader");
        CubeLoader loader = loaderObject.AddComponent<CubeLoader>();
        loader.cube = cube;
        loader.ball = player.transform;
        loader.cubeLoader = loaderObject.transform;
        loader.dropWait = 0.5f;
        loader.dropHeight = 10;

        GameObject env = new GameObject("Env");
        GameObject waterElement = Art(new GameObject("WaterElement"));
        waterElement.transform.position = new Vector3(0, -2, 0);

        InGame inGame = new GameObject("InGame").AddComponent<InGame>();
        inGame.waterElement = waterElement.transform;
        inGame.startBlock = startBlock;
        inGame.endBlock = endBlock;
        inGame.cube = cube;
        inGame.Player = player.transform;
        inGame.travel = 10;
        inGame.Env = env.transform;
        inGame.water = water;
        inGame.ground = ground;
        inGame.waterGroup = new List<Transform>();
        inGame.waitPerFlow = 2;
        inGame.extra = 2;

        GameObject menu = new GameObject("Menu", typeof(RectTransform));
        gui.menu = menu.AddComponent<Canvas>();
        MenuControl menuControl = menu.AddComponent<MenuControl>();
        GameObject hud = new GameObject("InGameCanvas", typeof(RectTransform));
        gui.inGame = hud.AddComponent<Canvas>();
        // Each HUD element is a child of InGameCanvas and carries the given name; the host finds
        // buttons by these names.
        inGame.blockCount = UI<Text>(hud, "Blocks");
        inGame.distance = UI<Text>(hud, "Distance");
        inGame.talk = UI<Text>(hud, "Talk");
        Button add = UI<Button>(hud, "Add Block");
        loader.Add = UI<Text>(add.gameObject, "Label");
        loader.Add.text = "Add Block";
        loader.leftB = UI<Button>(hud, "Left");
        // Both side buttons start disabled, so the host's Press answers "Left is not interactable"
        // until game code turns them on.
        loader.leftB.interactable = false;
        loader.rightB = UI<Button>(hud, "Right");
        loader.rightB.interactable = false;
        UI<Button>(hud, "Rotate Camera");
        inGame.Music = UI<Toggle>(hud, "Music");
        UI<Button>(hud, "Exit");
        inGame.fade = UI<Image>(hud, "Fade");

        control.inGame = inGame;
        control.controlRefSound = sound;
        control.controlRefMenu = menuControl;
        control.controlRefGUI = gui;
        control.controlRefLoader = loader;
        control.camera = cameraObject.transform;
    }

    /// <summary>
    /// Each block prototype gets a CubeDamage with 4 health and a roll time of 3, is flagged as
    /// start or end, and is made an asset before its transform is returned for cloning.
    /// </summary>
    static Transform Block(string name, string tag, bool start, bool end)
    {
        GameObject block = Art(new GameObject(name));
        block.tag = tag;
        CubeDamage damage = block.AddComponent<CubeDamage>();
        damage.cube = block.transform;
        damage.cubeHealth = 4;
        damage.toon = new Material();
        damage.rollTime = 3;
        damage.start = start;
        damage.end = end;
        Engine.Asset(block);
        return block.transform;
    }

    static GameObject Art(GameObject gameObject)
    {
        // This adds a Renderer with a fresh white Material; the host's look and tap commands pick
        // objects by whether they have a Renderer.
        gameObject.AddComponent<Renderer>().material = new Material();
        return gameObject;
    }

    static T UI<T>(GameObject parent, string name) where T : Component, new()
    {
        GameObject element = new GameObject(name, typeof(RectTransform));
        element.transform.SetParent(parent.transform, false);
        return element.AddComponent<T>();
    }
}
