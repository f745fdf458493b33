/*
 * While any collider stays inside and Use is held, hides ObjTrigger and shows the other four
 * targets. Nothing destroys this trigger, so holding Use repeats the switch every physics step.
 */
using UnityEngine;

public class NewTriggerExp : MonoBehaviour
{
    public GameObject ObjTrigger;
    public GameObject ObjTrigger1;
    public GameObject ObjTrigger2;
    public GameObject ObjTrigger3;
    public GameObject ObjTrigger4;

    private void OnTriggerStay( Collider other )
    {
        if ( Input.GetButton( "Use" ) )
        {
            ObjTrigger.SetActive( false );
            ObjTrigger1.SetActive( true );
            ObjTrigger2.SetActive( true );
            ObjTrigger3.SetActive( true );
            ObjTrigger4.SetActive( true );
        }
    }
}
