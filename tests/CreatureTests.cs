using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The creature as a level holds it: a waypoint grid, and on the creature its AI, animations,
/// sounds, perspective switch with its camera, flickering skin and the GUI text for the player.
/// </summary>
public class CreatureTests : EngineTest
{
    /// <summary>
    /// Filled in by Build and read by the test afterwards; xUnit creates a new instance for each
    /// test, so nothing here carries over between tests.
    /// </summary>
    Level level;
    GameObject creature, npcCamera;
    creeperOverlapS creeper;
    Animator animator;
    soundSystem sounds;
    GUIText message;
    fade flicker;

    /// <summary>
    /// Used both as clipStrings and as the names of the AudioClips, in the same order, so a clip
    /// chosen by name can be read back through Playing; the assertions match these exact strings or
    /// their prefixes.
    /// </summary>
    static readonly string[] clipNames = { "scampering", "Breathing (alt)", "Swipe (Hit)", "Swipe (Miss)", "Growl1", "Growl2", "Growl3", "Growl4", "ThudAgainstGround" };

    void Build(Vector3 position, Action more = null)
    {
        // The counters are static, so they outlive the previous test's scene and must be zeroed
        // before any attack in this one is counted.
        aiAnimationController.backhandCount = 0;
        aiAnimationController.reachHitCount = 0;
        // A fixed seed makes the creature's random choices repeat from run to run, which keeps the
        // frame budgets and expected states below stable.
        UnityEngine.Random.InitState(3);
        Host.BuildScene(() =>
        {
            level = Level.Build();
            // Both timers are pushed to 1000 so idle freezing never interferes with a creature
            // test; GameplayTests shows the player freezing within seconds under the defaults.
            level.controller.maxIdleTime = level.controller.frostStartTime = 1000;
            // The player starts at (9,0,-9), about 12.8 from the creature at the origin, so well
            // outside followDistance 6.
            level.player.transform.position = new Vector3(9, 0, -9);
            // Spans -30 to 30 on both axes with spacing 6, which leaves the creature plenty of
            // room to wander around the middle.
            wyapointGen grid = WaypointGrid(-30, 30, 6, 3);

            creature = Obj("Creature");
            creature.transform.position = position;
            creature.AddComponent<CharacterController>();
            // The creature's camera starts inactive; the chase and perspective tests expect it to
            // become active when the view switches to the creature.
            npcCamera = Obj("CreatureCamera", creature.transform, false);
            npcCamera.AddComponent<Camera>();
            npcCamera.AddComponent<AudioListener>();
            GameObject skin = Obj("Skin", creature.transform);
            skin.AddComponent<MeshRenderer>();
            flicker = skin.AddComponent<fade>();
            // Body must stay the third child, after CreatureCamera and Skin, because the jump test
            // reads it back with GetChild(2).
            Obj("Body", creature.transform);
            animator = creature.AddComponent<Animator>();
            sounds = creature.AddComponent<soundSystem>();
            sounds.clipStrings = clipNames;
            // Each AudioClip carries the name of its entry, which is how Playing identifies what
            // the creature is playing.
            sounds.sounds = clipNames.Select(n => new AudioClip { name = n }).ToArray();
            sounds.soundPlayer = creature.AddComponent<AudioSource>();
            // The hit text and a fully transparent HitSprite texture; the chase test expects the
            // texture to fade in to exactly 0.25 on a hit and back to 0.
            guiFade gui = Add<guiFade>("HitText");
            message = gui.gameObject.AddComponent<GUIText>();
            gui.fadingObject = Obj("HitSprite");
            gui.fadingObject.AddComponent<GUITexture>().color = new Color(1, 1, 1, 0);
            aiAnimationController animations = creature.AddComponent<aiAnimationController>();
            animations.aiAnimation = animator;
            animations.aiSounds = sounds;
            animations.guiObject = gui;
            // Every action lasts 1 second, so the tests wait 1.1 s for an action to finish and for
            // walking to resume.
            animations.backhandLength = animations.reachLength = animations.screamLength = 1;
            SwitchPerspective perspective = creature.AddComponent<SwitchPerspective>();
            perspective.playerCamera = level.playerCamera.GetComponent<Camera>();
            perspective.npcCamera = npcCamera.GetComponent<Camera>();
            perspective.playerAnimCtrl = level.player.GetComponent<PlayerAnimationController>();
            creeper = creature.AddComponent<creeperOverlapS>();
            // With followDistance 6 and attackDistance 3, the chase test pins the player at 5 to
            // start a chase without an attack, at 4.5 to stay chased but out of reach, and at 1 to
            // draw an attack.
            creeper.attackTime = creeper.switchTime = 1;
            creeper.followDistance = 6;
            creeper.attackDistance = 3;
            creeper.aiAnimations = animations;
            creeper.waypointList = grid.pathController.GetComponent<waypointManagement>();
            creeper.gControl = level.controller;
            creeper.mapArea = grid;
            creeper.flickering = flicker;
            // Runs inside the same BuildScene callback, after the standard wiring, so a test can
            // disable the AI or add parts before the first frame it steps.
            if (more != null) more();
        });
    }

    /// <summary>
    /// Checks done before every frame and once more at the end, so it returns true as soon as the
    /// condition holds and false if the budget (240 frames by default) runs out. eachFrame runs
    /// before each frame, which lets callers re-pin positions every step.
    /// </summary>
    static bool RunUntil(Func<bool> done, Action eachFrame = null, int frames = 240)
    {
        for (int i = 0; i < frames && !done(); i++)
        {
            if (eachFrame != null) eachFrame();
            Host.Frame();
        }
        return done();
    }

    /// <summary>Puts the player ahead of the creature on its level, at a ground distance along its facing.</summary>
    Vector3 Ahead(float distance, Vector3 direction)
    {
        // y is forced to 0 so the player stands on the ground while the creature is at height 1;
        // for example, the creature at (0,1,0) with distance 5 and direction (0,0,1) gives
        // (0,0,5).
        Vector3 p = creature.transform.position + direction * distance;
        return new Vector3(p.x, 0, p.z);
    }

    /// <summary>
    /// Flattened onto the ground plane and renormalised, so a tilted creature still yields a unit
    /// horizontal direction.
    /// </summary>
    Vector3 Facing { get { Vector3 f = creature.transform.forward; f.y = 0; return f.normalized; } }

    /// <summary>
    /// Name of the clip currently set on the creature's AudioSource, whether or not it is still
    /// audible.
    /// </summary>
    string Playing { get { return sounds.soundPlayer.clip.name; } }

    [Fact]
    public void TheCreatureWandersChasesAttacksAndLosesThePlayer()
    {
        // After 60 frames of wandering the creature must have moved and be walking to the
        // scampering clip, with no chase because the player is far away.
        Build(new Vector3(0, 1, 0));
        Host.Frames(60);
        Assert.NotEqual(new Vector3(0, 1, 0), creature.transform.position);
        Assert.True(animator.GetBool("onWalk"));
        Assert.Equal("scampering", Playing);
        Assert.False(level.controller.beingChased());

        // From here on the player keeps a gap ahead of the creature, which starts each step at
        // the middle of the grid.
        Vector3 toPlayer = Facing;
        // Puts the creature back at the grid centre, then re-pins the player every frame so the
        // gap holds while the creature moves. toPlayer was taken once, so later turns of the
        // creature do not move the line the player sits on.
        bool Keep(float gap, Func<bool> done, Action more = null)
        {
            creature.transform.position = new Vector3(0, 1, 0);
            return RunUntil(done, () =>
            {
                level.player.transform.position = Ahead(gap, toPlayer);
                if (more != null) more();
            });
        }
        // A gap of 5 is inside followDistance but outside attackDistance, so a chase starts
        // without an attack; the view switch to the creature, the breathing clip and the opaque
        // skin come with it.
        Assert.True(Keep(5, level.controller.beingChased));
        Assert.True(npcCamera.activeSelf);
        Assert.False(level.playerCamera.GetComponent<Camera>().enabled);
        Assert.Equal("Breathing (alt)", Playing);
        Assert.Equal(1f, flicker.renderer.material.color.a);
        // Q held keeps the creature's camera past switchTime, until it is let go.
        Host.Press(KeyCode.Q);
        // Time.time is the scaled game clock, so 1.5 s here outlasts switchTime 1 while Q is held.
        float until = Time.time + 1.5f;
        Assert.True(Keep(4.5f, () => Time.time > until));
        Assert.True(npcCamera.activeSelf);
        Host.Release(KeyCode.Q);
        // Once Q is let go, the view must return to the player within the frame budget.
        Assert.True(Keep(4.5f, () => !npcCamera.activeSelf));

        // before is re-measured every frame until the backhand lands, so it holds the distance
        // from just before the hit.
        vp_PlayerDamageHandler health = level.player.GetComponent<vp_PlayerDamageHandler>();
        float before = 0;
        Assert.True(Keep(1, () => aiAnimationController.backhandCount == 1,
            () => before = Vector3.Distance(level.player.transform.position, creature.transform.position)));
        // The hit must knock the player more than 0.5 further away than that last pinned distance.
        Assert.True(Vector3.Distance(level.player.transform.position, creature.transform.position) > before + 0.5f);
        Assert.Equal("Hit +1", message.text);
        // Health starts at 1 in the damage-handler stub, and one hit must remove exactly
        // hitDamage, compared to 4 decimals.
        Assert.Equal(1 - level.controller.hitDamage, health.CurrentHealth, 4);
        Assert.True(animator.GetBool("onAttackBackhand"));
        Assert.Equal("Swipe (Hit)", Playing);
        // The hit flashes: the texture fades in while the message shows, and out when it clears.
        GUITexture flash = message.GetComponent<guiFade>().fadingObject.guiTexture;
        // Held at 4.5, beyond attackDistance, while the flash fades in, the message clears and the
        // flash fades out. The exact float comparisons require the fade to stop on 0.25 and on 0
        // rather than pass them.
        Assert.True(Keep(4.5f, () => flash.color.a == 0.25f));
        Assert.Equal("Hit +1", message.text);
        Assert.True(Keep(4.5f, () => message.text == ""));
        Assert.True(Keep(4.5f, () => flash.color.a == 0));

        // The attack is started with the player at 1 for a single frame, then the player is held
        // out of reach at 4.5. The test expects this attack to end as a missed reach counted as an
        // escape, with the backhand count still 1.
        level.player.transform.position = Ahead(1, toPlayer);
        Host.Frame();
        Assert.True(Keep(4.5f, () => aiAnimationController.reachHitCount == 1));
        Assert.Equal("Escape +1", message.text);
        Assert.Equal(1, aiAnimationController.backhandCount);
        Assert.Equal("Swipe (Miss)", Playing);

        // A 1×1×4 box on layer 8, re-placed every frame halfway between the creature and a player
        // held at 4, raised 1 to the creature's height; the chase is expected to end with the
        // player lost.
        GameObject wall = Obj("Wall");
        wall.layer = 8;
        wall.AddComponent<BoxCollider>().size = new Vector3(1, 4, 1);
        Assert.True(Keep(4, () => !level.controller.beingChased(), () => wall.transform.position = Ahead(3, toPlayer) + new Vector3(0, 1, 0)));
        Assert.True(animator.GetBool("onPlayerLost"));
        Assert.StartsWith("Growl", Playing);
        // The skin's alpha was held at 1 during the chase; it must change over the next 30 frames
        // once the player is lost.
        float alpha = flicker.renderer.material.color.a;
        Host.Frames(30);
        Assert.NotEqual(alpha, flicker.renderer.material.color.a);
        NoErrors();
    }

    [Fact]
    public void WithNoPathToThePlayerInSightTheChaseHeadsStraightAtThem()
    {
        // The player's nearest node is above their head, out of reach of the grid.
        Build(new Vector3(0, 1, 0), () => creeper.waypointList.waypointList.Add(Obj("Lone")));
        // Lone is moved after the build to (1,4,4), four units straight above the player at
        // (1,0,4).
        GameObject.Find("Lone").transform.position = new Vector3(1, 4, 4);
        level.player.transform.position = new Vector3(1, 0, 4);
        // Even with no usable path, the chase must start and keep closing in: the distance after
        // 30 more frames is below the distance when the chase began.
        Assert.True(RunUntil(level.controller.beingChased));
        float before = Vector3.Distance(creature.transform.position, level.player.transform.position);
        Host.Frames(30);
        Assert.True(level.controller.beingChased());
        Assert.True(Vector3.Distance(creature.transform.position, level.player.transform.position) < before);
        NoErrors();
    }

    [Fact]
    public void TheCameraSwitchesToTheCreatureWithAnInsetOnItsSideAndVeinsWhenHidden()
    {
        // Layer 8 is named Tile before the scene is built, the same layer the tile below is given.
        Host.NameLayer(8, "Tile");
        GameObject tile = null;
        Build(new Vector3(0, 1, 0), () =>
        {
            creature.GetComponent<SwitchPerspective>().pictureInPicture = true;
            // The AI is off, so only the direct calls to SwitchToNPCCamera and SwitchBackToPlayer
            // move the cameras.
            creeper.enabled = false;
            // Player at (0,0,-4), creature at (0,1,0): the 4×4×0.5 tile at z = -2 stands between
            // them while active, and it starts inactive.
            level.player.transform.position = new Vector3(0, 0, -4);
            tile = Obj("Tile");
            tile.layer = 8;
            tile.AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.5f);
            tile.transform.position = new Vector3(0, 1, -2);
            tile.SetActive(false);
        });
        SwitchPerspective perspective = creature.GetComponent<SwitchPerspective>();
        Host.Frame();
        perspective.SwitchToNPCCamera();
        Host.Frame();
        Assert.True(npcCamera.activeSelf);
        Assert.False(level.playerCamera.GetComponent<Camera>().enabled);
        // The creature is straight ahead of the player, so the inset sits at the top centre.
        Assert.Equal(0.375f, npcCamera.GetComponent<Camera>().rect.x, 3);
        Assert.Equal(0.708f, npcCamera.GetComponent<Camera>().rect.y, 3);
        Assert.False(level.veins.activeSelf);

        // Showing the tile turns the veins on by the next frame, and hiding it turns them off
        // again.
        tile.SetActive(true);
        Host.Frame();
        Assert.True(level.veins.activeSelf);
        tile.SetActive(false);
        Host.Frame();
        Assert.False(level.veins.activeSelf);

        // SwitchBackToPlayer takes effect without a frame: the creature's camera object goes off,
        // the player camera comes on and the creature's AudioListener is disabled.
        perspective.SwitchBackToPlayer();
        Assert.False(npcCamera.activeSelf);
        Assert.True(level.playerCamera.GetComponent<Camera>().enabled);
        Assert.False(npcCamera.GetComponent<AudioListener>().enabled);
        NoErrors();
    }

    [Fact]
    public void TheIdleCreatureJumpsToItsTargetLandsAndWanders()
    {
        idleBehaviours idle = null;
        Build(new Vector3(0, 5, 0), () =>
        {
            // Starts 5 units up, with the AI off, so only idleBehaviours moves it.
            creeper.enabled = false;
            idle = creature.AddComponent<idleBehaviours>();
            idle.aiAnimations = creature.GetComponent<aiAnimationController>();
            // A jump lasting 1 second towards (0,1,6), triggered when the player comes within 5.
            idle.jumpStart = true;
            idle.seconds = 1;
            idle.activateDistance = 5;
            idle.jumpTarget = Obj("JumpTarget");
            idle.jumpTarget.transform.position = new Vector3(0, 1, 6);
        });
        // With the player about 13.7 away, the creature stays put for 5 frames, its body sits 0.5
        // down and the jump target is hidden.
        Host.Frames(5);
        Assert.Equal(new Vector3(0, 5, 0), creature.transform.position);
        Transform body = creature.transform.GetChild(2);
        Assert.Equal(new Vector3(0, -0.5f, 0), body.localPosition);
        Assert.False(idle.jumpTarget.activeSelf);

        // (0,3,2) is about 2.8 from the creature at (0,5,0), inside activateDistance 5.
        level.player.transform.position = new Vector3(0, 3, 2);
        // 63 frames are expected to carry the whole jump: all three jump flags are set, the
        // creature ends within 0.01 of the target, the thud plays and the AI is still off.
        Host.Frames(63);
        Assert.True(animator.GetBool("onJumpDown"));
        Assert.True(animator.GetBool("onFalling"));
        Assert.True(animator.GetBool("onLanding"));
        Assert.Equal(0f, Vector3.Distance(new Vector3(0, 1, 6), creature.transform.position), 2);
        Assert.Equal("ThudAgainstGround", Playing);
        Assert.False(creeper.enabled);
        // After 1.1 s more, the idle behaviour hands over to the AI and the body's offset is
        // cleared.
        Host.Wait(1.1f);
        Assert.False(idle.enabled);
        Assert.True(creeper.enabled);
        Assert.Equal(Vector3.zero, body.localPosition);
        NoErrors();
    }

    [Fact]
    public void WithoutAJumpTheIdleCreatureScreamsSwitchesCameraAndWanders()
    {
        idleBehaviours idle = null;
        Build(new Vector3(0, 1, 0), () =>
        {
            creeper.enabled = false;
            idle = creature.AddComponent<idleBehaviours>();
            idle.aiAnimations = creature.GetComponent<aiAnimationController>();
            // Without jumpStart, a player within 5 is expected to draw a scream and a switch to
            // the creature's camera.
            idle.activateDistance = 5;
        });
        Host.Frame();
        // (0,0,3) is about 3.2 from the creature at (0,1,0), inside activateDistance.
        level.player.transform.position = new Vector3(0, 0, 3);
        Host.Frame();
        Assert.True(animator.GetBool("onPlayerLost"));
        Assert.StartsWith("Growl", Playing);
        Assert.True(npcCamera.activeSelf);
        Host.Wait(1.1f);
        Assert.True(creeper.enabled);
        Assert.False(idle.enabled);
        NoErrors();
    }

    [Fact]
    public void JumpTestMovesAlongItsArcOnlyWhileSet()
    {
        JumpTest jump = null;
        // Built without a Level: only a JumpTest and its target.
        Host.BuildScene(() =>
        {
            jump = Add<JumpTest>("Jumper");
            jump.seconds = 1;
            jump.jumpTarget = Obj("Target");
            jump.jumpTarget.transform.position = new Vector3(6, -3, 0);
        });
        // While testJump is unset, the jumper stays at the origin for 10 frames.
        Host.Frames(10);
        Assert.Equal(Vector3.zero, jump.transform.position);
        jump.testJump = true;
        // Midway through the jump the arc rises above y = 0 even though the target is at -3. After
        // 62 frames in all, testJump has cleared itself and the jumper is at the target to 2
        // decimals.
        Host.Frames(30);
        Assert.True(jump.transform.position.y > 0);
        Host.Frames(32);
        Assert.False(jump.testJump);
        Assert.Equal(0f, Vector3.Distance(new Vector3(6, -3, 0), jump.transform.position), 2);
    }

    [Fact]
    public void EachActionSetsItsAnimationPlaysItsSoundAndReturnsToWalking()
    {
        // The AI is off, so only the direct action calls change the animation and sound.
        Build(new Vector3(0, 1, 0), () => creeper.enabled = false);
        aiAnimationController actions = creature.GetComponent<aiAnimationController>();
        Host.Frame();
        // growl(1) plays the breathing clip on a loop; after the 1.1 s wait walking resumes, with
        // scampering at pitch 0.25.
        actions.growl(1);
        Assert.Equal("Breathing (alt)", Playing);
        Assert.True(sounds.soundPlayer.loop);
        Host.Wait(1.1f);
        Assert.Equal("scampering", Playing);
        Assert.Equal(0.25f, sounds.soundPlayer.pitch);
        Assert.True(animator.GetBool("onWalk"));

        // The three jump calls run back to back with no frame between them; together they set all
        // three flags and play the thud without looping.
        actions.startjump();
        actions.midJump();
        actions.landJump();
        Assert.True(new[] { "onJumpDown", "onFalling", "onLanding" }.All(animator.GetBool));
        Assert.Equal("ThudAgainstGround", Playing);
        Assert.False(sounds.soundPlayer.loop);

        // Each row gives an action, the animator flag it must set, the prefix of the sound it must
        // play, and the GUI text it must show, or null where none is checked. The growl is matched
        // by prefix because the number picked varies.
        var attacks = new (Action act, string flag, string sound, string text)[]
        {
            (actions.Reach, "onAttackReach", "Swipe (Miss)", "Escape +1"),
            (actions.backhand, "onAttackBackhand", "Swipe (Hit)", "Hit +1"),
            (actions.scream, "onPlayerLost", "Growl", null),
        };
        // Each action must clear its flag and return to walking and scampering once its 1 second
        // length has passed.
        foreach (var (act, flag, sound, text) in attacks)
        {
            act();
            Assert.True(animator.GetBool(flag));
            Assert.False(animator.GetBool("onWalk"));
            Assert.StartsWith(sound, Playing);
            if (text != null) Assert.Equal(text, message.text);
            Host.Wait(1.1f);
            Assert.False(animator.GetBool(flag));
            Assert.True(animator.GetBool("onWalk"));
            Assert.Equal("scampering", Playing);
        }
        // The loop ran each attack exactly once and Build zeroed the counters, so both are 1.
        Assert.Equal(1, aiAnimationController.reachHitCount);
        Assert.Equal(1, aiAnimationController.backhandCount);

        // An unknown sound name must leave the current clip in place.
        sounds.playSound("No such sound", false);
        Assert.Equal("scampering", Playing);
        // Setting test with testSound plays that clip on the next frame and clears test; in the
        // same frame animationSpeed reaches the animator's speed.
        sounds.testSound = "Growl2";
        sounds.test = true;
        actions.animationSpeed = 2;
        Host.Frame();
        Assert.Equal("Growl2", Playing);
        Assert.False(sounds.test);
        Assert.Equal(2f, animator.speed);
        NoErrors();
    }

    [Fact]
    public void TheSkinPulsesWhileOnAndStaysOpaqueWhenStopped()
    {
        Build(new Vector3(0, 1, 0), () => creeper.enabled = false);
        // Each call steps one frame and returns the skin's alpha.
        float Alpha() { Host.Frame(); return flicker.renderer.material.color.a; }
        // More than 3 distinct values over 30 frames shows the alpha is moving.
        Assert.True(Enumerable.Range(0, 30).Select(i => Alpha()).Distinct().Count() > 3);
        flicker.stop();
        // After stop, every one of the next 30 frames shows alpha 1.
        Assert.All(Enumerable.Range(0, 30).Select(i => Alpha()), a => Assert.Equal(1f, a));
        flicker.start();
        Assert.True(Enumerable.Range(0, 30).Select(i => Alpha()).Distinct().Count() > 3);
    }
}
