/*
 * Checks the game controller and level props in a level that Host loads the way the game loads
 * scenes. Build registers an empty main menu at index 0 and a Kitchen level at index 1. The
 * Kitchen builder makes a fresh Level, optionally pushes the idle and frost timers out of reach,
 * and runs the test's additions. Build then loads level 1 and runs one frame before the test
 * inspects it. Props are driven by sending the same messages the game sends (Activate, PickUp,
 * PressButton), and time is moved with Host.Wait and Host.Frame. Scores and prompt flags are read
 * back from PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game controller, panels, doors, prompts and scores, in a level as a scene would hold it.
/// </summary>
public class GameplayTests : EngineTest
{
    /// <summary>
    /// Reassigned each time level 1 is built, so after a restart or reload it points to the new
    /// Level; tests keep the old one in a local to inspect it.
    /// </summary>
    Level level;

    void Build(System.Action more = null, bool longRun = true)
    {
        Host.RegisterLevel(0, "MainMenu", () => { });
        Host.RegisterLevel(1, "Kitchen", () =>
        {
            level = Level.Build();
            // The freeze test passes longRun false to keep the default idle and frost times; every
            // other test pushes both to 1000.
            if (longRun) level.controller.maxIdleTime = level.controller.frostStartTime = 1000;
            if (more != null) more();
        });
        Host.LoadLevel(1);
        Host.Frame();
    }

    /// <summary>
    /// No frame runs after the message, so the panel's response is checked immediately.
    /// </summary>
    static void Activate(OpsPanel panel) { panel.gameObject.SendMessage("Activate"); }

    static OpsPanel Panel(string name)
    {
        // Two materials because Screen reads materials[1]. The interact screen is a separate
        // object that the panel shows when ready and hides while in use.
        OpsPanel panel = Obj(name).AddComponent<OpsPanel>();
        panel.gameObject.AddComponent<MeshRenderer>().materials = new[] { new Material(), new Material() };
        panel.interactScreen = Obj(name + "Interact");
        return panel;
    }

    /// <summary>
    /// Colour of the panel's second material: the tests expect black while the panel is used and
    /// white once it is ready again.
    /// </summary>
    static Color Screen(OpsPanel panel) { return panel.GetComponent<MeshRenderer>().materials[1].color; }

    [Fact]
    public void EscapePausesAndResumesAndThePauseMenuLeads()
    {
        AudioSource music = null;
        Build(() => music = Add<AudioSource>("Music"));
        Assert.False(level.pauseMenu.activeSelf);
        // One tap of Escape pauses: time scale 0, music muted, pause menu up, and the cursor
        // unlocked and forced through the controller package's input.
        Tap(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.True(music.mute);
        Assert.True(level.pauseMenu.activeSelf);
        Assert.False(UnityEngine.Screen.lockCursor);
        Assert.True(level.player.GetComponent<vp_FPInput>().ForceCursor);
        // A second tap undoes each of these.
        Tap(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.False(music.mute);
        Assert.False(level.pauseMenu.activeSelf);
        Assert.True(UnityEngine.Screen.lockCursor);

        // Each button sends its function name to the controller's GameObject, as a GUI button
        // would.
        Press(MakeButton(level.controller.gameObject, "ShowControls"));
        Assert.True(level.controlsScreen.activeSelf);
        Press(MakeButton(level.controller.gameObject, "HideControls"));
        Assert.False(level.controlsScreen.activeSelf);
        Press(MakeButton(level.controller.gameObject, "QuitGame"));
        Assert.True(Host.QuitRequested);
        // Pauses again so ReturnToMainMenu is exercised from a paused game; it must put the time
        // scale back to 1.
        Tap(KeyCode.Escape);
        // The static backhand count is left at 2 so the reload below shows the new score does not
        // pick it up.
        aiAnimationController.backhandCount = 2;
        Press(MakeButton(level.controller.gameObject, "ReturnToMainMenu"));
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);
        // The next level played counts from zero.
        Host.LoadLevel(1);
        Host.Frame();
        Assert.Equal(0f, level.player.GetComponent<scoreCalc>().score);
        NoErrors();
    }

    [Fact]
    public void TheCountdownShowsTheWatchThenItsPromptAndCountsDown()
    {
        Build();
        Host.Wait(2.5f);
        // StartTimer shows the watch at once; 2 s later the watch is gone and prompt 4 is still
        // transparent.
        level.controller.StartTimer(20);
        Assert.True(level.watch.activeSelf);
        Host.Wait(2);
        Assert.False(level.watch.activeSelf);
        Assert.Equal(0f, level.prompts[4].color.a);
        // 3.5 s after the start, 16.5 of the 20 seconds remain, displayed as 0:16.
        Host.Wait(1.5f);
        // The watch prompt takes the screen from the prompt that was on it.
        Assert.True(level.prompts[4].color.a > 0.2f);
        Assert.Equal("0:16", level.timerText.text);
        // 7.5 s after the start, every prompt has faded below 0.2.
        Host.Wait(4);
        Assert.All(level.prompts, p => Assert.True(p.color.a < 0.2f));
        // After 20.5 s in all, the timer has reached zero and shows 0:00 rather than a negative
        // time.
        Host.Wait(13);
        Assert.Equal(0f, level.controller.timerScore);
        Assert.Equal("0:00", level.timerText.text);

        // 125.5 s displays as 2:05, that is minutes and then two-digit seconds.
        level.controller.StartTimer(125.5f);
        Host.Frame();
        Assert.Equal("2:05", level.timerText.text);
        // With the timer disabled, the display holds its value across 3 s.
        level.controller.SetTimerEnabled(false);
        Host.Wait(3);
        Assert.Equal("2:05", level.timerText.text);
        NoErrors();
    }

    [Fact]
    public void StandingStillFreezesThePlayerToDeathAndTheLevelRestarts()
    {
        Build(longRun: false);
        // The static attack counters are set to nonzero values so the restart can be shown to zero
        // them.
        aiAnimationController.backhandCount = 1;
        aiAnimationController.reachHitCount = 3;
        // After 6 s standing still, frost exceeds 0.05; a second of holding W lowers it again.
        Host.Wait(6);
        float frost = level.frost.FrostAmount;
        Assert.True(frost > 0.05f);
        Host.Press(KeyCode.W);
        Host.Wait(1);
        Host.Release(KeyCode.W);
        Assert.True(level.frost.FrostAmount < frost);

        // Kept because the restart replaces level with a new one.
        Level dying = level;
        // 15.1 s later a score of 5 is saved under the first high-score key and shown in the
        // table, before the death screen appears.
        Host.Wait(15.1f);
        Assert.Equal(5f, PlayerPrefs.GetFloat("Coffee InfusedKitchenscore0"));
        Assert.Equal("5", dying.scoreTexts[0].text);
        Assert.False(dying.deathScreen.activeSelf);
        // The death screen comes 2 s later, with gameplay input off, the controller stopped and
        // the camera script disabled.
        Host.Wait(2);
        Assert.True(dying.deathScreen.activeSelf);
        Assert.False(dying.player.GetComponent<vp_FPInput>().AllowGameplayInput);
        Assert.True(dying.player.GetComponent<vp_FPController>().stopped);
        Assert.False(dying.playerCamera.GetComponent<vp_FPCamera>().enabled);
        // 4 s later the level has restarted: counters at zero, a new Level, the old player
        // comparing equal to null, and no frost.
        Host.Wait(4);
        Assert.Equal(0, aiAnimationController.backhandCount);
        Assert.Equal(0, aiAnimationController.reachHitCount);
        Assert.NotSame(dying, level);
        Assert.True(dying.player == null);
        Assert.Equal(0f, level.frost.FrostAmount);
        NoErrors();
    }

    [Fact]
    public void TheChaseListCountsChasersAndAHitDamagesThePlayer()
    {
        Build();
        GameObject first = Obj("First"), second = Obj("Second");
        Assert.False(level.controller.beingChased());
        // With two chasers, stopping one leaves the chase on; beingChased turns false only when
        // both have stopped.
        level.controller.AddChase(first);
        level.controller.AddChase(second);
        level.controller.StopChase(first);
        Assert.True(level.controller.beingChased());
        level.controller.StopChase(second);
        Assert.False(level.controller.beingChased());
        // One hit takes health from 1 to 0.65.
        level.controller.playerHit();
        Assert.Equal(0.65f, level.player.GetComponent<vp_PlayerDamageHandler>().CurrentHealth, 4);
    }

    [Fact]
    public void AFinishedGameTakesItsPlaceInTheTopFive()
    {
        // Slots 0 and 1 already hold 9 and 5. Finishing with 7 puts it second, moves 5 to slot 2
        // and leaves 0 in the rest; the new entry is yellow and the others red.
        PlayerPrefs.SetFloat("Coffee InfusedKitchenscore0", 9);
        PlayerPrefs.SetFloat("Coffee InfusedKitchenscore1", 5);
        Build();
        level.controller.scoretable.finishedGame(7);
        Assert.Equal(new[] { "9", "7", "5", "0", "0" }, level.scoreTexts.Select(t => t.text));
        Assert.Equal(new[] { Color.red, Color.yellow, Color.red, Color.red, Color.red }, level.scoreTexts.Select(t => t.color));
        Assert.Equal(5f, PlayerPrefs.GetFloat("Coffee InfusedKitchenscore2"));
    }

    [Fact]
    public void APanelOpensItsDoorOnceUntilItResetsThenClosesIt()
    {
        OpsPanel panel = null;
        AccessDoor door = null;
        Build(() =>
        {
            panel = Panel("Panel");
            door = Obj("Door").AddComponent<AccessDoor>();
            door.gameObject.AddComponent<Animator>();
            door.gameObject.AddComponent<AudioSource>();
            door.opsPanel = panel;
            panel.receiver = door;
        });
        Animator animator = door.GetComponent<Animator>();
        // The first activation turns the screen black, hides the interact screen, and opens the
        // door with its sound.
        Activate(panel);
        Assert.Equal(Color.black, Screen(panel));
        Assert.False(panel.interactScreen.activeSelf);
        Assert.True(animator.GetBool("DoorOpen"));
        Assert.True(door.audio.isPlaying);
        // Activating again while the panel is in use leaves the door open.
        Activate(panel);
        Assert.True(animator.GetBool("DoorOpen"));
        // After 15.1 s the panel is ready again, with a white screen and the interact screen
        // shown, and the next activation closes the door.
        Host.Wait(15.1f);
        Assert.Equal(Color.white, Screen(panel));
        Assert.True(panel.interactScreen.activeSelf);
        Activate(panel);
        Assert.False(animator.GetBool("DoorOpen"));
    }

    [Fact]
    public void TheNeedleJackRunsItsPumpCycleAndResetsWhenTimeIsUp()
    {
        NeedleJack needle = null;
        OpsPanel panel = null;
        Light[] lights = null;
        Animator doorAnimator = null;
        Build(() =>
        {
            panel = Panel("NeedlePanel");
            panel.autoReset = false;
            needle = Obj("NeedleJack").AddComponent<NeedleJack>();
            needle.gameObject.AddComponent<AudioSource>();
            // The animator starts disabled so the test can see activation enable it.
            needle.gameObject.AddComponent<Animator>().enabled = false;
            needle.opsPanel = panel;
            panel.receiver = needle;
            needle.lights = lights = Enumerable.Range(0, 3).Select(i => Add<Light>("Light" + i)).ToArray();
            // All lights start off, so their switching on during the pump cycle can be observed.
            foreach (Light light in lights) light.enabled = false;
            needle.gasEmitter = Add<ParticleSystem>("Gas");
            needle.accessDoor = Obj("NeedleDoor");
            needle.accessDoor.AddComponent<AudioSource>();
            doorAnimator = needle.accessDoor.AddComponent<Animator>();
            needle.accessDoor.AddComponent<AccessDoor>();
        });
        // Activation starts the needle, its sound and its animator, keeps the gas off, and opens
        // the access door.
        Activate(panel);
        Assert.True(needle.needleOn);
        Assert.True(needle.audio.isPlaying);
        Assert.True(needle.GetComponent<Animator>().enabled);
        Assert.False(needle.gasEmitter.enableEmission);
        Assert.True(doorAnimator.GetBool("DoorOpen"));
        // The lights come on one at a time: the first after one frame, the second by 2 s, the
        // third by 4 s.
        Host.Frame();
        Assert.Equal(new[] { true, false, false }, lights.Select(l => l.enabled));
        Host.Wait(2);
        Assert.Equal(new[] { true, true, false }, lights.Select(l => l.enabled));
        Host.Wait(2);
        Assert.All(lights, l => Assert.True(l.enabled));
        // During the cycle the needle's countdown is shown on the level's timer text.
        Host.Wait(5);
        Assert.Equal("0:10", level.timerText.text);

        // Once its time is up, the needle stops: animator off, gas on, door closed, interact
        // screen shown and timeLeft back at 20.
        Host.Wait(11.1f);
        Assert.False(needle.needleOn);
        Assert.False(needle.GetComponent<Animator>().enabled);
        Assert.True(needle.gasEmitter.enableEmission);
        Assert.False(doorAnimator.GetBool("DoorOpen"));
        Assert.True(panel.interactScreen.activeSelf);
        Assert.Equal(20f, needle.timeLeft);
        // The lights then go out, the first one a frame later and all of them within 4.1 s.
        Host.Frame();
        Assert.False(lights[0].enabled);
        Host.Wait(4.1f);
        Assert.All(lights, l => Assert.False(l.enabled));
        // After the reset the timer text no longer changes.
        string shown = level.timerText.text;
        Host.Wait(2);
        Assert.Equal(shown, level.timerText.text);
        NoErrors();
    }

    [Fact]
    public void TheFakeDoorCyclesAFrameAtATimeUntilTheNextActivation()
    {
        OpsPanel panel = null;
        FakeAccessDoor door = null;
        Build(() =>
        {
            panel = Panel("FakePanel");
            door = Obj("FakeDoor").AddComponent<FakeAccessDoor>();
            door.gameObject.AddComponent<Animator>();
            door.gameObject.AddComponent<Animation>();
            door.gameObject.AddComponent<AudioSource>();
            door.opsPanel = panel;
            panel.receiver = door;
        });
        // Activation starts the cycle, with the animator at speed 3 and the sound playing.
        Activate(panel);
        Assert.True(door.doorIsCycling);
        Assert.Equal(3f, door.anim.speed);
        Assert.True(door.audio.isPlaying);
        // Three frames must advance frameCount by exactly three.
        int frame = Time.frameCount;
        Host.Frames(3);
        Assert.Equal(frame + 3, Time.frameCount);
        // While cycling, a DoorOpen flag cleared by hand is set again by the next frame.
        door.anim.SetBool("DoorOpen", false);
        Host.Frame();
        Assert.True(door.anim.GetBool("DoorOpen"));

        // After the panel's 15.1 s reset, a second activation stops the cycle, and a cleared
        // DoorOpen then stays cleared.
        Host.Wait(15.1f);
        Activate(panel);
        Assert.False(door.doorIsCycling);
        Host.Frame();
        door.anim.SetBool("DoorOpen", false);
        Host.Frame();
        Assert.False(door.anim.GetBool("DoorOpen"));
        NoErrors();
    }

    [Fact]
    public void OneCardOrKeyIsShownAndPickingItUpHidesItAndForTheCardALock()
    {
        AccessController card = null;
        CollectKey key = null;
        Build(() =>
        {
            card = Add<AccessController>("Card");
            // The card models are hidden children of the card; after the build exactly one of them
            // must be shown.
            card.keyCards = Enumerable.Range(0, 3).Select(i => Obj("CardModel" + i, card.transform, false)).ToArray();
            card.locks = Enumerable.Range(0, 3).Select(i => Obj("Lock" + i)).ToArray();
            key = Add<CollectKey>("Key");
            key.keyObject = Enumerable.Range(0, 3).Select(i => Obj("KeyModel" + i, key.transform, false)).ToArray();
        });
        GameObject shownCard = card.keyCards.Single(c => c.activeSelf);
        GameObject shownKey = key.keyObject.Single(k => k.activeSelf);
        // activeInHierarchy also turns false if the card object itself is deactivated; exactly one
        // lock must be hidden.
        card.gameObject.SendMessage("PickUp");
        Assert.False(shownCard.activeInHierarchy);
        Assert.Single(card.locks, l => !l.activeSelf);
        // Picking up the key hides both its shown model and the key object itself.
        key.gameObject.SendMessage("PickUp");
        Assert.False(shownKey.activeSelf);
        Assert.False(key.gameObject.activeSelf);
    }

    [Fact]
    public void PromptsComeInOrderEachDismissedByItsKeyAndOnlyOnceUnlessAlwaysShown()
    {
        Build();
        // A key pressed before its prompt shows does not dismiss it.
        Tap(KeyCode.W);
        // Pairs of dismissing key and prompt index. Index 4 is left out because it is the watch
        // prompt, which the timer brings up.
        var order = new[] { (KeyCode.W, 0), (KeyCode.C, 1), (KeyCode.Space, 2), (KeyCode.LeftShift, 3), (KeyCode.Q, 5) };
        foreach (var (key, index) in order)
        {
            // Each prompt is up 3.5 s after the previous one was dismissed, and 1.5 s after its
            // key has been tapped it has faded below 0.2.
            Host.Wait(3.5f);
            Assert.Equal(index, System.Array.FindIndex(level.prompts, p => p.color.a > 0.2f));
            Tap(key);
            Host.Wait(1.5f);
            Assert.All(level.prompts, p => Assert.True(p.color.a < 0.2f));
        }
        // Dismissing the last prompt leaves its flag in PlayerPrefs.
        Assert.True(PlayerPrefs.HasKey("ShowPrompt5"));

        // After a reload, none of the prompts already seen appears again.
        Host.LoadLevel(1);
        Host.Wait(3.5f);
        Assert.All(level.prompts, p => Assert.Equal(0f, p.color.a));

        // A fresh Build with showEveryTime set on the controls prompt brings prompt 0 back despite
        // the saved flags.
        Build(() => GameObject.Find("ControlsPrompt").GetComponent<ControlsPrompt>().showEveryTime = true);
        Host.Wait(3.5f);
        Assert.True(level.prompts[0].color.a > 0.2f);
        NoErrors();
    }
}
