using UnityEngine;
using System;

/// <summary>
/// EGUI_Label class.
/// </summary>
[AddComponentMenu("EGUI/UI_Elements/Label")]
[Serializable]
public class EGUI_Label : EGUI_Element {

    public string currentText;
    public Font font;
    public float fontSize; // current font size
    public TextMesh label;

    // Initilaization
    public override void Start ()
    {
        if (!label)
            label = (TextMesh)GetComponentInChildren(typeof(TextMesh));
        label.text = currentText;
        
        if (font)
            label.font = font;
        else
            font = label.font;
        
        if (fontSize > 0)
            label.fontSize = (int) fontSize;
        else
            fontSize = label.fontSize;
    }

    // Updates label's text and font
    public override void FixedUpdate ()
    {
        // We need to manually set text and font for each frame
        if (label.text != currentText)
            SetText(currentText);
        if ((font) && (font != label.font))
            label.font = font;
        
        if ((fontSize>0) && (label.fontSize!=0))
            label.fontSize = (int) fontSize;
    }

    public override void ApplyAppearance (StateAppearance newAppearance)
    {
        base.ApplyAppearance (newAppearance);
        
        label.color = newAppearance.color;
    }
    
    public override void InitLabel (string newText, Font newFont, float newFontSize)
    {
        if (!locked)
            {
            currentText = newText;
            label.text = newText;
        }
        
        // FixedUpdate keeps the label on font and fontSize, so they take the new values too
        font = newFont;
        fontSize = newFontSize;
        if (label.font != newFont)
            label.font = font;
        
        if (label.fontSize != newFontSize)
            label.fontSize = (int) newFontSize;
    }
    
    /// <summary>
    /// Sets the text. Changes current text of the label.
    /// </summary>
    /// <param name="newText">
    /// New text.
    /// </param>
    public override void SetText (String newText)
    {
        if (!locked)
            {
            currentText = newText;
            label.text = newText;
        }
    }

    /// <summary>
    /// Gets the text. Returns current text of the label.
    /// </summary>
    /// <returns>
    /// Current text.
    /// </returns>
    public override string GetText()
    {
        return label.text;
    }
}
