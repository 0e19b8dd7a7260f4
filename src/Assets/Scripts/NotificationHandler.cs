using UnityEngine;

// The game's local notifications on the device. The device's notification service is not here: erasing them
// goes to the log.
public class NotificationHandler : MonoBehaviour
{
	public static NotificationHandler instance;

	void Awake()
	{
		instance = this;
	}

	public void EraseNotifications()
	{
		Debug.Log("[notifications] erased");
	}
}
