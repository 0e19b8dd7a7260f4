using System.Collections.Generic;
using UnityEngine;

// The game's button for plain sprites: a tap sends messageName to targetObject (with the button itself when
// sendGameObject), then tells the objects that always listen to its clicks.
public class SpriteButton : MonoBehaviour
{
	public GameObject targetObject;
	public string messageName = "";
	public bool sendGameObject;

	private List<GameObject> alwaysListening = new List<GameObject>();
	private GameObject waitingForClick;

	public void SetObjectAlwaysListenClick(GameObject listener)
	{
		alwaysListening.Add(listener);
	}

	void SetObjectWaitingForClick(GameObject waiting)
	{
		waitingForClick = waiting;
	}

	void OnMouseUpAsButton()
	{
		if (!enabled)
			return;

		if (targetObject != null && !string.IsNullOrEmpty(messageName))
		{
			if (sendGameObject)
				targetObject.SendMessage(messageName, gameObject);
			else
				targetObject.SendMessage(messageName);
		}

		foreach (GameObject listener in alwaysListening)
		{
			if (listener != null)
				listener.SendMessage("Click", SendMessageOptions.DontRequireReceiver);
		}

		if (waitingForClick != null)
		{
			GameObject waiting = waitingForClick;
			waitingForClick = null;
			waiting.SendMessage("ColliderWasClicked", SendMessageOptions.DontRequireReceiver);
		}
	}
}
