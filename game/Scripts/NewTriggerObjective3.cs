/*
 * When any collider enters, shows ObjTrigger and ObjTrigger2, then destroys this trigger's own
 * GameObject.
 */
using UnityEngine;

public class NewTriggerObjective3 : MonoBehaviour
{
    public GameObject ObjTrigger;
    public GameObject ObjTrigger2;

    private void OnTriggerEnter( Collider other )
    {
        ObjTrigger.SetActive( true );
        ObjTrigger2.SetActive( true );
        Destroy( gameObject );
    }
}
