/*
 * While any collider stays inside and Use is held, hides ObjTrigger and shows ObjTrigger1 and
 * ObjTrigger2, repeating each physics step.
 */
using UnityEngine;

public class NewTriggerFinal : MonoBehaviour
{
    public GameObject ObjTrigger;
    public GameObject ObjTrigger1;
    public GameObject ObjTrigger2;

    private void OnTriggerStay( Collider other )
    {
        if ( Input.GetButton( "Use" ) )
        {
            ObjTrigger.SetActive( false );
            ObjTrigger1.SetActive( true );
            ObjTrigger2.SetActive( true );
        }
    }
}
