/*
 * Any collider entering activates ObjTrigger, then destroys this trigger's own GameObject.
 */
using UnityEngine;

public class NewTriggerKeyOBJ : MonoBehaviour
{
    public GameObject ObjTrigger;

    private void OnTriggerEnter( Collider other )
    {
        ObjTrigger.SetActive( true );
        Destroy( gameObject );
    }
}
