/*
 * Any collider entering shows all three targets; the trigger stays in the scene, so each later
 * entry repeats it.
 */
using UnityEngine;

public class NewTrigger3 : MonoBehaviour
{
    public GameObject ObjTrigger;
    public GameObject ObjTrigger2;
    public GameObject ObjTrigger3;

    private void OnTriggerEnter( Collider other )
    {
        ObjTrigger.SetActive( true );
        ObjTrigger2.SetActive( true );
        ObjTrigger3.SetActive( true );
    }
}
