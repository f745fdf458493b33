/*
 * Image element that adds nothing to the base EGUI_Element behavior.
 */
using UnityEngine;
using System;

[AddComponentMenu("EGUI/UI_Elements/Image")]
[Serializable]
public class EGUI_Image : EGUI_Element {
}
