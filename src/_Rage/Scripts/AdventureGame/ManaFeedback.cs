/*
 * On Start, fades this object and its text child to transparent while rising by height over
 * timeToFade seconds. When the move finishes, it destroys itself.
 */
using UnityEngine;

public class ManaFeedback : MonoBehaviour {
    [SerializeField]
    private float height;
    [SerializeField]
    private float timeToFade;
    [SerializeField]
    private GameObject text;

    public void Start()
    {
        iTween.FadeTo(gameObject, 0, timeToFade);
        iTween.FadeTo(text, 0, timeToFade);
        // The fades and the move share one duration, so destruction comes just as the object is
        // fully faded.
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.position.x, transform.position.y + height, transform.position.z), "time", timeToFade,
                                                    "oncomplete", "OnFinishMove"));
    }

    public void OnFinishMove()
    {
        Destroy(gameObject);
    }
}
