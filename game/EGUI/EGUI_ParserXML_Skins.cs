/*
 * Empty component class with no fields or methods of its own.
 */
using UnityEngine;

[System.Serializable]
public class EGUI_ParserXML_Skins : MonoBehaviour
{

}
