/*
 * Lays tile paths through TilePathSpawner in a seeded scene and checks the layout. It also uses
 * reflection to reach PathGenerator's non-public methods, nested Directions enum and creationPhase
 * field, so its rules can be tested directly. Lay seeds Unity's random generator, so the same seed
 * gives the same path, then builds the scene and runs one frame. Path tiles are named Tile1
 * onward, and tiles that close open sides carry the suffix "_Close". At finds the single tile at a
 * grid cell and throws if there is none or more than one.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The tile path, laid by its start script from placeholder tile prefabs, and the rules it rests on.
/// </summary>
public class PathTests : EngineTest
{
    /// <summary>
    /// The grid step, used both by the spawner and by the registered prefabs.
    /// </summary>
    const float Size = 10;

    TilePathSpawner Lay(int seed, int complexity)
    {
        UnityEngine.Random.InitState(seed);
        Prefabs.RegisterTiles(Size, 2);
        TilePathSpawner spawner = null;
        Host.BuildScene(() =>
        {
            spawner = Add<TilePathSpawner>("Path");
            spawner.complexity = complexity;
            spawner.tileSize = Size;
            spawner.crossTiles = spawner.curveTiles = spawner.tSplitTiles = spawner.straightTiles = spawner.deadEndTiles = 2;
        });
        Host.Frame();
        return spawner;
    }

    static Tile[] SceneTiles { get { return UnityEngine.Object.FindObjectsOfType<Tile>(); } }

    static Tile At(float x, float z) { return SceneTiles.Single(t => t.transform.position == new Vector3(x, 0, z)); }

    /// <summary>
    /// The method is picked by name and by the runtime types of args, so no argument can be null.
    /// </summary>
    static object Call(PathGenerator path, string method, params object[] args)
    {
        return typeof(PathGenerator).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic,
            null, args.Select(a => a.GetType()).ToArray(), null).Invoke(path, args);
    }

    static object Direction(string name)
    {
        return Enum.Parse(typeof(PathGenerator).GetNestedType("Directions", BindingFlags.NonPublic), name);
    }

    static void Phase(PathGenerator path, string name)
    {
        FieldInfo phase = typeof(PathGenerator).GetField("creationPhase", BindingFlags.Instance | BindingFlags.NonPublic);
        phase.SetValue(path, Enum.Parse(phase.FieldType, name));
    }

    [Fact]
    public void ThePathIsLaidTileByTileAndItsJunctionsAreClosed()
    {
        PathGenerator path = Lay(7, 12).path;
        Assert.Equal(12, path.pathTiles.Count);
        Tile[] laid = SceneTiles.Where(t => !t.name.EndsWith("_Close")).ToArray();
        // Sorted by the number after "Tile", the names must be Tile1 to Tile12, one for each path
        // tile.
        Assert.Equal(Enumerable.Range(1, 12).Select(i => "Tile" + i), laid.Select(t => t.name).OrderBy(n => int.Parse(n.Substring(4))));
        // No two laid tiles share a cell.
        Assert.Equal(laid.Length, laid.Select(t => t.transform.position).Distinct().Count());
        foreach (Tile tile in laid)
        {
            Vector3 p = tile.transform.position;
            Assert.True(p.x % Size == 0 && p.z % Size == 0);
            // Every tile lies on the 10-unit grid and has a neighbour exactly one step away, so no
            // tile stands alone.
            Assert.Contains(laid, t => Vector3.Distance(t.transform.position, p) == Size);
        }

        Tile[] connectors = SceneTiles.Where(t => t.name.EndsWith("_Close")).ToArray();
        Assert.NotEmpty(connectors);
        // Every open side of a cross after the first must face exactly one tile, because At uses
        // Single.
        foreach (Tile cross in path.pathTiles.Skip(1).Where(t => t.isCross))
        {
            Vector3 p = cross.transform.position;
            if (cross.upAllowed) At(p.x, p.z + Size);
            if (cross.downAllowed) At(p.x, p.z - Size);
            if (cross.leftAllowed) At(p.x - Size, p.z);
            if (cross.rightAllowed) At(p.x + Size, p.z);
        }
        NoErrors();
    }

    [Fact]
    public void OnlyTheFirstTilesOpenSideJoinsAndFinishingClosesEmptyCells()
    {
        Prefabs.RegisterTiles(Size, 1);
        PathGenerator path = new PathGenerator(5, Size, Vector3.zero, 1, 1, 1, 1, 1);
        // The first tile, a "DE" prefab, is placed by hand one cell left of the origin and named
        // Tile1.
        GameObject first = (GameObject)UnityEngine.Object.Instantiate(path.GetPrefab("DE"), new Vector3(-Size, 0, 0), Quaternion.identity);
        first.name = "Tile1";
        // The Tile of a "CT" prefab serves as a probe whose x and y are set to the cell being
        // asked about.
        Tile probe = path.GetPrefab("CT").GetComponent<Tile>();
        bool Allowed(float x, float y, string direction)
        {
            probe.x = x;
            probe.y = y;
            return (bool)Call(path, "isPassageAllowed", probe, Direction(direction));
        }
        // Moving LEFT from (0, 0) enters the first tile's cell (-10, 0) from its right and is
        // allowed. Reaching that cell from below, at (-10, -10), or from its left, at (-20, 0), is
        // refused.
        Assert.True(Allowed(0, 0, "LEFT"));
        Assert.True(Allowed(0, 0, "UP"));
        Assert.False(Allowed(-Size, -Size, "UP"));
        Assert.False(Allowed(-2 * Size, 0, "RIGHT"));

        // In the FINALIZE phase, a move into the empty cell above (0, 0) is refused, while the
        // first tile's cell still answers as before.
        Phase(path, "FINALIZE");
        Assert.True(Allowed(0, 0, "LEFT"));
        Assert.False(Allowed(0, 0, "UP"));
        // Re-initialising the first tile as "NS" leaves both answers for its cell unchanged.
        first.GetComponent<Tile>().Init("NS");
        Assert.True(Allowed(0, 0, "LEFT"));
        Assert.False(Allowed(-2 * Size, 0, "RIGHT"));
    }

    [Fact]
    public void ComingBackToACellReplacesItsTileInPlace()
    {
        PathGenerator path = Lay(7, 6).path;
        // The first path tile is the one at (-10, 0), and its x holds the world x.
        Assert.Same(At(-Size, 0), path.pathTiles[0]);
        Assert.Equal(-Size, path.pathTiles[0].x);
        Tile old = path.pathTiles[3];
        Vector3 cell = old.transform.position;
        // Creating a tile on path tile 4's cell destroys the old tile, so Unity's == reports it as
        // null. The new tile takes the same slot and name, so the count stays 6.
        Call(path, "CreateNewTile", cell);
        Assert.True(old == null);
        Tile replaced = path.pathTiles[3];
        Assert.NotSame(old, replaced);
        Assert.Equal("Tile4", replaced.name);
        Assert.Equal(replaced, At(cell.x, cell.z));
        Assert.Equal(6, path.pathTiles.Count);

        // A connector's cell, whose tile is not in the path: its new tile joins the path.
        Vector3 closed = SceneTiles.First(t => t.name.EndsWith("_Close")).transform.position;
        Call(path, "CreateNewTile", closed);
        Assert.Contains(At(closed.x, closed.z), path.pathTiles);
    }
}
