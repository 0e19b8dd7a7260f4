/*
 * When the object tagged player leaves this trigger, the platform's solid part is switched on.
 */
using UnityEngine;

public class PlatformTrigger : MonoBehaviour {
    public PlatformManager myManager;

    public void OnTriggerEnter( Collider col )
    {
    }

    public void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("player"))
        {
            myManager.ActivateRigidPlatform();
        }
    }
}
