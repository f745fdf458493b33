/*
 * Any collider entering hides ObjTrigger; the trigger stays, so each entry repeats this.
 */
using UnityEngine;

public class NewTriggerEndSound : MonoBehaviour
{
    public GameObject ObjTrigger;

    private void OnTriggerEnter( Collider other )
    {
        ObjTrigger.SetActive( false );
    }
}
