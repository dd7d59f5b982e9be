/*
 * Builds small scenes around the player from Level.Build, each holding one trigger component on a
 * 2-unit trigger box, then moves the player in and out a frame at a time and checks what each
 * trigger switched on, released, played or logged. Build fills the shared level field and runs the
 * first frame, so it must come before MovePlayer or any use of level. Held makes bodies that stay
 * put until a trigger clears their constraints, and the tests check both the release and the fall
 * that follows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The triggers and things the player sets off, moved into and out of them as the physics steps
/// would see it.
/// </summary>
public class TriggerTests : EngineTest
{
    /// <summary>
    /// Set by Build and null until then; MovePlayer and the asserts read the player, its camera and
    /// the fog objects from it.
    /// </summary>
    Level level;

    /// <summary>
    /// The object is named after the component type, and its 2x2x2 trigger box spans 1 unit each
    /// way from position, so a player placed at position is inside and one at (20, 0, 0) is far
    /// outside.
    /// </summary>
    T Trigger<T>(Vector3 position) where T : Component
    {
        GameObject go = Obj(typeof(T).Name);
        go.transform.position = position;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(2, 2, 2);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A solid box whose body has every constraint frozen, so it hangs in place until something
    /// sets its constraints to None; the tests then expect its y to drop below the start.
    /// </summary>
    static Rigidbody Held(string name, Vector3 position)
    {
        GameObject go = Obj(name);
        go.transform.position = position;
        go.AddComponent<BoxCollider>();
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.constraints = RigidbodyConstraints.FreezeAll;
        return body;
    }

    /// <summary>
    /// The player starts at (20, 0, 0), clear of every trigger these tests place, before the test's
    /// own objects are added; the frame after building lets the scene settle so the first move is a
    /// real entry.
    /// </summary>
    void Build(System.Action build)
    {
        Host.BuildScene(() =>
        {
            level = Level.Build();
            level.player.transform.position = new Vector3(20, 0, 0);
            build();
        });
        Host.Frame();
    }

    /// <summary>
    /// Teleports rather than walks, so each call is one step in which the trigger sees the player
    /// arrive or leave.
    /// </summary>
    void MovePlayer(Vector3 position)
    {
        level.player.transform.position = position;
        Host.Frame();
    }

    [Fact]
    public void BodyPartsScreamAndShowTheVisceraOnce()
    {
        BodyParts parts = null;
        Build(() =>
        {
            parts = Trigger<BodyParts>(Vector3.zero);
            parts.gameObject.AddComponent<AudioSource>();
            parts.viceraParts = new[] { Obj("Gut", null, false), Obj("Arm", null, false) };
        });
        MovePlayer(Vector3.zero);
        Assert.True(parts.audio.isPlaying);
        Assert.All(parts.viceraParts, p => Assert.True(p.activeSelf));
        // Leaving and entering again must not fire a second time: the log has to hold the message
        // just once.
        MovePlayer(new Vector3(20, 0, 0));
        MovePlayer(Vector3.zero);
        Assert.Single(Host.Log, "Screamer triggered");
    }

    [Fact]
    public void StoryPopupShowsTheStoryAndStopsTime()
    {
        StoryPopup popup = null;
        Build(() =>
        {
            popup = Trigger<StoryPopup>(Vector3.zero);
            popup.storyscreen = Obj("Story", null, false);
            popup.playerCamera = level.playerCamera;
            popup.enableMouse = level.player.GetComponent<vp_FPInput>();
        });
        // Entering is expected to stop time, force the cursor and silence the player's audio
        // listener.
        MovePlayer(Vector3.zero);
        Assert.True(popup.storyscreen.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(popup.enableMouse.ForceCursor);
        Assert.False(level.playerCamera.GetComponent<AudioListener>().enabled);
    }

    [Fact]
    public void SurpriseTriggerShowsMovesAndDropsItsObjectsThenGoes()
    {
        SurpriseTrigger surprise = null;
        moveItmoveIt mover = null;
        Rigidbody dropped = null;
        Build(() =>
        {
            surprise = Trigger<SurpriseTrigger>(Vector3.zero);
            surprise.surpriseObject = new[] { Obj("Ghost", null, false) };
            mover = Add<moveItmoveIt>("Chair");
            mover.enabled = false;
            mover.speed = 6;
            mover.target = Obj("ChairTarget").transform;
            mover.target.position = new Vector3(0, 5, 10);
            surprise.movingObjects = new[] { mover.gameObject };
            dropped = Held("Lamp", new Vector3(0, 10, 10));
            surprise.droppingObjects = new[] { dropped.gameObject };
        });
        // One entry is expected to show, start, release and then turn off the trigger itself, all
        // in the same frame.
        MovePlayer(Vector3.zero);
        Assert.True(surprise.surpriseObject[0].activeSelf);
        Assert.True(mover.enabled);
        Assert.Equal(RigidbodyConstraints.None, dropped.constraints);
        Assert.False(surprise.gameObject.activeSelf);

        // It heads for the target's x and z at its own height.
        Host.Frame();
        // Speed 6 over one 1/60 s frame gives the 0.1 step along z.
        Near(new Vector3(0, 0, 0.1f), mover.transform.position);
        // The mover turns itself off after its first step, so the next frame leaves it where it
        // was.
        Assert.False(mover.enabled);
        Host.Frame();
        Near(new Vector3(0, 0, 0.1f), mover.transform.position);
        Assert.True(dropped.transform.position.y < 10);
    }

    [Fact]
    public void MajorSurpriseTriggerPlaysTheScareAndDropsObjectsOnce()
    {
        majorSurpriseTrigger scare = null;
        Rigidbody dropped = null;
        Build(() =>
        {
            scare = Trigger<majorSurpriseTrigger>(Vector3.zero);
            scare.audioScare = Obj("Scream");
            scare.audioScare.AddComponent<AudioSource>();
            dropped = Held("Body", new Vector3(0, 10, 10));
            scare.scareObjects = new[] { dropped.gameObject };
        });
        MovePlayer(Vector3.zero);
        Assert.True(scare.audioScare.audio.isPlaying);
        // At 1.9 s the object is still frozen; by 2.1 s it is released and the trigger is gone.
        Host.Wait(1.9f);
        Assert.Equal(RigidbodyConstraints.FreezeAll, dropped.constraints);
        Host.Wait(0.2f);
        Assert.Equal(RigidbodyConstraints.None, dropped.constraints);
        Assert.False(scare.gameObject.activeSelf);
        // Ten frames give the released body time to fall below its start height.
        Host.Frames(10);
        Assert.True(dropped.transform.position.y < 10);
    }

    [Fact]
    public void SoundTriggerPlaysOnEnterAndStopsOnLeave()
    {
        soundEnviroTrig sound = null;
        Build(() =>
        {
            sound = Trigger<soundEnviroTrig>(Vector3.zero);
            sound.soundClip = sound.gameObject.AddComponent<AudioSource>();
        });
        MovePlayer(Vector3.zero);
        Assert.True(sound.soundClip.isPlaying);
        MovePlayer(new Vector3(20, 0, 0));
        Assert.False(sound.soundClip.isPlaying);
    }

    [Fact]
    public void LeavingAnEntranceTurnsTheFogOnAndLeavingTheOtherTurnsItOff()
    {
        Build(() =>
        {
            // Only the first trigger is an entrance; the other keeps its default.
            Trigger<toggleFog>(Vector3.zero).entrance = true;
            Trigger<toggleFog>(new Vector3(0, 0, 10));
        });
        // Standing in the entrance leaves the fog off; stepping out of it turns every fog emitter
        // on.
        MovePlayer(Vector3.zero);
        Assert.All(level.fog, f => Assert.False(f.GetComponent<ParticleSystem>().enableEmission));
        MovePlayer(new Vector3(20, 0, 0));
        Assert.All(level.fog, f => Assert.True(f.GetComponent<ParticleSystem>().enableEmission));
        // Passing in and out of the other trigger turns the fog off again.
        MovePlayer(new Vector3(0, 0, 10));
        MovePlayer(new Vector3(20, 0, 0));
        Assert.All(level.fog, f => Assert.False(f.GetComponent<ParticleSystem>().enableEmission));
    }

    [Fact]
    public void AFreedRigidbodyFallsOntoTheFloorAndPlaysOneOfItsClips()
    {
        rigidbodySound sound = null;
        Build(() =>
        {
            // The floor's top sits at y 0.5, so the unit crate dropped from 3 comes to rest with
            // its centre at 1.
            BoxCollider floor = Add<BoxCollider>("Floor");
            floor.size = new Vector3(10, 1, 10);
            Rigidbody body = Held("Crate", new Vector3(0, 3, 0));
            body.constraints = RigidbodyConstraints.None;
            body.gameObject.AddComponent<AudioSource>();
            sound = body.gameObject.AddComponent<rigidbodySound>();
            sound.clipList = new[] { new AudioClip { name = "Bang" }, new AudioClip { name = "Thud" } };
        });
        // Sixty frames, one second, are enough to land; the log must show exactly one collision
        // sound.
        Host.Frames(60);
        Assert.True(sound.audio.isPlaying);
        Assert.Contains(sound.audio.clip, sound.clipList);
        Assert.Equal(1f, sound.transform.position.y, 3);
        Assert.Single(Host.Log, "Playing collision sound - Crate");
    }

    [Fact]
    public void AClickUsesThePanelCardOrKeyAheadAndNothingElse()
    {
        OpsPanel panel = null;
        AccessController card = null;
        CollectKey key = null;
        GameObject cardLock = null, keyModel = null;
        Build(() =>
        {
            // This overrides the (20, 0, 0) start so the three targets stand 1.5 units around the
            // player.
            level.player.transform.position = Vector3.zero;
            panel = Add<OpsPanel>("Panel");
            panel.gameObject.AddComponent<BoxCollider>();
            panel.gameObject.AddComponent<MeshRenderer>().materials = new[] { new Material(), new Material() };
            panel.transform.position = new Vector3(0, 1.6f, 1.5f);
            panel.interactScreen = Obj("Interact");
            panel.receiver = panel.gameObject.AddComponent<OpsReceiver>();
            card = Add<AccessController>("Card");
            card.gameObject.AddComponent<BoxCollider>();
            card.transform.position = new Vector3(1.5f, 1.6f, 0);
            card.keyCards = new[] { Obj("CardModel", null, false) };
            card.locks = new[] { cardLock = Obj("Lock") };
            key = Add<CollectKey>("Key");
            key.gameObject.AddComponent<BoxCollider>();
            key.transform.position = new Vector3(-1.5f, 1.6f, 0);
            key.keyObject = new[] { keyModel = Obj("KeyModel") };
        });
        Transform look = level.playerCamera.transform;
        // Turns the camera to the yaw, then presses and releases across two frames; yaw 0 faces
        // the panel, 90 the card, 270 the key and 180 nothing.
        void ClickFacing(float yaw)
        {
            look.rotation = Quaternion.Euler(0, yaw, 0);
            Host.MouseButton(0, true);
            Host.Frame();
            Host.MouseButton(0, false);
            Host.Frame();
        }
        ClickFacing(180);
        Assert.True(panel.interactScreen.activeSelf);
        Assert.True(card.gameObject.activeSelf);
        Assert.True(key.gameObject.activeSelf);
        // While the game is paused a click uses nothing.
        Tap(KeyCode.Escape);
        ClickFacing(0);
        Assert.True(panel.interactScreen.activeSelf);
        // The second Escape unpauses, so the same click now reaches the panel.
        Tap(KeyCode.Escape);

        ClickFacing(0);
        Assert.False(panel.interactScreen.activeSelf);
        // Using the panel hides its interact screen and turns its second material black.
        Assert.Equal(Color.black, panel.GetComponent<MeshRenderer>().materials[1].color);
        ClickFacing(90);
        Assert.False(card.gameObject.activeSelf);
        Assert.False(cardLock.activeSelf);
        ClickFacing(270);
        Assert.False(key.gameObject.activeSelf);
        Assert.False(keyModel.activeSelf);
        NoErrors();
    }
}
