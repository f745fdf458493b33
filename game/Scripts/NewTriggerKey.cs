/*
 * While any collider is inside and Use is held, ObjTrigger is hidden.
 */
using UnityEngine;

public class NewTriggerKey : MonoBehaviour
{
    public GameObject ObjTrigger;

    private void OnTriggerStay( Collider other )
    {
        if ( Input.GetButton( "Use" ) )
        {
            ObjTrigger.SetActive( false );
        }
    }
}
