/*
 * While any collider is inside and Use is held, ObjTrigger and ObjTrigger1 are set active; this
 * trigger is never destroyed.
 */
using UnityEngine;

public class NewTriggerKey1 : MonoBehaviour
{
    public GameObject ObjTrigger;
    public GameObject ObjTrigger1;

    private void OnTriggerStay( Collider other )
    {
        if ( Input.GetButton( "Use" ) )
        {
            ObjTrigger.SetActive( true );
            ObjTrigger1.SetActive( true );
        }
    }
}
