// Stand-in for CFInput, the outside touch-input class that the game's scripts ask for buttons: not
// that package, only GetButton, answered from the engine stand-in's Input. Compiled with the game's
// scripts, as the engine compiles a plug-in's scripts.
using UnityEngine;

public static class CFInput
{
    public static bool GetButton(string buttonName)
    {
        return Input.GetButton(buttonName);
    }
}
