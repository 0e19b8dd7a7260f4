/*
 * Scales the object between minScale and maxScale according to how far it has travelled in depth
 * from the enemy towards the target.
 */
using UnityEngine;

public class SpellPerspective : MonoBehaviour {

    public Transform enemy;
    public Transform target;

    [Range(0f, 1f)]
    public float minScale;
    [Range(0f, 1f)]
    public float maxScale;

public void Update()
{
    // t is 0 at the enemy's z and 1 at the target's z; it is not clamped.
    float t = (enemy.position.z - transform.position.z) / (enemy.position.z - target.position.z);

        float scale = (maxScale - minScale) * t + minScale;
        transform.localScale = new Vector3(scale, scale, 1);

}



}
