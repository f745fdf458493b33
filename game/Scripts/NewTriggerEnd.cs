/*
 * Any collider entering hides ObjTrigger, then destroys this trigger's own GameObject.
 */
using UnityEngine;

public class NewTriggerEnd : MonoBehaviour
{
    public GameObject ObjTrigger;

    private void OnTriggerEnter( Collider other )
    {
        ObjTrigger.SetActive( false );
        Destroy( gameObject );
    }
}
