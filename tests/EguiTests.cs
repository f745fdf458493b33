/*
 * Checks the EGUI scripts through a scene built in code. Helpers build a manager whose skins name
 * every sprite after its type and state, then elements under it or under each other, then
 * animations and keys, and read back the shown sprite name and a one-line look string. Each test
 * drives these objects with mouse messages, clicks and timed host frames. It then compares
 * sprites, transforms, active flags, engine settings and the host's log. Objects are set up while
 * inactive and enabled last, so each setup is in place before the scripts wake.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A script that records the messages that buttons and popup lists send it.
/// </summary>
public class Recipient : MonoBehaviour
{
    /// <summary>
    /// Holds each message in arrival order: the string "Ping" for Ping, or whatever argument
    /// reached Pick.
    /// </summary>
    public readonly List<object> calls = new List<object>();

    private void Ping()
    {
        calls.Add("Ping");
    }

    private void Pick(object value)
    {
        calls.Add(value);
    }
}

/// <summary>
/// EGUI as a scene holds it: a manager on layer 8 with a skin for each element type, elements as its
/// children with blank sprites, each state of a skin showing a sprite named after it. The host sends
/// the mouse messages and runs frames.
/// </summary>
public class EguiTests : SceneTest
{
    /// <summary>
    /// At 100 pixels per unit, 400 x 300 pixels give a 4 x 3 unit sprite with its pivot in the
    /// middle; the texture name is what Shown reads back.
    /// </summary>
    private static Sprite Art(string name)
    {
        return Sprite.Create(new Texture2D(400, 300) { name = name }, new Rect(0, 0, 400, 300), new Vector2(0.5f, 0.5f), 100);
    }

    /// <summary>
    /// A skin whose six states each show a sprite named by the prefix and the state.
    /// </summary>
    private static EGUI_ElementSkin Skin(ElementType type, string prefix)
    {
        var skin = new EGUI_ElementSkin { type = type };
        // Every public StateAppearance field gets a sprite named prefix plus field name, such as
        // "Button hoverState", so a test sees both the state and whose skin, the manager's or the
        // element's "own", is on screen.
        foreach (var field in typeof(EGUI_ElementSkin).GetFields().Where(f => f.FieldType == typeof(StateAppearance)))
            field.SetValue(skin, new StateAppearance { sprite = Art(prefix + field.Name) });
        return skin;
    }

    /// <summary>
    /// A manager on layer 8, with a skin for each element type and no animations unless set up.
    /// </summary>
    private static EGUI_Manager Manager(Action<EGUI_Manager> setup = null)
    {
        // Layer 8 matches the culling mask 1 << 8 that the camera test expects.
        var managerObject = new GameObject("GUI") { layer = 8 };
        // The manager is added and set up while the object is inactive, so setup runs before the
        // manager wakes on SetActive(true).
        managerObject.SetActive(false);
        var manager = managerObject.AddComponent<EGUI_Manager>();
        // Builds one skin per enum value in enum order, with the type name plus a space as prefix
        // (for example "Label "); the ID tests rely on a type's skin sitting at its (int) value,
        // and on six skins in all.
        manager.elementSkins = Enum.GetValues<ElementType>().Select(t => Skin(t, t + " ")).ToArray();
        // With an empty array, no state plays an animation unless a test's setup adds one.
        manager.animations = new EGUI_Animation[0];
        setup?.Invoke(manager);
        managerObject.SetActive(true);
        return manager;
    }

    /// <summary>
    /// An element of that kind under the parent, with a sprite of 4 x 3 units and its own skin of
    /// that type, set up and then enabled.
    /// </summary>
    private static T Element<T>(Component parent, ElementType type, Action<T> setup = null, bool enable = true) where T : EGUI_Element
    {
        var elementObject = new GameObject(typeof(T).Name);
        elementObject.SetActive(false);
        // The parent is set before the component is added, so the element wakes already under its
        // panel or manager, whose size the alignment tests measure against.
        elementObject.transform.parent = parent.transform;
        var element = elementObject.AddComponent<T>();
        // Own sprite and skin are named "own", so a test can tell whether the manager's skin
        // replaced them.
        elementObject.GetComponent<SpriteRenderer>().sprite = Art("own");
        element.elementSkin = Skin(type, "own ");
        setup?.Invoke(element);
        // With enable false the element stays inactive, as the options panel and the popup list
        // need.
        elementObject.SetActive(enable);
        return element;
    }

    private static EGUI_Animation Animation(AnimationType type, bool looped, params AnimationKey[] keys)
    {
        return new EGUI_Animation { type = type, looped = looped, animationKeys = keys };
    }

    /// <summary>
    /// Keys move only along x, change only green and scale evenly, so one look string shows all
    /// four animated values; x is a part of the parent's size, so 0.5 under a 4-unit panel is 2
    /// units.
    /// </summary>
    private static AnimationKey Key(float time, float x = 0, float rotation = 0, float scale = 1, float green = 1)
    {
        return new AnimationKey { animationTime = time, position = new Vector2(x, 0), rotation = rotation, scale = new Vector2(scale, scale), color = new Color(1, green, 1, 1) };
    }

    private static string Shown(EGUI_Element element)
    {
        return element.GetComponent<SpriteRenderer>().sprite.name;
    }

    /// <summary>
    /// Position, rotation, scale and colour of the element, as one line to compare.
    /// </summary>
    private static string Look(EGUI_Element element)
    {
        // Relies on the stub formats: vectors with two decimals, colour as RGBA with three,
        // rotation as the bare z angle.
        return element.transform.localPosition + " " + element.transform.localEulerAngles.z + " " + element.transform.localScale + " " + element.GetComponent<SpriteRenderer>().color;
    }

    [Fact]
    public void ManagerSetsUpItsCameraAndAudio()
    {
        // With no camera or audio source of its own, the manager gets a camera that is
        // orthographic, shows only layer 8 (1 << 8 = 256), clears depth only and has size 5, a
        // view 10 units tall; it also gets an AudioSource that does not play on awake.
        var manager = Manager();
        Assert.Same(manager.camera, manager.guiCamera);
        Assert.True(manager.guiCamera.orthographic);
        Assert.Equal(CameraClearFlags.Depth, manager.guiCamera.clearFlags);
        Assert.Equal(1 << 8, manager.guiCamera.cullingMask);
        Assert.Equal(5, manager.guiCamera.orthographicSize);
        Assert.Same(manager.audio, manager.audioSource);
        Assert.False(manager.audioSource.playOnAwake);

        Host.Clear();
        var speaker = new GameObject("Speaker").AddComponent<AudioSource>();
        // An object tagged MainCamera with its own camera is expected to get a solid-colour clear
        // and, when pixel perfect, size 3 rather than 5; a given audio source is kept and no
        // AudioSource is added, so manager.audio stays null.
        manager = Manager(m =>
        {
            m.gameObject.tag = "MainCamera";
            m.gameObject.AddComponent<Camera>();
            m.audioSource = speaker;
            m.makePixelPerfect = true;
        });
        Assert.Same(manager.camera, manager.guiCamera);
        Assert.Equal(CameraClearFlags.SolidColor, manager.guiCamera.clearFlags);
        Assert.Equal(3, manager.guiCamera.orthographicSize);
        Assert.Same(speaker, manager.audioSource);
        Assert.Null(manager.audio);
    }

    [Fact]
    public void ManagerGetsAndReplacesSkinsAndAnimationsByTypeAndId()
    {
        var press = Animation(AnimationType.Press, false);
        var hover = Animation(AnimationType.HoverIn, false);
        var manager = Manager(m => m.animations = new[] { press, hover });
        Assert.Same(hover, manager.GetAnimationByType(AnimationType.HoverIn));
        // Animation IDs are array indexes, and press was put first.
        Assert.Same(press, manager.GetAnimationByID(0));
        var newHover = Animation(AnimationType.HoverIn, true);
        // Replacing by type swaps the HoverIn entry in place; then ID 0 overwrites press, leaving
        // hover followed by the new hover.
        manager.SetAnimationByType(AnimationType.HoverIn, newHover);
        manager.SetAnimationByID(0, hover);
        Assert.Equal(new[] { hover, newHover }, manager.animations);

        var label = manager.GetElementSkinByType(ElementType.Label);
        // Skin IDs are the type's (int) value, matching the order the Manager helper builds.
        Assert.Same(label, manager.GetElementSkinByID((int)ElementType.Label));
        var newLabel = Skin(ElementType.Label, "new ");
        manager.SetElementSkinByType(ElementType.Label, newLabel);
        Assert.Same(newLabel, manager.GetElementSkinByID((int)ElementType.Label));
        manager.SetElementSkinByID(0, label);
        Assert.Same(label, manager.elementSkins[0]);
    }

    [Fact]
    public void WrongIdsWarnAndGiveNull()
    {
        var manager = Manager();
        // Valid skin IDs are 0 to 5 and the animation array is empty, so all four calls are out of
        // range: each warns once, and the setters change nothing, as the last two asserts show.
        Assert.Null(manager.GetElementSkinByID(6));
        Assert.Null(manager.GetAnimationByID(0));
        manager.SetElementSkinByID(6, new EGUI_ElementSkin());
        manager.SetAnimationByID(0, new EGUI_Animation());
        Assert.Equal(4, Host.Log.Count(line => line.StartsWith("Warning: You are tried to get ac")));
        Assert.Equal(6, manager.elementSkins.Length);
        Assert.Empty(manager.animations);
    }

    [Fact]
    public void ElementTakesTheManagerSkinAndAnswersTheMouse()
    {
        var manager = Manager();
        // The manager's Button hover state is changed before the button exists, so the button must
        // pick it up when it wakes.
        var hover = manager.GetElementSkinByType(ElementType.Button).hoverState;
        hover.color = new Color(1, 0, 0, 1);
        hover.rotation = 30;
        hover.scale = new Vector2(2, 2);
        hover.sound = new AudioClip { name = "hover sound" };
        var button = Element<EGUI_Button>(manager, ElementType.Button, b =>
        {
            // A child object checks that layer 8 is passed down to the element's children too.
            new GameObject("Caption").transform.parent = b.transform;
            b.horizontalAlignment = HorizontalAlignment.Right;
            b.verticalAlignment = VerticalAlignment.Top;
            b.onClickAction = ButtonAction.ExitGame;
        });
        Assert.Equal("Button awakeState", Shown(button));
        // Right and Top place the button at the view's edges: half of 13.33 gives 6.67 across, and
        // half of 10 gives 5 up. The button's own 4 x 3 size is not taken off.
        Assert.Equal(new Vector3(20 / 3f, 5, 0), button.transform.localPosition);
        Assert.Equal(8, button.gameObject.layer);
        Assert.Equal(8, button.transform.GetChild(0).gameObject.layer);

        // Hover shows the hover sprite, adds its 30-degree rotation, doubles the scale, tints red
        // and plays its sound, while the position stays put.
        button.SendMessage("OnMouseEnter");
        Assert.Equal("Button hoverState", Shown(button));
        Assert.Equal("(6.67, 5.00, 0.00) 30 (2.00, 2.00, 1.00) RGBA(1.000, 0.000, 0.000, 1.000)", Look(button));
        Assert.Equal("AudioSource.Play hover sound", Host.Log.Last());
        button.SendMessage("OnMouseDown");
        Assert.Equal("Button pressedState", Shown(button));
        // Release returns to the hover state and runs the action; leaving then resets rotation,
        // scale and colour.
        button.SendMessage("OnMouseUpAsButton");
        Assert.Equal("Button hoverState", Shown(button));
        Assert.Equal("Application.Quit", Host.Log.Last());
        button.SendMessage("OnMouseExit");
        Assert.Equal("Button normalState", Shown(button));
        Assert.Equal("(6.67, 5.00, 0.00) 0 (1.00, 1.00, 1.00) RGBA(1.000, 1.000, 1.000, 1.000)", Look(button));
    }

    [Fact]
    public void CustomSkinsAndCustomAnimationsAreTheElementsOwn()
    {
        var manager = Manager(m => m.GetElementSkinByType(ElementType.Image).hoverState.animationType = AnimationType.HoverIn);
        // An element of type Custom keeps its own skin.
        Assert.Equal("own awakeState", Shown(Element<EGUI_Image>(manager, ElementType.Custom)));
        // An Image element takes the manager's Image skin, so its own change to Press is dropped.
        var image = Element<EGUI_Image>(manager, ElementType.Image, i => i.elementSkin.hoverState.animationType = AnimationType.Press);
        Assert.Equal(AnimationType.HoverIn, image.elementSkin.hoverState.animationType);
        image = Element<EGUI_Image>(manager, ElementType.Image, i =>
        {
            // With customAnimations set, the element keeps its own states' animation types but
            // still shows the manager's sprites.
            i.customAnimations = true;
            i.elementSkin.hoverState.animationType = AnimationType.Press;
        });
        Assert.Equal(AnimationType.Press, image.elementSkin.hoverState.animationType);
        Assert.Equal("Image awakeState", Shown(image));
    }

    [Fact]
    public void ElementsAlignInTheirParentOrOnTheScreenAndResetThere()
    {
        var manager = Manager();
        var panel = Element<EGUI_Image>(manager, ElementType.Image);
        // Each case gives the alignments, the spot expected inside the 4 x 3 panel and the spot
        // expected on the 13.33 x 10 view. Left/Top in the panel gives its half-size (-2, 1.5),
        // and None keeps the 0.5 set in setup.
        var cases = new[]
        {
            (HorizontalAlignment.Left, VerticalAlignment.Top, new Vector3(-2, 1.5f, 0), new Vector3(-20 / 3f, 5, 0)),
            (HorizontalAlignment.Center, VerticalAlignment.Middle, new Vector3(0, 0, 0), new Vector3(0, 0, 0)),
            (HorizontalAlignment.Right, VerticalAlignment.Bottom, new Vector3(2, -1.5f, 0), new Vector3(20 / 3f, -5, 0)),
            (HorizontalAlignment.None, VerticalAlignment.Bottom, new Vector3(0.5f, -1.5f, 0), new Vector3(0.5f, -5, 0)),
        };
        foreach (var (horizontal, vertical, inParent, onScreen) in cases)
        {
            Action<EGUI_Image> align = i =>
            {
                i.transform.localPosition = new Vector3(0.5f, 0.5f, 0);
                i.horizontalAlignment = horizontal;
                i.verticalAlignment = vertical;
            };
            var child = Element(panel, ElementType.Image, align);
            Assert.Equal(inParent, child.transform.localPosition);
            Assert.Equal(onScreen, Element(manager, ElementType.Image, align).transform.localPosition);
            // ResetPosition puts a moved child back on its aligned spot.
            child.transform.localPosition = new Vector3(1, 1, 0);
            child.ResetPosition();
            Assert.Equal(inParent, child.transform.localPosition);
        }
    }

    [Fact]
    public void DragKeepsTheElementInItsParentUnlessDragOutside()
    {
        var manager = Manager();
        var panel = Element<EGUI_Image>(manager, ElementType.Image);
        var button = Element<EGUI_Button>(panel, ElementType.Button, b =>
        {
            b.draggable = true;
            b.onClickAction = ButtonAction.ExitGame;
        });
        // Mouse positions are screen pixels with y upward. A move of (100, 30) pixels gives (1.67,
        // 0.5) units, which is 60 pixels per unit on the 10-unit-high view.
        Host.Mouse(new Vector2(400, 300));
        button.SendMessage("OnMouseDown");
        Host.Mouse(new Vector2(500, 330));
        button.SendMessage("OnMouseDrag");
        Assert.Equal("(1.67, 0.50, 0.00)", button.transform.localPosition.ToString());
        // 390 pixels to the right would put the button 6.5 units over, beyond its panel, so
        // without dragOutside it stays where it was.
        Host.Mouse(new Vector2(790, 300));
        button.SendMessage("OnMouseDrag");
        Assert.Equal("(1.67, 0.50, 0.00)", button.transform.localPosition.ToString());
        button.dragOutside = true;
        // With dragOutside the same mouse position is taken: 390 / 60 = 6.5 across, and y is back
        // to 0.
        button.SendMessage("OnMouseDrag");
        Assert.Equal("(6.50, 0.00, 0.00)", button.transform.localPosition.ToString());
        // A release that ends a drag is not a click, so no quit is logged.
        button.SendMessage("OnMouseUpAsButton");
        Assert.DoesNotContain("Application.Quit", Host.Log);
        Assert.False(button.inDrag());
    }

    [Fact]
    public void LockedElementShowsItsLockedStateAndIgnoresPresses()
    {
        var manager = Manager(m => m.GetElementSkinByType(ElementType.Button).lockedState.sound = new AudioClip { name = "locked sound" });
        var button = Element<EGUI_Button>(manager, ElementType.Button, b => b.onClickAction = ButtonAction.ExitGame);
        button.Lock(true);
        // Two frames let the locked state take over; its sound plays exactly once, not once per
        // frame.
        Host.Frame();
        Host.Frame();
        Assert.Equal("Button lockedState", Shown(button));
        Assert.Single(Host.Log, "AudioSource.Play locked sound");
        button.SendMessage("OnMouseDown");
        button.SendMessage("OnMouseUpAsButton");
        Assert.Equal("Button lockedState", Shown(button));
        Assert.DoesNotContain("Application.Quit", Host.Log);
    }

    [Fact]
    public void SetActivationHidesAfterTheHideAnimationAndShowsAgain()
    {
        var manager = Manager(m =>
        {
            m.guiCamera = new GameObject("GUI camera").AddComponent<Camera>();
            m.animations = new[] { Animation(AnimationType.Hide, false, Key(0.5f, 0.1f), Key(0.5f), Key(0)) };
            m.GetElementSkinByType(ElementType.Image).hideState.animationType = AnimationType.Hide;
        });
        var panel = Element<EGUI_Image>(manager, ElementType.Image);
        var sender = new GameObject("Main menu");
        // Hiding first shows the hide state and keeps the panel active while the hide animation
        // runs; only a later frame turns it off, whereas showing again is immediate and the given
        // sender is kept.
        panel.SetActivation(false, sender);
        Assert.Equal("Image hideState", Shown(panel));
        Host.Frame(0.4f);
        Assert.True(panel.gameObject.activeSelf);
        Host.Frame(0.2f);
        Assert.False(panel.gameObject.activeSelf);
        panel.SetActivation(true, sender);
        Assert.True(panel.gameObject.activeSelf);
        Host.Frame(0.6f);
        Assert.Equal("Image awakeState", Shown(panel));
        Assert.Same(sender, panel.senderObject);
    }

    private static EGUI_Button Button(Component parent, ButtonAction action, string parameter = "", GameObject recipient = null)
    {
        return Element<EGUI_Button>(parent, ElementType.Button, b =>
        {
            b.onClickAction = action;
            b.parameter = parameter;
            b.actionRecipient = recipient;
            // Pick is what Recipient records, together with the argument it receives.
            b.callFunction = "Pick";
        });
    }

    private static void Click(EGUI_Element element)
    {
        // Sends only the release; no press comes first, yet the action still runs.
        element.SendMessage("OnMouseUpAsButton");
    }

    [Fact]
    public void ButtonActionsReachTheGame()
    {
        var manager = Manager();
        var recipient = new GameObject("Recipient").AddComponent<Recipient>();
        var listener = recipient.gameObject.AddComponent<AudioListener>();
        // With a recipient object, the parameter "Hi" reaches Pick on it. With none, the call goes
        // to the button's own object, whose function is renamed to Ping here.
        Click(Button(manager, ButtonAction.Custom, "Hi", recipient.gameObject));
        var self = Button(manager, ButtonAction.Custom);
        var selfRecipient = self.gameObject.AddComponent<Recipient>();
        self.callFunction = "Ping";
        Click(self);
        Assert.Equal(new object[] { "Hi" }, recipient.calls);
        Assert.Equal(new object[] { "Ping" }, selfRecipient.calls);

        int lines = Host.Log.Count;
        // None adds nothing to the log.
        Click(Button(manager, ButtonAction.None));
        Assert.Equal(lines, Host.Log.Count);
        Time.timeScale = 0;
        // After a pause, LoadLevel sets the time scale back to 1. A numeric parameter is logged as
        // a level index, and any other as a quoted name.
        Click(Button(manager, ButtonAction.LoadLevel, "3"));
        Assert.Equal(1, Time.timeScale);
        Click(Button(manager, ButtonAction.LoadLevel, "Tower"));
        Click(Button(manager, ButtonAction.RestartLevel));
        Click(Button(manager, ButtonAction.ExitGame));
        Click(Button(manager, ButtonAction.OpenURL, "http://localhost/help"));
        // SetResolution reads width and height from a parameter such as "1024x768".
        Click(Button(manager, ButtonAction.SetResolution, "1024x768"));
        Assert.Equal(new[] { "Application.LoadLevel 3", "Application.LoadLevel \"Tower\"", "Application.LoadLevel 3", "Application.Quit",
            "Application.OpenURL http://localhost/help", "Screen.SetResolution 1024x768" }, Host.Log.Skip(lines));
        Assert.Equal((1024, 768), (Screen.width, Screen.height));

        // Names are in level order, so each name's index is its quality level; afterwards Dec from
        // 5 gives 4 and Inc gives 5 again.
        var qualities = new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        for (int i = 0; i < qualities.Length; i++)
        {
            Click(Button(manager, ButtonAction.SetQuality, qualities[i]));
            Assert.Equal(i, QualitySettings.GetQualityLevel());
        }
        Click(Button(manager, ButtonAction.DecQuality));
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        Click(Button(manager, ButtonAction.IncQuality));
        Assert.Equal(5, QualitySettings.GetQualityLevel());

        // SoundSwitch flips the AudioListener on the recipient object at each click.
        var soundSwitch = Button(manager, ButtonAction.SoundSwitch, "", recipient.gameObject);
        Click(soundSwitch);
        Assert.False(listener.enabled);
        Click(soundSwitch);
        Assert.True(listener.enabled);
    }

    [Fact]
    public void ButtonActionsShowAndHidePanels()
    {
        var manager = Manager();
        var menu = Element<EGUI_Image>(manager, ElementType.Image);
        var options = Element<EGUI_Image>(manager, ElementType.Image, enable: false);
        var back = Button(options, ButtonAction.HideThis_ShowPrevious);
        var previous = Button(options, ButtonAction.ShowPrevious);
        var hide = Button(options, ButtonAction.HideThis);

        // The options panel starts inactive. The menu's button hides the menu on the next frame
        // and shows options at once, and buttons inside options get the menu as their sender.
        Click(Button(menu, ButtonAction.HideThis_ShowAnother, "", options.gameObject));
        Host.Frame();
        Assert.Equal((false, true), (menu.gameObject.activeSelf, options.gameObject.activeSelf));
        Assert.Same(menu.gameObject, back.senderObject);
        // Back uses that sender to show the menu again and hide options.
        Click(back);
        Host.Frame();
        Assert.Equal((true, false), (menu.gameObject.activeSelf, options.gameObject.activeSelf));

        // ShowAnother leaves the menu active, so it is turned off by hand; ShowPrevious then
        // brings it back without a frame.
        Click(Button(menu, ButtonAction.ShowAnother, "", options.gameObject));
        menu.gameObject.SetActive(false);
        Click(previous);
        Assert.Equal((true, true), (menu.gameObject.activeSelf, options.gameObject.activeSelf));
        // HideThis takes effect only after a frame.
        Click(hide);
        Host.Frame();
        Assert.False(options.gameObject.activeSelf);

        Time.timeScale = 0;
        // Resume sets the time scale to 1 at once and hides the button's panel on the next frame.
        Click(Button(menu, ButtonAction.Resume));
        Assert.Equal(1, Time.timeScale);
        Host.Frame();
        Assert.False(menu.gameObject.activeSelf);
        // CloseEverything turns off the manager's own object.
        Click(Button(manager, ButtonAction.CloseEverything));
        Assert.False(manager.gameObject.activeSelf);
    }

    [Fact]
    public void LabelShowsItsTextOnItsTextMesh()
    {
        // The green awake colour of the Label skin is expected on the text mesh after a frame.
        var manager = Manager(m => m.GetElementSkinByType(ElementType.Label).awakeState.color = new Color(0, 1, 0, 1));
        var serif = new Font("Serif");
        var label = Element<EGUI_Label>(manager, ElementType.Label, l =>
        {
            l.label = new GameObject("Text").AddComponent<TextMesh>();
            l.label.transform.parent = l.transform;
            l.currentText = "Score";
            l.font = serif;
            l.fontSize = 24;
        });
        Host.Frame();
        TextMesh mesh = label.label;
        Assert.Equal(("Score", serif, 24, new Color(0, 1, 0, 1)), (mesh.text, mesh.font, mesh.fontSize, mesh.color));
        label.SetText("Lives");
        Assert.Equal("Lives", label.GetText());

        var bold = new Font("Bold");
        // InitLabel sets text, font and size together; the mesh shows them after a frame.
        label.InitLabel("Time", bold, 40);
        Host.Frame();
        Assert.Equal(("Time", bold, 40), (mesh.text, mesh.font, mesh.fontSize));
        // A locked label ignores SetText.
        label.Lock(true);
        label.SetText("Ammo");
        Host.Frame();
        Assert.Equal("Time", label.GetText());
    }

    /// <summary>
    /// A popup list with three entries, one below the other.
    /// </summary>
    private static EGUI_PopupList Popup(PopupListAction action, GameObject recipient = null)
    {
        // Each popup gets a fresh manager. The popup stays inactive until its entries exist and
        // are in listElements, so it wakes with its list.
        var popup = Element<EGUI_PopupList>(Manager(), ElementType.PopupList, p =>
        {
            p.onChangeAction = action;
            p.actionRecipient = recipient;
            p.callFunction = "Pick";
        }, enable: false);
        popup.listElements = new[] { "Fastest", "Beautiful", "1280x720" }.Select((name, i) => Element<EGUI_Button>(popup, ElementType.PopupList_Element, e =>
        {
            e.name = name;
            // Entries are placed 1, 2 and 3 units below the popup; while the list is closed the
            // shown entry is expected on the popup's own spot, and it goes back to its place when
            // the list opens.
            e.transform.localPosition = new Vector3(0, -1 - i, 0);
        })).ToArray();
        popup.gameObject.SetActive(true);
        return popup;
    }

    /// <summary>
    /// A click opens the list and hovering marks the entry; the mouse call with its flag set at the
    /// screen centre, plus one frame of the given length, lets the popup take it.
    /// </summary>
    private static void Choose(EGUI_PopupList popup, int entry, float seconds = 0.02f)
    {
        Click(popup);
        popup.listElements[entry].SendMessage("OnMouseEnter");
        Host.Mouse(new Vector2(400, 300), true);
        Host.Frame(seconds);
    }

    private static bool[] Visible(EGUI_PopupList popup)
    {
        return popup.listElements.Select(e => e.gameObject.activeSelf).ToArray();
    }

    [Fact]
    public void PopupListOpensAndTakesTheChosenEntry()
    {
        var popup = Popup(PopupListAction.SetQuality);
        // Closed, only the current entry shows, moved onto the popup.
        Assert.Equal(new[] { true, false, false }, Visible(popup));
        Assert.Equal(Vector3.zero, popup.listElements[0].transform.localPosition);
        Click(popup);
        Assert.Equal(new[] { true, true, true }, Visible(popup));
        Assert.Equal(new Vector3(0, -1, 0), popup.listElements[0].transform.localPosition);
        // This click closes the list again, so that Choose can open it.
        Click(popup);
        Choose(popup, 1);
        Assert.Equal(new[] { false, true, false }, Visible(popup));
        Assert.Equal(Vector3.zero, popup.listElements[1].transform.localPosition);
        Assert.False(popup.listElements[1].collider2D.enabled);
        // SetQuality takes the entry's name: "Beautiful" is level 4 among the quality names. The
        // chosen entry's collider is also off.
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        // a frame shorter than the fixed step, which runs no FixedUpdate, still takes the click
        Choose(popup, 0, 0.01f);
        Assert.Equal(new[] { true, false, false }, Visible(popup));
        Assert.Equal(0, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void PopupListActionsUseTheChosenEntry()
    {
        var recipient = new GameObject("Recipient").AddComponent<Recipient>();
        // Custom passes the chosen index 2 as an int, LoadLevel loads by that index, and
        // SetResolution reads 1280x720 from the entry's name.
        Choose(Popup(PopupListAction.Custom, recipient.gameObject), 2);
        Assert.Equal(new object[] { 2 }, recipient.calls);
        Host.Clear();
        Choose(Popup(PopupListAction.LoadLevel), 2);
        Assert.Equal("Application.LoadLevel 2", Host.Log.Last());
        Host.Clear();
        Choose(Popup(PopupListAction.SetResolution), 2);
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
    }

    /// <summary>
    /// A manager with that hover animation and an image turned to 40 degrees under a panel of 4 x 3
    /// units whose hover state plays it, and the time the animation took its first key.
    /// </summary>
    private static EGUI_Image Hovering(EGUI_Animation animation, float delay = 0, float speed = 0)
    {
        var manager = Manager(m =>
        {
            m.animations = new[] { animation };
            var hover = m.GetElementSkinByType(ElementType.Image).hoverState;
            hover.animationType = animation.type;
            hover.animationStartDelay = delay;
            // At the default modifier 0, the looped test shows each key lasting its own time.
            hover.animationSpeedModifier = speed;
        });
        // The panel is Custom, so it keeps its own skin; the image under it starts at 40 degrees,
        // which shows that key angles are added to its rotation.
        var image = Element<EGUI_Image>(Element<EGUI_Image>(manager, ElementType.Custom), ElementType.Image, i => i.transform.localEulerAngles = new Vector3(0, 0, 40));
        image.SendMessage("OnMouseEnter");
        return image;
    }

    [Fact]
    public void AnimationPlaysThroughItsKeysThenReturns()
    {
        // The delay is 0.5 s, and modifier 2 turns each 0.5 s key into 1 s. After 0.25 s the delay
        // still holds the first key, x 0.5 × 4 = 2. At 1.0 s the first segment is half done: x 2
        // toward 1 gives 1.5, rotation 40 + 45, scale 1.5, green 0.5. At 1.75 s it is a quarter
        // into the second segment: x 1 toward 0 gives 0.75, rotation 40 + 67.5. By 3.5 s the
        // 2.5-second run is over and the original look is back.
        var image = Hovering(Animation(AnimationType.HoverIn, false, Key(0.5f, 0.5f), Key(0.5f, 0.25f, 90, 2, 0), Key(0)), 0.5f, 2);
        var firstKey = "(2.00, 0.00, 0.00) 40 (1.00, 1.00, 1.00) RGBA(1.000, 1.000, 1.000, 1.000)";
        Assert.Equal(firstKey, Look(image));
        Host.Frame(0.25f);
        Assert.Equal(firstKey, Look(image));
        Host.Frame(0.75f);
        Assert.Equal("(1.50, 0.00, 0.00) 85 (1.50, 1.50, 1.00) RGBA(1.000, 0.500, 1.000, 1.000)", Look(image));
        Host.Frame(0.5f);
        Host.Frame(0.25f);
        Assert.Equal("(0.75, 0.00, 0.00) 107.5 (1.75, 1.75, 1.00) RGBA(1.000, 0.250, 1.000, 1.000)", Look(image));
        Host.Frame(1.75f);
        Assert.Equal("(0.00, 0.00, 0.00) 40 (1.00, 1.00, 1.00) RGBA(1.000, 1.000, 1.000, 1.000)", Look(image));

        // with no parent, positions are parts of the screen's size (13.33 x 10 units)
        var root = Element<EGUI_Image>(image, ElementType.Image, i => i.transform.parent = null);
        root.SendMessage("OnMouseEnter");
        Assert.StartsWith("(6.67, 0.00, 0.00) ", Look(root));
    }

    [Fact]
    public void LoopedAnimationGoesOnAndLetsOtherStatesIn()
    {
        // Two 1-second looped keys make a 2-second cycle that runs from the last key back to the
        // first, so x goes 2 → 0 → 2. At 0.5 s, halfway down, x is 1.0. At 1.5 s, halfway back, it
        // is 1.0. At 2.25 s, a quarter into the next cycle, it is 1.5.
        var image = Hovering(Animation(AnimationType.HoverIn, true, Key(1, 0.5f), Key(1)));
        Host.Frame(0.5f);
        Assert.StartsWith("(1.00, ", Look(image));
        Host.Frame(0.5f);
        Host.Frame(0.5f);
        Assert.StartsWith("(1.00, ", Look(image));
        Host.Frame(0.5f);
        Host.Frame(0.25f);
        Assert.StartsWith("(1.50, ", Look(image));
        // A looped animation does not hold back the next state: leaving shows the normal sprite at
        // once.
        image.SendMessage("OnMouseExit");
        Assert.Equal("Image normalState", Shown(image));
    }

    [Fact]
    public void StateAskedForDuringAnAnimationIsShownWhenItEnds()
    {
        // Not looped, the run goes from the first key to the last and is over within 1.25 s, so
        // the last key's own 1 s adds nothing.
        var image = Hovering(Animation(AnimationType.HoverIn, false, Key(1, 0.5f), Key(1)));
        for (int round = 0; round < 3; round++)
        {
            Host.Frame(0.25f);
            // Leaving mid-animation keeps the hover sprite; the asked-for normal state appears
            // once the run ends, and entering again starts the next round.
            image.SendMessage("OnMouseExit");
            Assert.Equal("Image hoverState", Shown(image));
            for (int i = 0; i < 4; i++)
                Host.Frame(0.25f);
            Assert.Equal("Image normalState", Shown(image));
            image.SendMessage("OnMouseEnter");
        }
    }

    /// <summary>
    /// Every value of the animation and its keys, as one line to compare.
    /// </summary>
    private static string Values(EGUI_Animation animation)
    {
        return string.Join(" ", new object[] { animation.type, animation.looped, animation.animatePosition, animation.animateRotation, animation.animateScale, animation.animateColor }
            .Concat(animation.animationKeys.SelectMany(k => new object[] { k.animationTime, k.color, k.position, k.rotation, k.scale })));
    }

    [Fact]
    public void AnimationPresetsSaveLoadAndConvert()
    {
        var press = Animation(AnimationType.Press, true, Key(0.25f, 0.5f, 10, 2, 0.5f), Key(1, -0.25f));
        // With animateColor cleared, the round trip must carry the flags as well as the keys.
        press.animateColor = false;
        var preset = new AnimationContainerXML { Animations = new List<AnimationXML>() };
        preset.Animations.Add(preset.EGUIAnimation_to_AnimationXML(press));
        string path = System.IO.Path.GetTempFileName();
        preset.Save(path);
        // The preset is saved to a temporary file and loaded back, then converted to an animation
        // and compared value for value.
        var loaded = AnimationContainerXML.Load(path);
        Assert.Equal(Values(press), Values(loaded.AnimationXML_to_EGUIAnimation(loaded.Animations.Single())));

        // The manager starts with an empty animations array, so the Press animation it returns can
        // only come from the preset text, which the TextAsset holds after the file is deleted.
        var manager = Manager(m => m.animationsPreset = new TextAsset(System.IO.File.ReadAllText(path)));
        System.IO.File.Delete(path);
        Assert.Equal(Values(press), Values(manager.GetAnimationByType(AnimationType.Press)));
    }
}
