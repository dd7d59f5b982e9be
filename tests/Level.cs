/*
 * Builds the object graph that a level scene needs and keeps references to its parts in public
 * fields for tests to check. Build creates the player with its input, controller, damage, score,
 * animation and interaction components. It adds a camera child carrying veins, watch and two fog
 * emitters. It then adds a GameController wired to its pause, controls and death screens, a timer
 * text, a score table of five texts and a prompt of six textures. Child parents and positions each
 * helper object.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// What a level scene holds around the scripts under test: the player with its camera, and the
/// object named "GameController" with its screens, timer text, score table and prompts.
/// </summary>
public class Level
{
    /// <summary>
    /// These fields are set by Build. The same objects are also wired into the components, so tests
    /// can check them directly.
    /// </summary>
    public GameObject player, playerCamera, veins, watch, pauseMenu, controlsScreen, deathScreen;
    public GameObject[] fog;
    public GameController controller;
    public GUIText timerText;
    public GUIText[] scoreTexts;
    public GUITexture[] prompts;
    public FrostEffect frost;

    public static Level Build()
    {
        Level level = new Level();
        GameObject player = level.player = new GameObject("Player") { tag = "Player" };
        // A 1x2x1 box collider makes the player two units tall.
        player.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        player.AddComponent<vp_FPInput>();
        player.AddComponent<vp_FPController>();
        player.AddComponent<vp_PlayerDamageHandler>();
        player.AddComponent<scoreCalc>();
        // The camera sits 1.6 above the player's origin and moves with it as a child.
        GameObject camera = level.playerCamera = Child("PlayerCamera", player, new Vector3(0, 1.6f, 0));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        camera.AddComponent<vp_FPCamera>();
        level.frost = camera.AddComponent<FrostEffect>();
        level.veins = Child("Veins", camera, Vector3.zero);
        level.watch = Child("Watch", camera, Vector3.zero);
        // Veins and watch start hidden and are handed to PlayerAnimationController below.
        level.veins.SetActive(false);
        level.watch.SetActive(false);
        level.fog = new[] { Child("Fog1", camera, Vector3.zero), Child("Fog2", camera, Vector3.zero) };
        // Fog emitters start with emission off.
        foreach (GameObject emitter in level.fog) emitter.AddComponent<ParticleSystem>().enableEmission = false;
        PlayerAnimationController animations = player.AddComponent<PlayerAnimationController>();
        animations.veins = level.veins;
        animations.watch = level.watch;
        player.AddComponent<PlayerInteraction>().playerCamera = camera.GetComponent<Camera>();

        GameObject controller = new GameObject("GameController");
        level.controller = controller.AddComponent<GameController>();
        level.controller.pauseMenu = level.pauseMenu = new GameObject("PauseMenu");
        level.controller.controlsScreen = level.controlsScreen = new GameObject("ControlsScreen");
        // The controls and death screens start inactive, while the pause menu is left active.
        level.controlsScreen.SetActive(false);
        level.controller.deathScreen = level.deathScreen = new GameObject("DeathScreen");
        level.deathScreen.SetActive(false);
        level.timerText = new GameObject("Timer").AddComponent<GUIText>();
        level.controller.ui = level.timerText.gameObject;
        scoresManager scores = level.controller.scoretable = new GameObject("ScoreTable").AddComponent<scoresManager>();
        // Five score texts, Score0 to Score4, are created as children of the table.
        scores.textboxes = level.scoreTexts = Enumerable.Range(0, 5).Select(i => Child("Score" + i, scores.gameObject, Vector3.zero).AddComponent<GUIText>()).ToArray();
        ControlsPrompt prompt = new GameObject("ControlsPrompt").AddComponent<ControlsPrompt>();
        prompt.commandDisplay = level.prompts = Enumerable.Range(0, 6).Select(i => Child("Prompt" + i, prompt.gameObject, Vector3.zero).AddComponent<GUITexture>()).ToArray();
        // An alpha of 0 makes all six prompt textures start invisible.
        foreach (GUITexture texture in level.prompts) texture.color = new Color(1, 1, 1, 0);
        return level;
    }

    /// <summary>
    /// Sets the parent before the local position, so the position is relative to the parent.
    /// </summary>
    public static GameObject Child(string name, GameObject parent, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        return go;
    }
}
