using UnityEngine;

public class SetTargetAsInterfaceController : MonoBehaviour {

	// Use this for initialization
	void Awake() {
		// Throws unless a tk2dButton is on this object and InterfaceController.instance is set
		// before this Awake runs.
		GetComponent<tk2dButton>().targetObject = InterfaceController.instance.gameObject;
	}
}
