/*
 * Lets the player pick up Lantern-tagged objects by aiming at one within 5 units and holding Use,
 * counting pickups against the lanterns found at start. Update casts the ray, sets the looking
 * flag and records each pickup; OnGUI draws an aim icon and a count label for 2 seconds. Once
 * every lantern is counted, it shows an exit message and, after 1 second, activates three target
 * objects and hides a fourth.
 */
using System.Collections;
using UnityEngine;

public class Objective1Script : MonoBehaviour
{
    public GameObject ObjTrigger1;
    public GameObject ObjTrigger2;
    public GameObject ObjTrigger3;
    public GameObject ObjTrigger4;
    public GUIStyle fontToUse;
    private int collectedKeys;
    public GUIStyle keyFont;
    private bool keyCollected;
    private GameObject[] keys;
    /// <summary>
    /// Fixed in Awake at the number of active Lantern-tagged objects; lanterns activated later are
    /// never counted.
    /// </summary>
    private int maxKeys;
    private bool looking;
    /// <summary>
    /// Stops a second increment for the same pickup; set in Update and cleared when OnGUI starts
    /// GUIcountdown.
    /// </summary>
    private bool once;
    /// <summary>
    /// Set 2 seconds after the all-found message first shows, which ends that message and the
    /// coroutine starts.
    /// </summary>
    private bool once2;
    public AudioClip pickupSound;
    public Texture2D textureIcon;

    private void Awake()
    {
        keys = GameObject.FindGameObjectsWithTag( "Lantern" );
        maxKeys = keys.Length;
    }

    private void Update()
    {
        RaycastHit raycastHit;
        // Only the nearest hit is tested, so a lantern behind another collider is not seen.
        if ( Physics.Raycast( transform.position, transform.forward, out raycastHit, 5f ) )
        {
            if ( raycastHit.transform.tag == "Lantern" )
            {
                looking = true;
                if ( CFInput.GetButton( "Use" ) )
                {
                    AudioSource.PlayClipAtPoint( pickupSound, transform.position );
                    keyCollected = true;
                    Destroy( raycastHit.transform.gameObject );
                    if ( !once )
                    {
                        once = true;
                        collectedKeys++;
                    }
                }
            }
            else
            {
                looking = false;
            }
        }
        else
        {
            looking = false;
        }
    }

    private void OnGUI()
    {
        if ( looking )
        {
            // Icon's top-left corner sits at screen centre; e.g. 1920x1080 gives a 96x96 icon at
            // (960, 540).
            GUI.DrawTexture( new Rect( Screen.width / 2, Screen.height / 2, Screen.width / 20,
                Screen.width / 20 ), textureIcon );
        }
        if ( keyCollected )
        {
            GUI.Label( new Rect( Screen.width / 100, Screen.height / 10, Screen.width,
                Screen.height ), "Collected " + collectedKeys + "/" + maxKeys + " Lanterns", fontToUse );
            // OnGUI can run several times per frame, so a countdown starts on each call; each runs
            // to its first yield at once, clearing once immediately.
            StartCoroutine( GUIcountdown() );
        }
        // With no Lantern-tagged objects at Awake, both counts are 0, so this message shows
        // straight away.
        if ( collectedKeys == maxKeys && !keyCollected && !once2 )
        {
            GUI.Label( new Rect( Screen.width / 100, Screen.height / -10, Screen.width,
                Screen.height ), "All Lanterns Found. Go to the Exit.", fontToUse );
            // Started on every call during those 2 seconds, so the targets are switched
            // repeatedly, starting 1 second after the message appears.
            StartCoroutine( waitForObj() );
            StartCoroutine( GUIcountdown2() );
        }
    }

    private IEnumerator GUIcountdown()
    {
        once = false;
        yield return new WaitForSeconds( 2f );
        keyCollected = false;
    }

    private IEnumerator waitForObj()
    {
        yield return new WaitForSeconds( 1f );
        ObjTrigger1.SetActive( true );
        ObjTrigger2.SetActive( true );
        ObjTrigger3.SetActive( true );
        ObjTrigger4.SetActive( false );
    }

    private IEnumerator GUIcountdown2()
    {
        yield return new WaitForSeconds( 2f );
        once2 = true;
    }
}
