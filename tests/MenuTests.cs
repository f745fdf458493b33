using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The eight menu classes, driven as the engine drives them: Awake, Update and OnGUI each frame.
/// </summary>
public class MenuTests : SceneTest
{
    private static readonly string[] levels = { "Docks", "Warehouse", "Tower" };

    /// <summary>
    /// A menu object with its inspector fields filled: three levels with two blank slides each.
    /// </summary>
    private static MonoBehaviour Menu(Type type, bool levelSelect = false, bool lastLevel = false)
    {
        var menuObject = new GameObject("Menu");
        menuObject.SetActive(false);
        var menu = menuObject.AddComponent(type);
        Type slideType = type.GetNestedType("slideShowClass");
        Array slides = Array.CreateInstance(slideType, levels.Length);
        for (int i = 0; i < levels.Length; i++)
        {
            object slideShow = Activator.CreateInstance(slideType);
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

    private static int LevelButtons(System.Collections.Generic.List<string> frame)
    {
        return frame.Count(line => levels.Any(level => line.StartsWith("GUI.Button \"" + level + "\"")));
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
        Assert.Equal("Warehouse", Application.loadedLevelName);
    }
}
