/*
 * Base for the scene tests: its constructor resets the static engine and reseeds Random before
 * each test, and its static helpers build placed objects, find live objects by name and compare
 * vectors.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine's state is static: each test starts from a clear engine and a fixed seed.
public abstract class EngineTest
{
    /// <summary>
    /// xUnit builds a fresh instance for every test, so this reset runs before each one.
    /// </summary>
    protected EngineTest()
    {
        Engine.Clear();
        Random.InitState(1);
    }

    protected static GameObject Obj(string name, float x = 0, float z = 0, float yaw = 0)
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, 0, z);
        g.transform.rotation = Quaternion.Euler(0, yaw, 0);
        return g;
    }

    // A child at a local offset from its parent.
    protected static Transform Child(GameObject parent, float x, float z)
    {
        var child = new GameObject("child");
        child.transform.position = new Vector3(x, 0, z);
        child.transform.parent = parent.transform;
        return child.transform;
    }

    protected static List<GameObject> Named(string name)
    {
        return Engine.Objects().Where(g => g.name == name && g.activeInHierarchy).ToList();
    }

    protected static List<float> Yaws(string name)
    {
        // Rounding comes before the modulo, so 359.96 becomes 360.0 and then 0.
        return Named(name).Select(g => (float)System.Math.Round(g.transform.eulerAngles.y, 1) % 360).OrderBy(y => y).ToList();
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        // Each axis is checked on its own, so the tolerance is a box rather than a distance.
        Vector3 d = expected - actual;
        Assert.True(System.Math.Abs(d.x) <= tolerance && System.Math.Abs(d.y) <= tolerance && System.Math.Abs(d.z) <= tolerance,
            $"expected {expected}, got {actual}");
    }
}
