/*
 * Drop-down list element that shows one chosen entry while collapsed and all entries while open.
 * Clicking the list toggles the open state. While the list is open, releasing the mouse over an
 * entry collapses the list, makes that entry the chosen one and runs onChangeAction with its index
 * or GameObject name. choosenElementID and elementsShown are the shared state that OnClick,
 * ChooseElement and Update keep consistent.
 */
using UnityEngine;
using System;

/// <summary>
/// Enum, specifies what a popup list does when an entry is chosen.
/// </summary>
public enum PopupListAction {None, Custom, LoadLevel, SetQuality, SetResolution}

/// <summary>
/// EGUI_PopupList class.
/// </summary>
[AddComponentMenu("EGUI/UI_Elements/PopupList")]
[Serializable]
public class EGUI_PopupList : EGUI_Element {

    /// <summary>
    /// Entries are indexed by position, and choosenElementID indexes into this array.
    /// </summary>
    public EGUI_Element[] listElements;
    public bool customStyleOfElements;
    public PopupListAction onChangeAction;
    
    public GameObject actionRecipient;

    /// <summary>
    /// Name of the method which will substitute standart OnChange function of EGUI_PopupList class.
    /// </summary>
    public string callFunction;

    private bool elementsShown;
    private int choosenElementID;

    public override void Start () {
        // Unless custom styling is requested, every entry's skin is switched to the
        // PopupList_Element type.
        if (!customStyleOfElements)
        {
            for (int i=0;i<listElements.Length;i++)
                listElements[i].elementSkin.type = ElementType.PopupList_Element;
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Each time the list is enabled it starts collapsed, with only the chosen entry
        // reactivated.
        SetElementsVisibility(false);
        ChooseElement(choosenElementID);
    }
    
    public override void ChooseElement( int id)
    {
        // Only when the choice changes is the old entry hidden, restored to its own position and
        // given its collider back.
        if (choosenElementID != id)
        {
            listElements[choosenElementID].gameObject.SetActive(false);
            listElements[choosenElementID].collider2D.enabled = true;
            listElements[choosenElementID].ResetPosition();
        }
        choosenElementID = id;

        listElements[choosenElementID].gameObject.SetActive(true);
        // The chosen entry sits at the list's origin as the displayed value, with its collider off
        // while the list is collapsed.
        listElements[choosenElementID].collider2D.enabled = false;
        listElements[choosenElementID].gameObject.transform.localPosition = Vector2.zero;
    }
    
    /// <summary>
    /// Sets the elements visibility.
    /// </summary>
    /// <param name="visible">
    /// Visibility.
    /// </param>
    public override void SetElementsVisibility(bool visible)
    {
        // Acts on every child transform, not only the listElements.
        for (int i=0;i<transform.childCount;i++)
            transform.GetChild(i).gameObject.SetActive(visible);
    }

    // the mouse button's release is seen only in the frame it comes up, so it is read in Update
    public override void Update ()
    {
        base.Update();
        if ((elementsShown) && (Input.GetMouseButtonUp(0)))
        {   
            // The first focused entry wins. OnClick collapses the list and redisplays the old
            // choice, ChooseElement then swaps in entry i, and only after that does PerformAction
            // see the new index.
            for (int i= 0; i<listElements.Length;i++)
            if (listElements[i].isFocused())
            {   
                OnClick();
                ChooseElement(i);
                PerformAction();
                
                break;
            }
        }
    }

    public override void OnClick ()
    {
        // natively calls OnClick function from base EGUI_Element class
        base.OnClick();
        
        elementsShown = !elementsShown;
        SetElementsVisibility(elementsShown);
        if (elementsShown)
        {
            // Opening the list returns the chosen entry to its list slot and re-enables its
            // collider so it can be picked again.
            listElements[choosenElementID].ResetPosition();
            listElements[choosenElementID].collider2D.enabled = true;
        }
        else ChooseElement(choosenElementID);
    }

    public override void PerformAction ()
    {
        switch (onChangeAction)
        {
            case PopupListAction.None:
            {
                return;
            }
            case PopupListAction.Custom:
            {   
                if (actionRecipient)
                    actionRecipient.SendMessage(callFunction, choosenElementID, SendMessageOptions.DontRequireReceiver);
                break;
            }
            case PopupListAction.LoadLevel:
            {   
                    // Loads the scene whose build index equals the entry's position, so the third
                    // entry loads scene 2.
                    Application.LoadLevel(choosenElementID);
                break;
            }
            case PopupListAction.SetQuality:
            {
                    // Matches on the entry GameObject's name, so only entries named Fastest
                    // through Fantastic change quality and other names do nothing.
                    switch (listElements[choosenElementID].gameObject.name)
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
            case PopupListAction.SetResolution:
            {
                    // Parses the entry's name as WIDTHxHEIGHT, so an entry named "800x600" sets
                    // 800 by 600 and keeps fullscreen as it is.
                    Screen.SetResolution(int.Parse(listElements[choosenElementID].gameObject.name.Substring(0,listElements[choosenElementID].gameObject.name.IndexOf("x"))), int.Parse(listElements[choosenElementID].gameObject.name.Substring(listElements[choosenElementID].gameObject.name.IndexOf("x")+1)),Screen.fullScreen);
                break;
            }
        }
    }
}
