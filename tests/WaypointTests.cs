/*
 * Builds waypoint graphs, either from hand-placed nodes tagged Waypoint or from a grid generator,
 * next to box walls on chosen layers, then checks the paths, nearest nodes, wandering and random
 * picks that waypointManagement gives. A separate test checks which child
 * ReachpointManager.whichSide returns for a point.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class WaypointTests : EngineTest
{
    /// <summary>
    /// A box collider of the given size centred on center; the layer decides which walls the graph
    /// code treats as blocking.
    /// </summary>
    static GameObject Wall(Vector3 center, Vector3 size, int layer)
    {
        GameObject wall = Obj("Wall");
        wall.layer = layer;
        wall.transform.position = center;
        wall.AddComponent<BoxCollider>().size = size;
        return wall;
    }

    [Fact]
    public void PathsGoAroundWallsAndTheClosestNodeIsAVisibleOne()
    {
        waypointManagement paths = null;
        Host.BuildScene(() =>
        {
            foreach (int x in new[] { 0, 2, 4 })
                foreach (int z in new[] { 0, 2, 4 })
                    if (x != 2 || z == 4) Obj("Node" + x + z).tag = "Waypoint";
            Obj("Node88").tag = "Waypoint";
            foreach (GameObject node in GameObject.FindGameObjectsWithTag("Waypoint"))
                node.transform.position = new Vector3(node.name[4] - '0', 0, node.name[5] - '0');
            // Spans z from -1.2 to 3.2 at x = 2, so getting from the left column to the right one
            // means going over the top row at z = 4.
            Wall(new Vector3(2, 0, 1), new Vector3(0.5f, 2, 4.4f), 8);
            Wall(new Vector3(0, 0, 1.5f), new Vector3(1, 2, 0.2f), 8);
            // Runs along x = -1.5 for 30 units, hiding every node from a start at (-3, 0, 1).
            Wall(new Vector3(-1.5f, 0, 4), new Vector3(0.5f, 2, 30), 8);
            paths = Add<waypointManagement>("Paths");
            paths.preGeneratedWaypoints = true;
            paths.connectDistance = 2;
        });
        Host.Frame();

        // The path starts and ends with the given points and runs through the nodes between.
        Vector3[] path = paths.getPath(new Vector3(0, 0, -0.5f), new Vector3(4, 0, -0.5f)).ToArray();
        Assert.Equal(new[] { new Vector3(0, 0, -0.5f), new Vector3(0, 0, 0), new Vector3(0, 0, 2), new Vector3(0, 0, 4),
            new Vector3(2, 0, 4), new Vector3(4, 0, 4), new Vector3(4, 0, 2), new Vector3(4, 0, 0), new Vector3(4, 0, -0.5f) }, path);

        // Both ends have (4, 0, 4) as their nearest node, so the path is start, that node and end.
        Assert.Equal(new[] { new Vector3(4, 0, 3.5f), new Vector3(4, 0, 4), new Vector3(4.5f, 0, 4) }, paths.getPath(new Vector3(4, 0, 3.5f), new Vector3(4.5f, 0, 4)));

        // No path: the end's node, (8, 0, 8), has no neighbours, or no node is in sight of the start.
        Assert.Equal(new[] { new Vector3(0, 0, -0.5f), new Vector3(8, 0, 8.5f) }, paths.getPath(new Vector3(0, 0, -0.5f), new Vector3(8, 0, 8.5f)));
        Assert.Equal(new[] { new Vector3(-3, 0, 1), Vector3.zero }, paths.getPath(new Vector3(-3, 0, 1), Vector3.zero));

        // The nearest node, (0, 0, 2), is behind the small wall.
        Assert.Equal(new Vector3(0, 0, 0), paths.publicClosestNode(new Vector3(0, 0, 1.1f)));

        // Wandering 3 from the origin starts there and ends exactly 3 away.
        Vector3[] wander = paths.wander(new Vector3(0, 0, 0), 3).ToArray();
        Assert.Equal(Vector3.zero, wander.First());
        Assert.Equal(3f, wander.Last().magnitude, 3);
        Vector3[] nodes = paths.waypoints.Select(w => w.transform.position).ToArray();
        Assert.Contains(paths.randomNode(), nodes);
    }

    [Fact]
    public void TheGridFillsItsBoundsUpToTheWallsAndFeedsTheGraph()
    {
        waypointManagement paths = null;
        Host.BuildScene(() =>
        {
            paths = WaypointGrid(-1, 9, 4, 2).pathController.GetComponent<waypointManagement>();
            Wall(new Vector3(2, 0, 4), Vector3.one, 8);
            Wall(new Vector3(5, 0, 4), new Vector3(0.5f, 2, 20), 9);
        });
        Host.Frame();

        // Positions are rounded to whole cells so the set compares with the expected grid.
        var cells = new HashSet<(int, int)>(paths.waypoints.Select(w => (Mathf.RoundToInt(w.transform.position.x), Mathf.RoundToInt(w.transform.position.z))));
        var expected = new HashSet<(int, int)>(from x in new[] { 0, 2, 4 } from z in new[] { 0, 2, 4, 6, 8 } where (x, z) != (2, 4) select (x, z));
        Assert.Equal(expected, cells);
        // 15 cells minus (2, 4), taken by the layer-8 wall, leave 14.
        Assert.Equal(14, paths.waypoints.Length);
        Assert.Equal(14, paths.connectionsDict.Count);
        Assert.Equal(3, paths.connectionsDict[0].children.Count);

        // A long strip grows on a thread whose small stack stands in for a far larger grid.
        Host.BuildScene(() =>
        {
            wyapointGen strip = WaypointGrid(0, 0, 2, 1);
            strip.maxX = 300;
            strip.minY = -1;
            paths = strip.pathController.GetComponent<waypointManagement>();
        });
        // One frame runs on a thread with a 256 KB stack and is joined before the count is
        // checked.
        Thread grow = new Thread(Host.Frame, 256 * 1024);
        grow.Start();
        grow.Join();
        Assert.Equal(601, paths.waypoints.Length);
    }

    [Fact]
    public void ReachpointIsTheChildOnTheGivenSide()
    {
        ReachpointManager reach = Add<ReachpointManager>("Reach");
        // With no children it returns (-200, -200, -200).
        Assert.Equal(new Vector3(-200, -200, -200), reach.whichSide(Vector3.zero));
        reach.transform.rotation = Quaternion.Euler(0, 180, 0);
        Obj("Right", reach.transform).transform.position = new Vector3(1, 0, 0);
        // Turned 180 degrees with only one child, that child is returned for a point at x = 5.
        Assert.Equal(new Vector3(1, 0, 0), reach.whichSide(new Vector3(5, 0, 0)));
        Obj("Left", reach.transform).transform.position = new Vector3(-1, 0, 0);
        // With both children, a point at x = -5 gives the child at x = 1 and one at x = 5 gives
        // the child at x = -1.
        Assert.Equal(new Vector3(1, 0, 0), reach.whichSide(new Vector3(-5, 0, 0)));
        Assert.Equal(new Vector3(-1, 0, 0), reach.whichSide(new Vector3(5, 0, 0)));
    }
}
