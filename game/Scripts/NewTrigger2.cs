/*
 * While any collider stays inside and the Use button is held, shows both targets and destroys its
 * own GameObject.
 */
using UnityEngine;

public class NewTrigger2 : MonoBehaviour
{
    public GameObject ObjTrigger;
    public GameObject ObjTrigger2;

    private void OnTriggerStay( Collider other )
    {
        if ( Input.GetButton( "Use" ) )
        {
            ObjTrigger.SetActive( true );
            ObjTrigger2.SetActive( true );
            Destroy( gameObject );
        }
    }
}
