// Plays the engine's part: builds a scene in code from the game's components, with the values that a
// scene's inspector would hold and blank placeholder art, runs frames on the engine stand-in and prints
// what each frame draws.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        MenuScene();
    }

    private static Texture2D Blank(string name)
    {
        return new Texture2D(4, 4) { name = name };
    }

    private static void Frame(string what)
    {
        Console.WriteLine("-- " + what);
        Host.Frame();
    }

    /// <summary>
    /// The Normal menu: Play, the second level, Next through its two slides, and the level loads.
    /// </summary>
    private static void MenuScene()
    {
        Host.Clear();
        var menuObject = new GameObject("Menu");
        menuObject.SetActive(false);
        var menu = menuObject.AddComponent<MenuManagerNormal>();
        menu.levelStrings = new[] { "Level 1", "Level 2", "Level 3" };
        menu.imageClass = new MenuManagerNormal.slideShowClass[3];
        for (int i = 0; i < 3; i++)
            menu.imageClass[i] = new MenuManagerNormal.slideShowClass { imageSlides = new[] { Blank("story" + (i + 1) + "a"), Blank("story" + (i + 1) + "b") } };
        menu.loadTexture = Blank("loading");
        menu.controlsBackground = new GUIStyle();
        menuObject.SetActive(true);

        Frame("menu starts");
        foreach (string button in new[] { "Play", "Level 2", "Next", "Next" })
        {
            Host.Click(button);
            Frame("click " + button);
            Frame("next frame");
        }
    }
}
