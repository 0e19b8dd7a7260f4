using UnityEngine;

/// <summary>
/// Unity adds a TextMesh automatically when this component is attached.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class AlertPopupBehaviour : MonoBehaviour
{
	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
