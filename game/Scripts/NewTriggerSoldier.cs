/*
 * While any collider stays inside and Use is held, hides ObjTrigger and shows ObjTrigger2; the
 * trigger remains afterwards.
 */
using UnityEngine;

public class NewTriggerSoldier : MonoBehaviour
{
    public GameObject ObjTrigger;
    public GameObject ObjTrigger2;

    private void OnTriggerStay( Collider other )
    {
        if ( Input.GetButton( "Use" ) )
        {
            ObjTrigger.SetActive( false );
            ObjTrigger2.SetActive( true );
        }
    }
}
