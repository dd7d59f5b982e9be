/*
 * Builds the scenes in code. Menu is used for level 0 and Level for levels 1 to 5, as registered
 * in Program. The small helpers create objects, set positions and parents, and wire the public
 * fields of the scripts before those scripts run. Objects that must start hidden are created
 * inactive. Order matters: Level builds the player first, because Triggers and Creature later look
 * up the player and its camera by tag and by name.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The scenes, built the way a scene file would set them up: objects, components, field values and
/// references. All behaviour comes from the scripts.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// This array gives the level order (index i becomes level i + 1) and also labels the menu
    /// buttons and passes the level name as the score parameter. Menu pairs LevelNames[i] with
    /// loads[i], so both arrays need the same order.
    /// </summary>
    public static readonly string[] LevelNames = { "Kitchen", "Supply", "Garage", "Shell", "Container" };
    /// <summary>
    /// Used both for the tile collider size in Prefabs and for the path spacing, so a tile's
    /// collider is exactly one cell wide.
    /// </summary>
    public const float TileSize = 10;

    /// <summary>
    /// A child's local position is set to zero, so it starts at its parent's origin. The object is
    /// created active and deactivated only when active is false.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The position is set after parenting, so it is a world position even under a parent.
    /// ReachLeft at 238 under Reachpoints at 240 ends up with a local x of -2.
    /// </summary>
    static GameObject Place(string name, Vector3 position, Transform parent = null, bool active = true)
    {
        GameObject go = Make(name, parent, active);
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Makes a texture that carries only a name, which Show prints in brackets.
    /// </summary>
    static Texture Art(string name) { return new Texture { name = name }; }

    /// <summary>A GUI texture centred on a viewport point, sized in pixels by its inset.</summary>
    static GUITexture Panel(string name, float x, float y, float width, float height, Transform parent, string art = null, float z = 0)
    {
        // For a GUITexture, the x and y of the transform position are viewport coordinates from 0
        // to 1. A zero scale makes the size come from the pixel inset alone.
        GUITexture texture = Place(name, new Vector3(x, y, z), parent).AddComponent<GUITexture>();
        texture.transform.localScale = Vector3.zero;
        // A negative half-size offset centres the rectangle on the point. For example, a 160 px
        // button at x 0.5 on an 800 px screen spans pixels 320 to 480.
        texture.pixelInset = new Rect(-width / 2, -height / 2, width, height);
        // Without a given art name, the texture takes the object's name.
        texture.texture = Art(art ?? name);
        return texture;
    }

    static GUIText Text(string name, string text, float x, float y, Transform parent, int fontSize = 16)
    {
        GUIText label = Place(name, new Vector3(x, y, 0), parent).AddComponent<GUIText>();
        label.text = text;
        label.fontSize = fontSize;
        return label;
    }

    static Button MakeButton(string name, float x, float y, Transform parent, GameObject receiver, string function, string parameter = "")
    {
        // Buttons are 160 by 36 px at z 1, so they are drawn above panels at z 0.
        Button button = Panel(name, x, y, 160, 36, parent, "button", 1).gameObject.AddComponent<Button>();
        // The button's starting texture is also stored as its default, so that after the hover and
        // pressed textures it can return to it.
        button.defaultTexture = button.guiTexture.texture;
        button.hoverTexture = Art("button hover");
        button.clickedTexture = Art("button pressed");
        button.receiver = receiver;
        button.functionName = function;
        button.parameter = parameter;
        return button;
    }

    static void MainCamera(GameObject go)
    {
        // The MainCamera tag is what makes Camera.main, and therefore Show, find this camera.
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        go.AddComponent<AudioListener>();
    }

    /// <summary>Level 0: the menu controller with its main, level choice, credits, scores and options screens.</summary>
    public static void Menu()
    {
        MainCamera(Make("MenuCamera"));
        GameObject controller = Make("MenuController");
        // Only the main screen starts active. The others start hidden until a button opens them.
        GameObject main = Make("MainScreen"), levels = Make("LevelScreen", null, false), credits = Make("CreditsScreen", null, false);
        GameObject scores = Make("ScoresScreen", null, false), options = Make("OptionsScreen", null, false);
        GUIText loading = Text("Loading", "Loading...", 0.6f, 0.1f, null, 24);
        // The loading text is created active and then hidden, because Text has no flag for
        // starting inactive.
        loading.gameObject.SetActive(false);
        MainMenu menu = controller.AddComponent<MainMenu>();
        menu.mainScreen = main;
        // The loading text is in otherScreens, so MainMenu() hides it along with the screens.
        menu.otherScreens = new[] { levels, credits, scores, options, loading.gameObject };

        // Each main screen button shows its screen through a Loadingscreen whose indicator it is.
        string[] screenNames = { "Play", "Credits", "Scores", "Options" };
        GameObject[] screens = { levels, credits, scores, options };
        for (int i = 0; i < screens.Length; i++)
        {
            // Each screen gets its own opener object whose loadingscreen field is that screen. The
            // buttons stack at y 0.8, 0.7, 0.6 and 0.5 and send "loadingind" to their opener.
            Loadingscreen opener = Make("Open" + screens[i].name).AddComponent<Loadingscreen>();
            opener.loadingscreen = screens[i];
            MakeButton(screenNames[i], 0.15f, 0.8f - 0.1f * i, main.transform, opener.gameObject, "loadingind");
        }

        // The controller's own Loadingscreen uses the loading text as its indicator. The level
        // buttons below send their load messages to the controller.
        Loadingscreen loader = controller.AddComponent<Loadingscreen>();
        loader.mainMenuController = controller;
        loader.loadingscreen = loading.gameObject;
        // Message names are used exactly as they stand, including their case. Each one is paired
        // by index with LevelNames.
        string[] loads = { "kitchenLoad", "supplyLoad", "garageLoad", "shellload", "containerload" };
        for (int i = 0; i < loads.Length; i++) MakeButton(LevelNames[i], 0.6f, 0.8f - 0.1f * i, levels.transform, controller, loads[i]);
        MakeButton("LevelsBack", 0.6f, 0.2f, levels.transform, controller, "mainMenu");

        Credits creditList = controller.AddComponent<Credits>();
        creditList.mainMenuController = controller;
        string[] people = { "maddy", "james", "jacob", "rory", "ghoul", "ben", "coffee" };
        // Builds seven entry buttons, each sending its entry name followed by "dissapear" to the
        // controller. entries[k] fills the k-th credit field below, so the name list and the field
        // assignments must stay in the same order.
        GameObject[] entries = people.Select((p, i) => MakeButton("Credit " + p, 0.6f, 0.85f - 0.08f * i, credits.transform, controller, p + "dissapear").gameObject).ToArray();
        creditList.maddycreditObject = entries[0];
        creditList.jamescreditObject = entries[1];
        creditList.jacobcreditObject = entries[2];
        creditList.rorycreditObject = entries[3];
        creditList.ghoulcreditObject = entries[4];
        creditList.bencreditObject = entries[5];
        creditList.coffeecreditObject = entries[6];
        MakeButton("CreditsBack", 0.6f, 0.2f, credits.transform, controller, "returnMain");
        // The closer sits on its own object, and its creditObject is the whole credits screen.
        // CreditsClose sends "disaapear" to that object.
        creditsDissapear closer = Make("CloseCredits").AddComponent<creditsDissapear>();
        closer.creditObject = credits;
        MakeButton("CreditsClose", 0.6f, 0.12f, credits.transform, closer.gameObject, "disaapear");

        scoreMenu scoreList = controller.AddComponent<scoreMenu>();
        scoreList.mainMenuController = controller;
        // Five empty score boxes from y 0.82 down in steps of 0.1. Each level button passes its
        // level name as the parameter of "loadScores".
        scoreList.textboxes = Enumerable.Range(0, 5).Select(i => Text("Score" + (i + 1), "", 0.75f, 0.82f - 0.1f * i, scores.transform)).ToArray();
        for (int i = 0; i < LevelNames.Length; i++) MakeButton("Scores " + LevelNames[i], 0.45f, 0.8f - 0.1f * i, scores.transform, controller, "loadScores", LevelNames[i]);
        controller.AddComponent<scorescreen>().mainMenuController = controller;
        MakeButton("ScoresBack", 0.45f, 0.2f, scores.transform, controller, "returnMain");

        Options(options.transform);
        MakeButton("OptionsBack", 0.6f, 0.1f, options.transform, controller, "returnMain");
    }

    /// <summary>One of each other GUI kit control.</summary>
    static void Options(Transform screen)
    {
        // The title is set up for an 800 by 600 design screen at font size 24. With
        // keepAspectRatio on, both axes scale by the same factor.
        AutoScaleGUIText title = Text("OptionsTitle", "Options", 0.6f, 0.9f, screen, 24).gameObject.AddComponent<AutoScaleGUIText>();
        title.defaultScreenWidth = 800;
        title.defaultScreenHeight = 600;
        title.defaultScaleX = title.defaultScaleY = 1;
        title.defaultFontSize = 24;
        title.keepAspectRatio = true;
        title.anchor = alignment.topCenter;
        title.xOffset = -0.1f;
        title.yOffset = 0.05f;

        // The checkbox's starting texture doubles as its default texture, as with the buttons.
        CheckBox box = Panel("Subtitles", 0.45f, 0.8f, 20, 20, screen, "box").gameObject.AddComponent<CheckBox>();
        box.defaultTexture = box.guiTexture.texture;
        box.hoverTexture = Art("box hover");
        box.checkedTexture = Art("box checked");
        box.hoverCheckedTexture = Art("box checked hover");

        // Builds three radio buttons at x 0.55, 0.62 and 0.69. Each one's otherOptions holds the
        // other two, so Easy gets Normal and Hard.
        RadioButton[] radios = new[] { "Easy", "Normal", "Hard" }.Select((n, i) => Panel(n, 0.55f + 0.07f * i, 0.8f, 20, 20, screen, "radio").gameObject.AddComponent<RadioButton>()).ToArray();
        foreach (RadioButton radio in radios)
        {
            radio.defaultTexture = radio.guiTexture.texture;
            radio.hoverTexture = Art("radio on");
            radio.clickedTexture = Art("radio pressed");
            radio.otherOptions = radios.Where(r => r != radio).Select(r => r.gameObject).ToArray();
        }
        // Normal starts selected.
        radios[1].selected = true;

        DropDownMenu quality = Panel("Quality", 0.85f, 0.8f, 100, 30, screen, "dropdown").gameObject.AddComponent<DropDownMenu>();
        // The options share the menu's position but sit at z 2, so they draw above it. Each option
        // refers back to the menu, which is already assigned when the lambda runs.
        quality.options = new[] { "Low", "Medium", "High" }.Select(n =>
        {
            DropDownOption option = Panel("Quality " + n, 0.85f, 0.8f, 100, 30, screen, "option " + n, 2).gameObject.AddComponent<DropDownOption>();
            option.dropDownMenu = quality;
            option.description = n;
            option.defaultTexture = option.guiTexture.texture;
            option.hoverTexture = Art("option " + n + " hover");
            option.selectedTexture = Art("option " + n + " pressed");
            return option;
        }).ToArray();
        // Medium starts selected.
        quality.selectedOption = quality.options[1];

        // The knob and the bar share a centre. The knob is at z 1, so it draws over the bar. The
        // value starts at 80.
        Slider volume = Panel("VolumeKnob", 0.6f, 0.65f, 20, 20, screen, "knob", 1).gameObject.AddComponent<Slider>();
        volume.sliderBar = Panel("VolumeBar", 0.6f, 0.65f, 200, 10, screen, "bar");
        volume.sliderButton = volume.guiTexture;
        volume.sliderValue = Text("Volume", "", 0.75f, 0.67f, screen);
        volume.currentValue = 80;

        TextBox name = Panel("NameBox", 0.6f, 0.55f, 200, 30, screen, "field").gameObject.AddComponent<TextBox>();
        name.textBox = name.guiTexture;
        // The text sits at the viewport origin. The text box script is expected to position it
        // inside the box using endBuffer.
        name.text = Text("Name", "", 0, 0, screen);
        name.defaultTexture = name.guiTexture.texture;
        name.selectedTexture = Art("field selected");
        name.endBuffer = 6;

        TextArea notes = Panel("NotesArea", 0.6f, 0.38f, 200, 100, screen, "area").gameObject.AddComponent<TextArea>();
        notes.textArea = notes.guiTexture;
        notes.text = Text("Notes", "", 0, 0, screen);
        notes.defaultTexture = notes.guiTexture.texture;
        notes.selectedTexture = Art("area selected");
        notes.xBuffer = notes.yBuffer = 8;
        notes.initialText = "";
        // AutoScale on the notes area rescales its 200 by 100 inset in Start. On a 1024 by 768
        // screen both factors are 1.28, giving 256 by 128. On a 1600 by 600 screen the factors are
        // 2 and 1, and keepAspectRatio takes the smaller, so nothing changes.
        AutoScale notesScale = notes.gameObject.AddComponent<AutoScale>();
        notesScale.defaultScreenWidth = 800;
        notesScale.defaultScreenHeight = 600;
        notesScale.keepAspectRatio = true;

        // The 60 px logo scales the same way and also carries NullRotation.
        AutoScale logo = Panel("Logo", 0.9f, 0.5f, 60, 60, screen).gameObject.AddComponent<AutoScale>();
        logo.defaultScreenWidth = 800;
        logo.defaultScreenHeight = 600;
        logo.keepAspectRatio = true;
        logo.gameObject.AddComponent<NullRotation>();

        // A free panel to drag with the mouse.
        Panel("Handle", 0.9f, 0.3f, 40, 40, screen).gameObject.AddComponent<ClickAndDrag>();
    }

    /// <summary>Levels 1 to 5: the game controller and its screens, the player, and the level's things.</summary>
    public static void Level()
    {
        // The player must exist first: Triggers and Creature find it with GameObject.Find and the
        // Player tag, and those lookups only return active objects that already exist.
        GameObject player = Player();
        GameObject gameController = Make("GameController");
        GameController control = gameController.AddComponent<GameController>();
        control.ui = Text("Timer", "", 0.9f, 0.97f, null, 20).gameObject;
        control.pauseMenu = Make("PauseMenu");
        MakeButton("Resume", 0.5f, 0.6f, control.pauseMenu.transform, gameController, "ResumeGame");
        MakeButton("Controls", 0.5f, 0.5f, control.pauseMenu.transform, gameController, "ShowControls");
        MakeButton("Main menu", 0.5f, 0.4f, control.pauseMenu.transform, gameController, "ReturnToMainMenu");
        MakeButton("Quit", 0.5f, 0.3f, control.pauseMenu.transform, gameController, "QuitGame");
        // The controls screen starts hidden. The pause menu is created active.
        control.controlsScreen = Make("ControlsScreen", null, false);
        Panel("ControlsDiagram", 0.5f, 0.55f, 400, 300, control.controlsScreen.transform);
        MakeButton("ControlsBack", 0.5f, 0.2f, control.controlsScreen.transform, gameController, "HideControls");
        // The menu script toggles the same pause menu and controls screen on the same keys and buttons.
        PauseMenu pause = gameController.AddComponent<PauseMenu>();
        // The pause script gets the same menu, controls screen and controller object as
        // GameController.
        pause.pauseMenu = control.pauseMenu;
        pause.controlDiagram = control.controlsScreen;
        pause.controller = gameController;
        // GetChild(0) is PlayerCamera, because Player() makes the camera its first child.
        // Parenting anything to the player before the camera would change this.
        pause.mainCamera = player.transform.GetChild(0).gameObject;
        // The death screen starts hidden, holding its message and the five best-score boxes of the
        // score table.
        control.deathScreen = Make("DeathScreen", null, false);
        Text("Frozen", "You froze to death", 0.35f, 0.8f, control.deathScreen.transform, 32);
        control.scoretable = Make("ScoreTable").AddComponent<scoresManager>();
        control.scoretable.textboxes = Enumerable.Range(0, 5).Select(i => Text("Best" + (i + 1), "", 0.45f, 0.65f - 0.08f * i, control.deathScreen.transform, 20)).ToArray();

        ControlsPrompt prompts = Make("ControlsPrompt").AddComponent<ControlsPrompt>();
        // Six prompts share one spot. Each starts with alpha 0, so it is invisible until a script
        // raises it. Their order here gives each one's index in commandDisplay.
        prompts.commandDisplay = new[] { "W A S D", "C", "Space", "Shift", "E", "Q" }.Select(k =>
        {
            GUITexture prompt = Panel("Prompt " + k, 0.5f, 0.15f, 200, 40, prompts.transform, "prompt " + k);
            prompt.color = new Color(1, 1, 1, 0);
            return prompt;
        }).ToArray();

        // The floor's centre is at y -0.5 and it is 1 deep, so its top is at y 0, where the player
        // stands. It spans x 180 to 220 and z -10 to 90.
        BoxCollider floor = Place("Floor", new Vector3(200, -0.5f, 40), null).AddComponent<BoxCollider>();
        floor.size = new Vector3(40, 1, 100);
        Panels();
        Pickups();
        Triggers();
        Creature(control);

        // The path object stays at the world origin, so the tiles are laid from there. All five
        // variant counts are 2, matching the variants registered by Program.
        TilePathSpawner path = Make("TilePath").AddComponent<TilePathSpawner>();
        path.complexity = 10;
        path.tileSize = TileSize;
        path.crossTiles = path.curveTiles = path.tSplitTiles = path.straightTiles = path.deadEndTiles = 2;
    }

    static GameObject Player()
    {
        // The player starts at x 200, the centre line of the corridor where the triggers and
        // panels are placed.
        GameObject player = Place("Player", new Vector3(200, 0, 0));
        player.tag = "Player";
        BoxCollider body = player.AddComponent<BoxCollider>();
        // The collider's centre is at y 1 and it is 2 tall, so it spans from the feet at y 0 up to
        // y 2.
        body.size = new Vector3(1, 2, 1);
        body.center = new Vector3(0, 1, 0);
        player.AddComponent<vp_FPInput>();
        player.AddComponent<vp_FPController>();
        player.AddComponent<vp_PlayerDamageHandler>();
        player.AddComponent<scoreCalc>();
        GameObject camera = Make("PlayerCamera", player.transform);
        // The camera sits at eye height, 1.6 above the player's feet. The flashlight, hands and
        // fog emitters below are its children, so they follow it.
        camera.transform.localPosition = new Vector3(0, 1.6f, 0);
        MainCamera(camera);
        camera.AddComponent<vp_FPCamera>();
        camera.AddComponent<FrostEffect>();
        Make("Flashlight", camera.transform).AddComponent<Light>();
        Make("Hands", camera.transform);
        // Both fog emitters start with emission off.
        Make("FogNear", camera.transform).AddComponent<ParticleSystem>().enableEmission = false;
        Make("FogFar", camera.transform).AddComponent<ParticleSystem>().enableEmission = false;
        PlayerAnimationController animations = player.AddComponent<PlayerAnimationController>();
        // Veins and Watch are full-screen and corner overlays that start hidden.
        // PlayerAnimationController shows them on request.
        animations.veins = Panel("Veins", 0.5f, 0.5f, 800, 600, null).gameObject;
        animations.veins.SetActive(false);
        animations.watch = Panel("Watch", 0.85f, 0.15f, 120, 120, null).gameObject;
        animations.watch.SetActive(false);
        // PlayerInteraction casts its ray from this camera, with a reach of 2 by default.
        player.AddComponent<PlayerInteraction>().playerCamera = camera.GetComponent<Camera>();
        return player;
    }

    static OpsPanel OpsPanel(string name, Vector3 position, OpsReceiver receiver)
    {
        // The panel and its receiver are linked in both directions. The box collider lets the
        // player's ray hit the panel and send it Activate.
        OpsPanel panel = Place(name, position).AddComponent<OpsPanel>();
        panel.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.2f);
        panel.gameObject.AddComponent<MeshRenderer>().materials = new[] { new Material(), new Material() };
        // The interaction screen is a child of the panel, starting at the panel's origin.
        panel.interactScreen = Make(name + "Screen", panel.transform);
        panel.receiver = receiver;
        receiver.opsPanel = panel;
        return panel;
    }

    static T Door<T>(string name, Vector3 position) where T : OpsReceiver
    {
        GameObject door = Place(name, position);
        // The Animator and AudioSource are on the door object before the door script is added.
        door.AddComponent<Animator>();
        door.AddComponent<AudioSource>();
        return door.AddComponent<T>();
    }

    /// <summary>The needle jack's panel and its door, a panel with a fake door, and a panel with a door of its own.</summary>
    static void Panels()
    {
        NeedleJack needle = Place("NeedleJack", new Vector3(204, 1, 8)).AddComponent<NeedleJack>();
        needle.gameObject.AddComponent<AudioSource>();
        // The needle jack's Animator starts disabled. Its three pump lights sit at z 7, 8 and 9
        // and also start switched off.
        needle.gameObject.AddComponent<Animator>().enabled = false;
        needle.lights = Enumerable.Range(1, 3).Select(i => Place("PumpLight" + i, new Vector3(204, 3, 6 + i)).AddComponent<Light>()).ToArray();
        foreach (Light light in needle.lights) light.enabled = false;
        needle.gasEmitter = Place("Gas", new Vector3(204, 0, 10)).AddComponent<ParticleSystem>();
        needle.accessDoor = Door<AccessDoor>("NeedleDoor", new Vector3(200, 1, 10)).gameObject;
        // The panels stand at eye height, 1.6, along z 6, where a player walking the corridor can
        // reach them.
        OpsPanel("NeedlePanel", new Vector3(202, 1.6f, 6), needle);

        // The fake door gets an Animation on top of the Animator that Door adds.
        FakeAccessDoor fake = Door<FakeAccessDoor>("FakeDoor", new Vector3(196, 1, 10));
        fake.gameObject.AddComponent<Animation>();
        OpsPanel("FakePanel", new Vector3(198, 1.6f, 6), fake);

        OpsPanel("DoorPanel", new Vector3(194, 1.6f, 6), Door<AccessDoor>("Door", new Vector3(192, 1, 10)));
    }

    /// <summary>A key card that opens one of the lockers, and a key.</summary>
    static void Pickups()
    {
        // The card's collider lets the player's ray hit it and send it PickUp. Its two card
        // objects start inactive under it.
        AccessController card = Place("KeyCard", new Vector3(204, 1.6f, 0)).AddComponent<AccessController>();
        card.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        card.keyCards = new[] { "CardRed", "CardBlue" }.Select(n => Make(n, card.transform, false)).ToArray();
        // Three locker locks at z 2, 4 and 6 beside the corridor.
        card.locks = Enumerable.Range(1, 3).Select(i => Place("LockerLock" + i, new Vector3(206, 1, i * 2))).ToArray();
        CollectKey key = Place("Key", new Vector3(196, 1.6f, 0)).AddComponent<CollectKey>();
        key.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        key.keyObject = new[] { "KeyBrass", "KeySilver" }.Select(n => Make(n, key.transform, false)).ToArray();
    }

    static T Trigger<T>(float z) where T : Component
    {
        // The trigger object is named after its script type and centred on the corridor at x 200.
        GameObject trigger = Place(typeof(T).Name, new Vector3(200, 1, z));
        BoxCollider box = trigger.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // The box is 2 deep, so a trigger at z 15 covers z 14 to 16. That leaves 8 metres between
        // one box and the next.
        box.size = new Vector3(4, 2, 2);
        return trigger.AddComponent<T>();
    }

    static Rigidbody Held(string name, Vector3 position)
    {
        GameObject go = Place(name, position);
        go.AddComponent<BoxCollider>();
        Rigidbody body = go.AddComponent<Rigidbody>();
        // With all constraints frozen, physics does not move or turn the body until its
        // constraints are changed.
        body.constraints = RigidbodyConstraints.FreezeAll;
        return body;
    }

    /// <summary>One trigger of each kind down the corridor ahead of the player, a metre apart from the next each ten.</summary>
    static void Triggers()
    {
        BodyParts parts = Trigger<BodyParts>(15);
        parts.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "Scream" };
        // The body parts start hidden just past the trigger, at z 16.
        parts.viceraParts = new[] { "Guts", "Arm" }.Select(n => Place(n, new Vector3(201, 0, 16), null, false)).ToArray();

        StoryPopup story = Trigger<StoryPopup>(25);
        story.storyscreen = Panel("StoryPage", 0.5f, 0.5f, 500, 400, null).gameObject;
        story.storyscreen.SetActive(false);
        // These lookups by name and tag depend on Player() having already run.
        story.playerCamera = GameObject.Find("PlayerCamera");
        story.enableMouse = GameObject.FindGameObjectWithTag("Player").GetComponent<vp_FPInput>();

        SurpriseTrigger surprise = Trigger<SurpriseTrigger>(35);
        // The ghost starts hidden. The chair's mover starts disabled and targets a point 4 m
        // across the corridor at speed 30.
        surprise.surpriseObject = new[] { Place("Ghost", new Vector3(200, 1, 38), null, false) };
        moveItmoveIt chair = Place("Chair", new Vector3(198, 0.5f, 36)).AddComponent<moveItmoveIt>();
        chair.target = Place("ChairTarget", new Vector3(202, 0, 36)).transform;
        chair.speed = 30;
        chair.enabled = false;
        surprise.movingObjects = new[] { chair.gameObject };
        // The lamp hangs 3 m up above the trigger. Its rigidbodySound has two clips to choose
        // from.
        Rigidbody lamp = Held("Lamp", new Vector3(203, 3, 35));
        lamp.gameObject.AddComponent<AudioSource>();
        lamp.gameObject.AddComponent<rigidbodySound>().clipList = new[] { new AudioClip { name = "Crash" }, new AudioClip { name = "Clang" } };
        surprise.droppingObjects = new[] { lamp.gameObject };

        majorSurpriseTrigger scare = Trigger<majorSurpriseTrigger>(45);
        scare.audioScare = Place("ScareSound", new Vector3(200, 2, 48));
        scare.audioScare.AddComponent<AudioSource>().clip = new AudioClip { name = "Howl" };
        // The hanging body is frozen in place at a height of 4.
        scare.scareObjects = new[] { Held("HangingBody", new Vector3(198, 4, 46)).gameObject };

        soundEnviroTrig drip = Trigger<soundEnviroTrig>(55);
        // The drip trigger plays through its own AudioSource.
        drip.soundClip = drip.gameObject.AddComponent<AudioSource>();
        drip.soundClip.clip = new AudioClip { name = "Dripping" };

        // Two fog triggers: the one at 65 is marked as the entrance and the one at 75 keeps the
        // default.
        Trigger<toggleFog>(65).entrance = true;
        Trigger<toggleFog>(75);
    }

    /// <summary>The creature on its ledge above a waypoint grid, with a wall in the grid.</summary>
    static void Creature(GameController control)
    {
        wyapointGen grid = Make("WaypointGrid").AddComponent<wyapointGen>();
        // The grid bounds span 42 units on each axis around the start point (240, 0), with a
        // spacing of 8.
        grid.minX = 219;
        grid.maxX = 261;
        grid.minY = -21;
        grid.maxY = 21;
        grid.startX = 240;
        grid.startY = 0;
        grid.diameter = 8;
        // Loads the waypoint prefab that Program registered before any level loaded. The result is
        // cast to GameObject.
        grid.waypoint = ((GameObject)Resources.Load("Waypoint")).transform;
        waypointManagement paths = Make("WaypointPaths").AddComponent<waypointManagement>();
        paths.connectDistance = 5;
        grid.pathController = paths.transform;
        GameObject wall = Place("Wall", new Vector3(250, 1, 6), null);
        // Layer 8 is the layer that Prefabs names "Tile", so the wall shares the tiles' layer.
        wall.layer = 8;
        wall.AddComponent<BoxCollider>().size = new Vector3(1, 4, 10);

        // The creature starts 4 m up at z 10. Its camera child starts inactive.
        GameObject creature = Place("Creature", new Vector3(240, 4, 10));
        creature.AddComponent<CharacterController>();
        GameObject eyes = Make("CreatureCamera", creature.transform, false);
        eyes.AddComponent<Camera>();
        eyes.AddComponent<AudioListener>();
        GameObject skin = Make("Skin", creature.transform);
        skin.AddComponent<MeshRenderer>();
        fade flicker = skin.AddComponent<fade>();
        Make("Body", creature.transform);

        soundSystem sounds = creature.AddComponent<soundSystem>();
        // The clips are made in the same order as clipStrings, so sounds[i] carries the name
        // clipStrings[i].
        sounds.clipStrings = new[] { "scampering", "Breathing (alt)", "Swipe (Hit)", "Swipe (Miss)", "Growl1", "Growl2", "Growl3", "Growl4", "ThudAgainstGround" };
        sounds.sounds = sounds.clipStrings.Select(n => new AudioClip { name = n }).ToArray();
        sounds.soundPlayer = creature.AddComponent<AudioSource>();
        guiFade hitText = Text("HitText", "", 0.45f, 0.75f, null, 28).gameObject.AddComponent<guiFade>();
        // The hit flash is a full-screen texture that starts fully transparent.
        hitText.fadingObject = Panel("HitFlash", 0.5f, 0.5f, 800, 600, null).gameObject;
        hitText.fadingObject.guiTexture.color = new Color(1, 1, 1, 0);
        aiAnimationController animations = creature.AddComponent<aiAnimationController>();
        animations.aiAnimation = creature.AddComponent<Animator>();
        animations.aiSounds = sounds;
        animations.guiObject = hitText;
        // The chained assignment gives all four of these lengths 1.5, and the next line does the
        // same for the other two.
        animations.walkSpeed = animations.backhandLength = animations.reachLength = animations.screamLength = 1.5f;
        animations.growlLength = animations.idleLength = 1.5f;

        SwitchPerspective perspective = creature.AddComponent<SwitchPerspective>();
        perspective.gcontrol = control;
        perspective.playerCamera = GameObject.Find("PlayerCamera").GetComponent<Camera>();
        perspective.npcCamera = eyes.GetComponent<Camera>();
        perspective.playerAnimCtrl = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAnimationController>();
        perspective.pictureInPicture = true;
        // The creature's view is set up as picture-in-picture, with the player camera kept
        // enabled.
        perspective.keepPlayerCameraEnabled = true;

        creeperOverlapS creeper = creature.AddComponent<creeperOverlapS>();
        creeper.attackTime = 1;
        creeper.switchTime = 2;
        creeper.followDistance = 8;
        creeper.attackDistance = 3;
        creeper.aiAnimations = animations;
        creeper.waypointList = paths;
        creeper.gControl = control;
        creeper.mapArea = grid;
        creeper.flickering = flicker;
        // The chasing script starts disabled, with its references filled in beforehand.
        creeper.enabled = false;

        idleBehaviours idle = creature.AddComponent<idleBehaviours>();
        idle.aiAnimations = animations;
        idle.seconds = 1;
        idle.jumpStart = true;
        idle.activateDistance = 8;
        // The idle script's jump target is 6 m in front of the creature's ledge.
        idle.jumpTarget = Place("JumpTarget", new Vector3(240, 1, 4));

        // A separate jump tester, with its own ledge and target, stands on the other side of the
        // grid.
        JumpTest tester = Place("JumpTester", new Vector3(230, 4, -10)).AddComponent<JumpTest>();
        tester.seconds = 2;
        tester.jumpTarget = Place("JumpTesterTarget", new Vector3(230, 1, -4));
        tester.testJump = true;

        GameObject reach = Place("Reachpoints", new Vector3(240, 1, -10));
        // The two reach points sit 2 m to either side of their parent.
        Place("ReachLeft", new Vector3(238, 1, -10), reach.transform);
        Place("ReachRight", new Vector3(242, 1, -10), reach.transform);
        reach.AddComponent<ReachpointManager>();
    }
}
