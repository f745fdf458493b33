// Plays the engine's part: builds a scene in code from the game's components, with the values that a
// scene's inspector would hold and blank placeholder art, runs frames on the engine stand-in and prints
// what each frame draws.
using System;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Each scene method starts with Host.Clear, so objects, pending routines, held buttons, the
    /// mouse, time and the log from one scene never reach the next; only their printed output
    /// follows one another.
    /// </summary>
    public static void Main()
    {
        MenuScene();
        LevelScene();
        GuiScene();
    }

    private static Texture2D Blank(string name)
    {
        // The texture carries nothing but its name, and that name is what Sprite.Create and
        // GUI.DrawTexture print, so each piece of placeholder art can be told apart in the output.
        return new Texture2D(4, 4) { name = name };
    }

    /// <summary>
    /// Host.Frame prints every line it writes itself, so this only adds a header; at time scale 1
    /// the default 0.02 s is exactly one fixed step.
    /// </summary>
    private static void Frame(string what, float seconds = 0.02f)
    {
        Console.WriteLine("-- " + what);
        Host.Frame(seconds);
    }

    private static GameObject Thing(string name, bool active)
    {
        var thing = new GameObject(name);
        // SetActive calls Host.Refresh, so any script already on the object gets Awake and
        // OnEnable here, not when the object was made.
        thing.SetActive(active);
        return thing;
    }

    private static void Show(params GameObject[] things)
    {
        // activeSelf is the object's own flag, reported even when a parent is off.
        foreach (var thing in things)
            Console.WriteLine(thing.name + (thing.activeSelf ? " is on" : " is off"));
    }

    /// <summary>
    /// The Normal menu: Play, the second level, Next through its two slides, and the level loads.
    /// </summary>
    private static void MenuScene()
    {
        Host.Clear();
        // The object stays inactive while the script's fields are filled, because AddComponent's
        // Refresh would otherwise run Awake before them; SetActive(true) below wakes it with the
        // values in place.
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

        // Click looks only at the buttons drawn in the last frame, because Frame clears the list
        // first, so a button must have been drawn before it is clicked; First throws when none has
        // that text.
        Frame("menu starts");
        foreach (string button in new[] { "Play", "Level 2", "Next", "Next" })
        {
            // GUI rects count y from the top and the mouse from the bottom: a rect at y 100 and 50
            // high on a 600-pixel screen puts the mouse at y 475, and GUI.Button turns that back
            // into 125, inside 100 to 150.
            Host.Click(button);
            Frame("click " + button);
            // The released flag is reset at the end of the click frame; routines started in a
            // frame run no earlier than the next, so this extra frame lets them go on.
            Frame("next frame");
        }
    }

    /// <summary>
    /// A level: the player walks into a trigger, holds Use at a switch, then collects two lanterns,
    /// in frames of half a second.
    /// </summary>
    private static void LevelScene()
    {
        Host.Clear();
        Console.WriteLine("== level");
        // The player is only a collider, passed as the argument of the trigger messages below.
        var player = new GameObject("Player").AddComponent<Collider>();
        var hall = new GameObject("Hall trigger").AddComponent<NewTrigger>();
        hall.ObjTrigger = Thing("Hall lights", false);
        hall.ObjTrigger2 = Thing("Soldier", false);
        var gate = new GameObject("Gate switch").AddComponent<NewTrigger2>();
        gate.ObjTrigger = Thing("Open gate", false);
        gate.ObjTrigger2 = Thing("Gate sound", false);
        foreach (var place in new[] { new Vector3(0, 0, 3), new Vector3(3, 0, 3) })
        {
            // Each lantern's collider is a one-unit box around its place, the shape
            // Physics.Raycast tests.
            var lantern = new GameObject("Lantern") { tag = "Lantern" };
            lantern.AddComponent<Collider>();
            lantern.transform.position = place;
        }
        var view = new GameObject("Player view");
        view.SetActive(false);
        var objective = view.AddComponent<Objective1Script>();
        objective.ObjTrigger1 = Thing("Exit door", false);
        objective.ObjTrigger2 = Thing("Exit light", false);
        objective.ObjTrigger3 = Thing("Exit sign", false);
        objective.ObjTrigger4 = Thing("Locked door", true);
        objective.pickupSound = new AudioClip { name = "pickup" };
        objective.textureIcon = Blank("hand icon");
        view.SetActive(true);

        Console.WriteLine("-- the player walks into the hall trigger");
        // No physics runs, so the message stands in for the engine's trigger call; with a value
        // given, Host.Call picks the method with one parameter, and a missing receiver logs an
        // error.
        hall.SendMessage("OnTriggerEnter", player);
        Show(hall.ObjTrigger, hall.ObjTrigger2);
        Console.WriteLine("-- the player stands at the gate switch and holds Use");
        // Use is held before OnTriggerStay so that CFInput.GetButton reads true during that call.
        Host.Hold("Use");
        gate.SendMessage("OnTriggerStay", player);
        Show(gate.ObjTrigger, gate.ObjTrigger2);
        Host.Hold("Use", false);

        // A 0.5 s frame can run FixedUpdate many times, since 0.5 / 0.02 is 25.
        Frame("the player faces a lantern", 0.5f);
        foreach (var turn in new[] { 0, 45 })
        {
            // From the origin, 0 degrees gives forward (0, 0, 1), toward the lantern at (0, 0, 3),
            // whose box is entered at 2.5; 45 degrees gives about (0.71, 0, 0.71), entering the
            // lantern at (3, 0, 3) at about 3.54 and missing the first one.
            view.transform.localEulerAngles = new Vector3(0, turn, 0);
            Host.Hold("Use");
            Frame("holds Use facing a lantern", 0.5f);
            Host.Hold("Use", false);
            // Eight half-second frames add 4 s, so Invokes and waits up to that long come due
            // before the next turn.
            for (int i = 0; i < 8; i++)
                Frame("lets go", 0.5f);
        }
        Show(objective.ObjTrigger1, objective.ObjTrigger2, objective.ObjTrigger3, objective.ObjTrigger4);
    }

    private static StateAppearance State(string spriteName)
    {
        // A 4 by 4 rect at 2 pixels per unit gives a sprite 2 units wide, named after its texture.
        return new StateAppearance { sprite = Sprite.Create(Blank(spriteName), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f), 2) };
    }

    private static EGUI_ElementSkin Skin(ElementType type)
    {
        return new EGUI_ElementSkin
        {
            type = type,
            awakeState = State(type + " awake"),
            hideState = State(type + " hidden"),
            normalState = State(type + " normal"),
            pressedState = State(type + " pressed"),
            hoverState = State(type + " hover"),
            lockedState = State(type + " locked"),
        };
    }

    /// <summary>
    /// The element is kept inactive while it is parented and given its script, so nothing wakes
    /// until it and all its parents are active.
    /// </summary>
    private static T Element<T>(string name, Component parent, ElementType type) where T : EGUI_Element
    {
        var elementObject = new GameObject(name);
        elementObject.SetActive(false);
        elementObject.transform.parent = parent.transform;
        var element = elementObject.AddComponent<T>();
        elementObject.GetComponent<SpriteRenderer>().sprite = State(name).sprite;
        element.elementSkin = new EGUI_ElementSkin { type = type };
        return element;
    }

    private static void Describe(EGUI_Element element)
    {
        var sprite = element.GetComponent<SpriteRenderer>();
        Console.WriteLine(element.name + " shows " + sprite.sprite.name + ", scale " + element.transform.localScale + ", " + sprite.color);
    }

    /// <summary>
    /// A GUI: a manager with a hover animation, a panel with a title label and a button that loads a
    /// level; the mouse hovers over the button and clicks it.
    /// </summary>
    private static void GuiScene()
    {
        Host.Clear();
        Console.WriteLine("== GUI");
        var managerObject = new GameObject("GUI");
        managerObject.SetActive(false);
        var manager = managerObject.AddComponent<EGUI_Manager>();
        manager.elementSkins = new[] { Skin(ElementType.Image), Skin(ElementType.Label), Skin(ElementType.Button) };
        manager.elementSkins[2].hoverState.animationType = AnimationType.HoverIn;
        manager.elementSkins[2].hoverState.sound = new AudioClip { name = "hover" };
        manager.animations = new[]
        {
            new EGUI_Animation
            {
                type = AnimationType.HoverIn,
                animationKeys = new[] { new AnimationKey { animationTime = 0.2f, scale = new Vector2(1.5f, 1.5f) }, new AnimationKey() },
            },
        };
        managerObject.SetActive(true);

        var panel = Element<EGUI_Image>("Panel", manager, ElementType.Image);
        var title = Element<EGUI_Label>("Title", panel, ElementType.Label);
        title.label = new GameObject("Title text").AddComponent<TextMesh>();
        title.label.transform.parent = title.transform;
        title.currentText = "Main menu";
        title.font = new Font("Sans");
        title.fontSize = 32;
        var play = Element<EGUI_Button>("Play", panel, ElementType.Button);
        play.onClickAction = ButtonAction.LoadLevel;
        play.parameter = "level1";
        // The panel is still off when title and play are switched on, so neither wakes then;
        // turning the panel on refreshes it and then its children, running Awake for the panel,
        // title and play in that order.
        foreach (var element in new EGUI_Element[] { title, play, panel })
            element.gameObject.SetActive(true);

        Frame("GUI starts");
        Console.WriteLine(title.name + " reads \"" + title.GetText() + "\" in " + title.label.font.name + " " + title.label.fontSize);
        Describe(play);
        Console.WriteLine("-- the mouse enters Play");
        play.SendMessage("OnMouseEnter");
        Describe(play);
        // Two 0.1 s frames reach the 0.2 s of the first animation key.
        Frame("0.1 s later", 0.1f);
        Describe(play);
        Frame("0.2 s later", 0.1f);
        Describe(play);
        Console.WriteLine("-- the mouse presses Play");
        play.SendMessage("OnMouseDown");
        Describe(play);
        Console.WriteLine("-- the mouse lets go over Play");
        // Application.LoadLevel only writes its line, so the objects stay after a level load.
        play.SendMessage("OnMouseUpAsButton");
    }
}
