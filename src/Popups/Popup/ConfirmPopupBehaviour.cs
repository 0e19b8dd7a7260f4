/*
 * Shows a message popup and, when it closes without having been confirmed, runs the optional fail
 * callback before the shared close tween.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ConfirmPopupBehaviour : PopupBehaviour {

	public Text textMessage;
	private UnityAction failCallback;

	public void Open(string message, UnityAction confirmCallback = null, UnityAction failCallback = null, bool closeAlone = true, Camera interfaceCamera = null){
		if(interfaceCamera){
			ChangeCamera(interfaceCamera);
		}
		textMessage.text = message;
		this.failCallback = failCallback;
		Open(confirmCallback, closeAlone);
	}

	public override void Close(){
		// Confirm sets confirmed before its own Close, so only a cancel reaches failCallback.
		if(failCallback != null && !confirmed)
			failCallback();
		base.Close();
	}
}
