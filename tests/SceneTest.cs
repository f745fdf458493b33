using System.Collections.Generic;
using UnityEngine;

// The engine stand-in keeps its scene in static state: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean scene on the engine stand-in and plays the engine's part.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Clear();
    }

    protected static Texture2D Blank(string name)
    {
        return new Texture2D(4, 4) { name = name };
    }

    /// <summary>
    /// Clicks the GUI button with that text, then runs the frame that draws what the click led to.
    /// </summary>
    protected static List<string> Click(string buttonText)
    {
        Host.Click(buttonText);
        Host.Frame();
        return Host.Frame();
    }
}
