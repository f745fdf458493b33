/*
 * Tests the lantern objective on a player view at the origin facing +z, with lanterns tagged
 * "Lantern" placed around it. Scene fills the script's fields while the view is inactive. The
 * tests then step frames with "Use" held or released. They check the hand icon, the pickup sound,
 * the collected and final labels, the removal of taken lanterns, and the late switch to the exit
 * objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The lantern objective on the player's view, with lanterns in the scene and CFInput's Use.
/// </summary>
public class ObjectiveTests : SceneTest
{
    private Objective1Script objective;

    /// <summary>
    /// Lanterns at those places, then the player's view at the origin looking along +z.
    /// </summary>
    private void Scene(params Vector3[] lanterns)
    {
        foreach (var place in lanterns)
        {
            // The tag lets the tests count the lanterns still in the scene.
            var lantern = new GameObject("Lantern") { tag = "Lantern" };
            lantern.AddComponent<Collider>();
            lantern.transform.position = place;
        }
        var view = new GameObject("PlayerView");
        view.SetActive(false);
        objective = view.AddComponent<Objective1Script>();
        objective.ObjTrigger1 = new GameObject("Exit door");
        objective.ObjTrigger2 = new GameObject("Exit light");
        objective.ObjTrigger3 = new GameObject("Exit sign");
        objective.ObjTrigger4 = new GameObject("Locked door");
        // The three exit objects start off. The objective must turn them on and turn the locked
        // door off.
        foreach (var exit in new[] { objective.ObjTrigger1, objective.ObjTrigger2, objective.ObjTrigger3 })
            exit.SetActive(false);
        objective.pickupSound = new AudioClip { name = "pickup" };
        objective.textureIcon = Blank("hand icon");
        view.SetActive(true);
    }

    /// <summary>
    /// Steps 0.02 s per frame and returns only the last frame's lines. For example, 1.9 s gives 95
    /// frames and 0.2 s gives 10. The 0.001 margin keeps float drift from adding a frame.
    /// </summary>
    private static List<string> Frames(float seconds)
    {
        var lines = new List<string>();
        for (float t = 0; t < seconds - 0.001f; t += 0.02f)
            lines = Host.Frame();
        return lines;
    }

    [Fact]
    public void CollectingAllLanternsOpensTheExit()
    {
        // One lantern 3 ahead and one at 45 degrees to the right, out of view until the turn
        // below.
        Scene(new Vector3(0, 0, 3), new Vector3(3, 0, 3));
        Assert.Contains(Host.Frame(), line => line.StartsWith("GUI.DrawTexture hand icon "));
        Host.Hold("Use");
        var frame = Host.Frame();
        Assert.Contains("AudioSource.PlayClipAtPoint pickup (0.00, 0.00, 0.00)", frame);
        Assert.Contains(frame, line => line.StartsWith("GUI.Label \"Collected 1/2 Lanterns\""));
        Assert.Single(GameObject.FindGameObjectsWithTag("Lantern"));
        Host.Hold("Use", false);
        // The label still shows after 1.9 s and is gone by 2.1 s.
        Assert.Contains(Frames(1.9f), line => line.Contains("Collected 1/2"));
        Assert.DoesNotContain(Frames(0.2f), line => line.Contains("Collected"));
        // The countdowns started on each GUI pass of the first message run out 2 s after it ends.
        Frames(2f);

        // A 45-degree yaw points the view at (3, 0, 3), about 4.24 away, which is still within
        // reach.
        objective.transform.localEulerAngles = new Vector3(0, 45, 0);
        Host.Hold("Use");
        Assert.Contains(Host.Frame(), line => line.StartsWith("GUI.Label \"Collected 2/2 Lanterns\""));
        Host.Hold("Use", false);
        // The exits must stay off 2.9 s after the last pickup and be on by 3.2 s.
        Assert.Contains(Frames(2.1f), line => line.StartsWith("GUI.Label \"All Lanterns Found. Go to the Exit.\""));
        Frames(0.8f);
        Assert.False(objective.ObjTrigger1.activeSelf);
        Frames(0.3f);
        Assert.True(objective.ObjTrigger1.activeSelf && objective.ObjTrigger2.activeSelf && objective.ObjTrigger3.activeSelf);
        Assert.False(objective.ObjTrigger4.activeSelf);
    }

    [Fact]
    public void LanternsOutOfReachAreNeitherShownNorTaken()
    {
        // One lantern is too far straight ahead and the other is off the view axis, so neither may
        // be taken.
        Scene(new Vector3(0, 0, 6), new Vector3(2, 0, 3));
        Host.Hold("Use");
        var frame = Host.Frame();
        Assert.DoesNotContain(frame, line => line.StartsWith("GUI.DrawTexture") || line.StartsWith("AudioSource"));
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Lantern").Length);
    }

    [Fact]
    public void LanternHeldWithUseIsCountedOnce()
    {
        Scene(new Vector3(0, 0, 3), new Vector3(3, 0, 3));
        Host.Hold("Use");
        // Ten frames with Use held must give one sound. Every label must still say 1/2, because
        // the other lantern is out of view.
        var lines = Enumerable.Range(0, 10).SelectMany(_ => Host.Frame()).ToList();
        Assert.Single(lines, line => line.StartsWith("AudioSource.PlayClipAtPoint"));
        Assert.All(lines.Where(line => line.StartsWith("GUI.Label")), line => Assert.Contains("\"Collected 1/2 Lanterns\"", line));
    }
}
