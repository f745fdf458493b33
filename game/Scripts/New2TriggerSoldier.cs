/*
 * When any collider enters, hides ObjTrigger, shows ObjTrigger2, then destroys its own GameObject.
 */
using UnityEngine;

public class New2TriggerSoldier : MonoBehaviour
{
    public GameObject ObjTrigger;
    public GameObject ObjTrigger2;

    private void OnTriggerEnter( Collider other )
    {
        ObjTrigger.SetActive( false );
        ObjTrigger2.SetActive( true );
        Destroy( gameObject );
    }
}
