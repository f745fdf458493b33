/*
 * While any collider is inside and Use is held, shows ObjTrigger and hides ObjTrigger2, repeating
 * every physics step.
 */
using UnityEngine;

public class NewTrigger2a : MonoBehaviour
{
    public GameObject ObjTrigger;
    public GameObject ObjTrigger2;

    private void OnTriggerStay( Collider other )
    {
        if ( Input.GetButton( "Use" ) )
        {
            ObjTrigger.SetActive( true );
            ObjTrigger2.SetActive( false );
        }
    }
}
