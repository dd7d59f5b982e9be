/*
 * Base for the engine tests. Its constructor resets Host before each test and clears the output
 * hook. Its helpers build named objects, GUI buttons and a waypoint grid in the current scene. The
 * assembly attribute stops xUnit running test classes in parallel, since they all share Host's
 * static state.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine: the stand-in's state is static and shared.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        // With Output left null, Debug lines are only collected in Host.Log and not echoed
        // anywhere.
        Host.Reset();
        Host.Output = null;
    }

    protected static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        // SetActive is called on every object, so a false argument gives an inactive object
        // straight away.
        go.SetActive(active);
        return go;
    }

    protected static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>A GUI button that sends function with parameter to receiver.</summary>
    protected static Button MakeButton(GameObject receiver, string function, string parameter = "")
    {
        Button button = Add<Button>(function + "Button");
        button.receiver = receiver;
        button.functionName = function;
        button.parameter = parameter;
        return button;
    }

    protected static void Press(Button button)
    {
        // Sends the press message, then runs one frame so the button's effect can be checked right
        // after.
        button.gameObject.SendMessage("PressButton");
        Host.Frame();
    }

    protected static void Tap(KeyCode key)
    {
        // The key is held for one frame and released for the next, so it reads as just pressed
        // once and just released once.
        Host.Press(key);
        Host.Frame();
        Host.Release(key);
        Host.Frame();
    }

    /// <summary>A waypoint grid over the square from min to max, grown from (0, 0), feeding a path graph.</summary>
    protected static wyapointGen WaypointGrid(int min, int max, int diameter, int connectDistance)
    {
        Prefabs.RegisterWaypoint();
        wyapointGen grid = Add<wyapointGen>("Grid");
        grid.minX = grid.minY = min;
        grid.maxX = grid.maxY = max;
        grid.diameter = diameter;
        grid.waypoint = ((GameObject)Resources.Load("Waypoint")).transform;
        waypointManagement paths = Add<waypointManagement>("Paths");
        paths.connectDistance = connectDistance;
        grid.pathController = paths.transform;
        return grid;
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(expected == actual, "Expected " + expected + ", got " + actual);
    }

    protected static void NoErrors()
    {
        Assert.Empty(Host.Errors);
    }
}
