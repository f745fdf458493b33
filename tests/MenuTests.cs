/*
 * Tests the eight menu component types by creating each by reflection and filling its inspector
 * fields. Each frame the host reports, as text lines, the GUI and application calls made. Click
 * presses a button by its text and returns the frame drawn after it. The tests cover the main
 * menu's buttons, the level count read from and raised into PlayerPrefs "level", the slides shown
 * per level, and the scene each type loads.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The eight menu classes, driven as the engine drives them: Awake, Update and OnGUI each frame.
/// </summary>
public class MenuTests : SceneTest
{
    /// <summary>
    /// Each level name labels a level button and prefixes the names of that level's two slide
    /// textures.
    /// </summary>
    private static readonly string[] levels = { "Docks", "Warehouse", "Tower" };

    /// <summary>
    /// A menu object with its inspector fields filled: three levels with two blank slides each.
    /// </summary>
    private static MonoBehaviour Menu(Type type, bool levelSelect = false, bool lastLevel = false)
    {
        var menuObject = new GameObject("Menu");
        // Unity runs Awake only when an inactive object is activated, so Awake waits until the
        // fields are filled at the end.
        menuObject.SetActive(false);
        var menu = menuObject.AddComponent(type);
        // Each menu type declares its own nested slideShowClass, so the array's element type is
        // looked up on the type under test.
        Type slideType = type.GetNestedType("slideShowClass");
        Array slides = Array.CreateInstance(slideType, levels.Length);
        for (int i = 0; i < levels.Length; i++)
        {
            object slideShow = Activator.CreateInstance(slideType);
            // Each level gets the textures "Docks a" and "Docks b" and so on, which the tests
            // match in GUI.DrawTexture lines.
            slideType.GetField("imageSlides").SetValue(slideShow, new[] { Blank(levels[i] + " a"), Blank(levels[i] + " b") });
            slides.SetValue(slideShow, i);
        }
        type.GetField("imageClass").SetValue(menu, slides);
        type.GetField("levelStrings").SetValue(menu, levels);
        type.GetField("loadTexture").SetValue(menu, Blank("loading"));
        type.GetField("controlsBackground").SetValue(menu, new GUIStyle());
        type.GetField("levelSelect").SetValue(menu, levelSelect);
        type.GetField("lastLevel").SetValue(menu, lastLevel);
        menuObject.SetActive(true);
        return (MonoBehaviour)menu;
    }

    /// <summary>
    /// Counts the buttons whose text is a level name, for example 2 when "Docks" and "Warehouse"
    /// are listed.
    /// </summary>
    private static int LevelButtons(System.Collections.Generic.List<string> frame)
    {
        return frame.Count(line => levels.Any(level => line.StartsWith("GUI.Button \"" + level + "\"")));
    }

    /// <summary>
    /// The first four types raise the unlocked level count to at least 1, the other four to at
    /// least 2.
    /// </summary>
    private static readonly Type[] firstKind = { typeof(MenuManagerFirst), typeof(MenuManagerGun), typeof(MenuManagerKnife), typeof(MenuManagerLast) };
    private static readonly Type[] normalKind = { typeof(MenuManagerNormal), typeof(MenuManagerTough), typeof(MenuManagerEndNormal), typeof(MenuManagerEndTough) };

    [Fact]
    public void MainMenuOpensLevelsAndControlsAndQuits()
    {
        Menu(typeof(MenuManagerFirst));
        var frame = Host.Frame();
        // The text between the first pair of quotes in each line, so the first frame must hold
        // exactly these three buttons, in this order.
        Assert.Equal(new[] { "Play", "Controls", "Exit" }, frame.Select(line => line.Split('"')[1]));
        frame = Click("Controls");
        Assert.Contains(frame, line => line.StartsWith("GUI.Button \"Return\""));
        Assert.Contains(frame, line => line.StartsWith("GUI.Box "));
        frame = Click("Return");
        Assert.StartsWith("GUI.Button \"Play\"", frame[0]);
        // With nothing stored, Play lists only the first level.
        Assert.Equal(1, LevelButtons(Click("Play")));
        Click("Return");
        Click("Exit");
        Assert.Contains("Application.Quit", Host.Log);
    }

    [Fact]
    public void LevelListShowsTheStoredNumberOfLevels()
    {
        PlayerPrefs.SetInt("level", 3);
        Menu(typeof(MenuManagerGun), levelSelect: true);
        var frame = Host.Frame();
        Assert.Equal(3, LevelButtons(frame));
        Assert.DoesNotContain(frame, line => line.Contains("\"Return\""));
        // The next frame lists two levels, so the stored count is read again rather than kept from
        // the first frame.
        PlayerPrefs.SetInt("level", 2);
        Assert.Equal(2, LevelButtons(Host.Frame()));
    }

    [Fact]
    public void UnlockedLevelsAreRaisedToTheClassFloorAndStored()
    {
        foreach (Type type in firstKind.Concat(normalKind))
        {
            // A new scene for each type, so only one menu draws into the frame.
            Host.Clear();
            Menu(type, levelSelect: true);
            // For MenuManagerTough with nothing stored, two level buttons are expected and "level"
            // must now read 2.
            int floor = firstKind.Contains(type) ? 1 : 2;
            Assert.Equal(floor, LevelButtons(Host.Frame()));
            Assert.Equal(floor, PlayerPrefs.GetInt("level"));
        }
    }

    [Fact]
    public void LastLevelShowsTheFirstSlidesThenLoadsTheClassScene()
    {
        // Matches the order of types, so MenuManagerNormal at index 4 loads "Normal Mode".
        var scenes = new[] { "level2", "level7-gun1", "level2-knife1", "level0", "Normal Mode", "Tough Mode", "level0", "level0" };
        var types = firstKind.Concat(normalKind).ToArray();
        for (int i = 0; i < types.Length; i++)
        {
            Host.Clear();
            Menu(types[i], lastLevel: true);
            Assert.StartsWith("GUI.DrawTexture Docks a ", Host.Frame()[0]);
            Click("Next");
            // The second Next passes "Docks b". In that click's frame, the load is the second
            // line, after the loading texture.
            Assert.Equal("Application.LoadLevel \"" + scenes[i] + "\"", Click("Next")[1]);
        }
    }

    [Fact]
    public void ChoosingALevelShowsItsSlidesThenLoadsIt()
    {
        Menu(typeof(MenuManagerNormal));
        Host.Frame();
        Click("Play");
        var frame = Click("Warehouse");
        Assert.Contains(frame, line => line.StartsWith("GUI.DrawTexture Warehouse a "));
        frame = Click("Next");
        Assert.Contains(frame, line => line.StartsWith("GUI.DrawTexture Warehouse b "));
        Assert.DoesNotContain(frame, line => line.StartsWith("Application.LoadLevel"));
        frame = Click("Next");
        Assert.StartsWith("GUI.DrawTexture loading ", frame[0]);
        Assert.Equal("Application.LoadLevel \"Warehouse\"", frame[1]);
        // Checks that the loaded scene really changed, beyond the logged call.
        Assert.Equal("Warehouse", Application.loadedLevelName);
    }
}
