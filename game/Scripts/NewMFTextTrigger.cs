using UnityEngine;

/// <summary>
/// Both callbacks are empty, so attaching this component changes nothing.
/// </summary>
public class NewMFTextTrigger : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {}

    // Update is called once per frame
    private void Update()
    {}
}
