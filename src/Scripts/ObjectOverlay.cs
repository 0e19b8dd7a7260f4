/*
 * Tints this object's sprite with overlayColor while any listed object is inside its trigger, and
 * restores the color captured at Start when one leaves. It uses the 3D trigger callbacks, so both
 * sides need 3D colliders.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectOverlay : MonoBehaviour
{
    public Color overlayColor;
    public List<GameObject> overlayObjects;
    private Color originalColor;

    public void OnTriggerEnter(Collider collisionInfo)
    {
        if (!overlayObjects.Contains(collisionInfo.gameObject))
        {
            return;
        }
        mySprite.color = overlayColor;
    }

    public void OnTriggerExit(Collider collisionInfo)
    {
        if (!overlayObjects.Contains(collisionInfo.gameObject))
        {
            return;
        }
        mySprite.color = originalColor;
    }

    /// <summary>
    /// Looks up the component again on every access.
    /// </summary>
    SpriteRenderer mySprite
    {
        get { return GetComponent<SpriteRenderer>(); }
    }

    public void Start()
    {
        originalColor = mySprite.color;
    }
}
