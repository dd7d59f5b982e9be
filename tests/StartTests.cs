using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The start as a player meets it: its level scene with the start's prefabs, and its commands read
/// from standard input.
/// </summary>
public class StartTests : EngineTest
{
    GameObject player, creature;

    /// <summary>The start's first level, with W held so that the player does not freeze.</summary>
    void LoadLevel()
    {
        UnityEngine.Random.InitState(3);
        Host.RegisterLevel(1, Scenes.LevelNames[0], Scenes.Level);
        Prefabs.RegisterTiles(Scenes.TileSize, 2);
        Prefabs.RegisterWaypoint();
        Host.LoadLevel(1);
        Host.Press(KeyCode.W);
        Host.Frame();
        player = GameObject.FindGameObjectWithTag("Player");
        creature = GameObject.Find("Creature");
    }

    /// <summary>Keeps the player, at the height the level stands it, a gap ahead of the creature until done, for up to five seconds.</summary>
    bool Follow(float gap, Func<bool> done, int frames = 300)
    {
        for (int i = 0; i < frames && !done(); i++)
        {
            Vector3 ahead = creature.transform.position + creature.transform.forward * gap;
            player.transform.position = new Vector3(ahead.x, player.transform.position.y, ahead.z);
            Host.Frame();
        }
        return done();
    }

    static string RunStart(params string[] lines)
    {
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        StringWriter written = new StringWriter();
        Console.SetIn(new StringReader(string.Join("\n", lines)));
        Console.SetOut(written);
        Host.Output = Console.WriteLine;
        try { Program.Main(new string[0]); }
        finally
        {
            Console.SetIn(input);
            Console.SetOut(output);
            Host.Output = null;
        }
        return written.ToString();
    }

    [Fact]
    public void TheCreatureChasesThePlayerOnItsFeetWithItsViewAsAnInsetAndLetsGoFarOff()
    {
        LoadLevel();
        waypointManagement paths = UnityEngine.Object.FindObjectOfType<waypointManagement>();
        Assert.Equal(121, paths.waypoints.Length);
        // Each node is linked with itself and with each of the 220 neighbouring pairs both ways.
        Assert.Equal(121 + 2 * 220, paths.connectionsDict.Values.Sum(n => n.children.Count));

        GameController control = UnityEngine.Object.FindObjectOfType<GameController>();
        Camera inset = creature.transform.GetChild(0).GetComponent<Camera>();
        player.transform.position += new Vector3(40, 0, 4);
        Host.Wait(2.5f);
        Assert.True(Follow(2, control.beingChased));
        Host.Frame();
        Assert.Equal("PlayerCamera", Camera.main.name);
        Assert.True(inset.gameObject.activeSelf);
        Vector3 side = player.transform.InverseTransformPoint(creature.transform.position);
        Vector3 toCreature = new Vector3(side.x, 0, side.z).normalized;
        Assert.True(Mathf.Abs(inset.rect.x - 0.375f - toCreature.x / 3) < 0.05f, "inset at " + inset.rect + ", creature at " + side);
        Assert.True(Mathf.Abs(inset.rect.y - 0.375f - toCreature.z / 3) < 0.05f, "inset at " + inset.rect + ", creature at " + side);

        // A swing that finds the player within reach hits and knocks it back along the ground.
        vp_PlayerDamageHandler health = player.GetComponent<vp_PlayerDamageHandler>();
        float before = health.CurrentHealth;
        Assert.True(Follow(1, () => health.CurrentHealth < before));
        Vector3 away = player.transform.position - creature.transform.position;
        Assert.True(new Vector2(away.x, away.z).magnitude > 1.5f, "knocked back to " + away);

        // One that starts in reach and finds the player stepped out misses.
        int misses = aiAnimationController.reachHitCount;
        float afterHit = health.CurrentHealth;
        Follow(1, () => false, 1);
        Assert.True(Follow(5, () => aiAnimationController.reachHitCount > misses));
        Assert.Equal(afterHit, health.CurrentHealth);

        player.transform.position += new Vector3(-40, 0, 0);
        Host.Wait(3);
        Assert.False(control.beingChased());
        Assert.False(inset.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void TheDoorsOwnPanelOpensItThenClosesIt()
    {
        LoadLevel();
        Animator door = GameObject.Find("Door").GetComponent<Animator>();
        player.transform.position = new Vector3(194, 0, 4.5f);
        Host.MouseButton(0, true);
        Host.Frame();
        Host.MouseButton(0, false);
        Assert.True(door.GetBool("DoorOpen"));
        Host.Wait(15);
        Host.MouseButton(0, true);
        Host.Frame();
        Assert.False(door.GetBool("DoorOpen"));
        NoErrors();
    }

    [Fact]
    public void TheStartTypesACharacterAFrameAndResizesTheWindow()
    {
        string output = RunStart("mouse 120 300", "click", "mouse 480 330", "click", "type Grace\\b\\bey",
            "mouse 480 228", "click", "type one\\ntwo", "screen 1600 1200", "show", "quit");
        Assert.Contains("text Name \"Graey\"", output);
        Assert.Contains("User entered text: one", output);
        Assert.Contains("text Notes \"onetwo\"", output);
        Assert.Contains("texture NotesArea [area selected] alpha 0.50 at (x:760.00, y:356.00, width:400.00, height:200.00)", output);
        Assert.Contains("texture Logo [Logo] alpha 0.50 at (x:1380.00, y:540.00, width:120.00, height:120.00)", output);
        Assert.Contains("text OptionsTitle \"Options\" at (x:876.00, y:1068.00, width:168.00, height:48.00)", output);
    }
}
