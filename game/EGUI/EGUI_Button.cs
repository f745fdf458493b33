/*
 * Runs a button's configured action after a click. OnClick first lets the base element handle the
 * click, then PerformAction switches on onClickAction. Each action reads actionRecipient,
 * callFunction and the string parameter as it needs: a method name and argument, a scene index or
 * name, a quality name, a WIDTHxHEIGHT resolution or a URL. Several actions hide the button's
 * parent by sending it Disable, or show another element or the previously active one.
 */
using UnityEngine;
using System;

/// <summary>
/// Enum, specifies what a button does when clicked.
/// </summary>
public enum ButtonAction {None, Custom, LoadLevel, RestartLevel, ExitGame, SetQuality, IncQuality, DecQuality, SetResolution, OpenURL, CloseEverything, Resume, ShowAnother, ShowPrevious, HideThis, HideThis_ShowAnother, HideThis_ShowPrevious, SoundSwitch}

/// <summary>
/// EGUI_Button class.
/// </summary>
[AddComponentMenu("EGUI/UI_Elements/Button")]
[Serializable]
public class EGUI_Button : EGUI_Element {

    /// <summary>
    /// Selects which branch of PerformAction runs; None does nothing.
    /// </summary>
    public ButtonAction onClickAction;
    
    /// <summary>
    /// Target object for Custom, ShowAnother, HideThis_ShowAnother and SoundSwitch; Custom falls
    /// back to this button's own object when this is unset.
    /// </summary>
    public GameObject actionRecipient;

    /// <summary>
    /// Name of the method which will substitute standart OnClick function of EGUI_Button or EGUI_PopupList class..
    /// </summary>
    public string callFunction;

    /// <summary>
    /// Its meaning depends on onClickAction, for example "3" or "Menu" for LoadLevel, "Good" for
    /// SetQuality and "1024x768" for SetResolution.
    /// </summary>
    public string parameter;

    public override void OnClick ()
    {
        base.OnClick ();
        PerformAction();
    }

    public override void PerformAction ()
    {
        switch (onClickAction)
        {
            case ButtonAction.None:
                {
                    return;
                }
            case ButtonAction.Custom:
                {
                    if (!actionRecipient)
                        actionRecipient = gameObject;
                    // A non-empty parameter is passed as the message's single argument;
                    // DontRequireReceiver means a missing method is silently ignored.
                    if (parameter.Length>0)
                        actionRecipient.SendMessage(callFunction, parameter, SendMessageOptions.DontRequireReceiver);
                    else
                        actionRecipient.SendMessage(callFunction, SendMessageOptions.DontRequireReceiver);
                    break;
                }
            case ButtonAction.LoadLevel:
                {
                    // Time.timeScale is global and is not reset by loading a level, so it is set
                    // back to 1 in case the game was paused.
                    Time.timeScale = 1;
                    try
                    {
                        // A numeric parameter such as "3" loads build index 3; anything else, such
                        // as "Menu", makes int.Parse throw, and the scene is then loaded by name
                        // instead.
                        Application.LoadLevel(int.Parse(parameter));
                    }
                    catch(Exception)
                    {
                        Application.LoadLevel(parameter);
                    }
                    break;
                }
            case ButtonAction.RestartLevel:
                {
                    Time.timeScale = 1;
                    Application.LoadLevel(Application.loadedLevel);
                    break;
                }
            case ButtonAction.ExitGame:
                {
                    Application.Quit();
                    break;
                }
            case ButtonAction.SetQuality:
                {
                    // Quality names map to levels 0 to 5; an unrecognized name leaves quality
                    // unchanged.
                    switch (parameter)
                    {
                        case "Fastest":
                            QualitySettings.SetQualityLevel(0); break;
                        case "Fast":
                            QualitySettings.SetQualityLevel(1); break;
                        case "Simple":
                            QualitySettings.SetQualityLevel(2); break;
                        case "Good":
                            QualitySettings.SetQualityLevel(3); break;
                        case "Beautiful":
                            QualitySettings.SetQualityLevel(4); break;
                        case "Fantastic":
                            QualitySettings.SetQualityLevel(5); break;
                    }
                    break;
                }
            case ButtonAction.IncQuality:
                {
                    QualitySettings.IncreaseLevel();
                    break;
                }
            case ButtonAction.DecQuality:
                {
                    QualitySettings.DecreaseLevel();
                    break;
                }
            case ButtonAction.SetResolution:
                {
                    // Splits at the first x, so "1024x768" gives width 1024 and height 768; the
                    // current fullscreen setting is kept.
                    Screen.SetResolution(int.Parse(parameter.Substring(0,parameter.IndexOf("x"))), int.Parse(parameter.Substring(parameter.IndexOf("x")+1)),Screen.fullScreen);
                    break;
                }
            case ButtonAction.OpenURL:
                {
                    Application.OpenURL(parameter);
                    break;
                }
            case ButtonAction.CloseEverything:
                {
                    // Deactivates the whole GUI manager object rather than a single panel.
                    GetGUIManager().gameObject.SetActive(false);
                    break;
                }
            case ButtonAction.Resume:
            {
                Time.timeScale = 1;
                // Unpauses the game, then asks the parent panel to hide itself through its Disable
                // method.
                transform.parent.gameObject.SendMessage("Disable");
                break;
                }
            case ButtonAction.ShowAnother:
            {
                // The button's parent is passed to the shown element as the second argument of
                // SetActivation.
                if (actionRecipient)                
                    ((EGUI_Element)actionRecipient.GetComponent(typeof(EGUI_Element))).SetActivation(true, transform.parent.gameObject);
                break;
                }
            case ButtonAction.ShowPrevious:
                {
                    // senderObject comes from the base element; when it is set, it is reactivated.
                    if (senderObject)
                    senderObject.SetActive(true);
                break;
                }
            case ButtonAction.HideThis:
            {
                transform.parent.gameObject.SendMessage("Disable");
                break;
                }
            case ButtonAction.HideThis_ShowAnother:
            {
                // The other element is shown before this panel is disabled.
                if (actionRecipient) 
                    ((EGUI_Element)actionRecipient.GetComponent(typeof(EGUI_Element))).SetActivation(true, transform.parent.gameObject);
                transform.parent.gameObject.SendMessage("Disable");
                break;
                }
            case ButtonAction.HideThis_ShowPrevious:
            {
                if (senderObject)
                senderObject.SetActive(true);
                transform.parent.gameObject.SendMessage("Disable");
                break;
                }
            case ButtonAction.SoundSwitch:
            {
                // Flips the enabled state of the recipient's AudioListener, so repeated clicks
                // alternate between on and off.
                if (actionRecipient)
                    ((AudioListener)actionRecipient.GetComponent(typeof(AudioListener))).enabled = !((AudioListener)actionRecipient.GetComponent(typeof(AudioListener))).enabled;
                break;
                }
        }
    }
}
