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
    float t = 0;
    t = (enemy.position.z - transform.position.z) / (enemy.position.z - target.position.z);

        float temp = (maxScale - minScale) * t + minScale;
        transform.localScale = new Vector3(temp, temp, 1);

}



}
