/*
 * Base popup that the other popups extend. Open stores the confirm callback and plays an open
 * scale tween whose end message can schedule an automatic Close. Close plays the cancel sound and
 * a close tween whose end message destroys the object. Confirm marks the popup confirmed, runs the
 * callback and, when closeAlone is set, closes it. Subclasses read confirmed in their Close
 * override to tell a cancel from a confirm.
 */
using UnityEngine;
using System.Collections;

public class PopupBehaviour : MonoBehaviour {
	[Header("POPUP OPEN CONFIGURATION")]
	[SerializeField] private AnimStateConfig openTweenConfig;
	[Header("POPUP CLOSE CONFIGURATION")]
	[SerializeField] private AnimStateConfig closeTweenConfig;
	[SerializeField] private float waitToAutoClose = 1;
	[SerializeField] private bool autoClose = false;
	
	[System.Serializable]
	public class AnimStateConfig{
		public ClipID clipID = ClipID.NONE;
		public Vector3 targetScale = Vector3.one;
		public bool useTween = true;
		public float timeTween = 0.3f;
		public iTween.EaseType easeType = iTween.EaseType.linear; 
	}

	private UnityEngine.Events.UnityAction confirmCallback;
	private Canvas m_canvas;	
	public ClipID confirmClip;
	public ClipID cancelClip;
	public string tagCanvasCamera = "MainCamera";
	private bool closeAlone = true;
	// set by Confirm, so that the Close it calls is not taken for a cancel
	protected bool confirmed;

	void Awake(){
		m_canvas = GetComponentInChildren<Canvas>();
		// The canvas camera comes from the first object tagged tagCanvasCamera; if none is found,
		// the canvas keeps its own camera.
		GameObject canvasCam = GameObject.FindGameObjectWithTag(tagCanvasCamera);
		if(canvasCam != null){
			m_canvas.worldCamera = canvasCam.GetComponent<Camera>();
		}
	}

	protected void ChangeCamera(Camera newCamera){
		if(newCamera != null && m_canvas != null){
			m_canvas.worldCamera = newCamera;
		}
	}

	protected void StartTween(AnimStateConfig tweenConfig, string endAlert = ""){
		if(tweenConfig.clipID != ClipID.NONE)SoundController.Static_PlaySound(tweenConfig.clipID);
		if(tweenConfig.useTween){
			Hashtable data = new Hashtable();
			data.Add("scale", tweenConfig.targetScale);
			data.Add("ease", tweenConfig.easeType);
			data.Add("time", tweenConfig.timeTween);
			// iTween sends the message named endAlert to this object when the tween ends. In the
			// else branch the scale is set at once and no message is sent, so OnEndOpenTween and
			// OnEndCloseTween are not called in that case.
			if(endAlert != string.Empty){
				data.Add("oncompletetarget", gameObject);
				data.Add("oncomplete", endAlert);
			}

			iTween.ScaleTo(gameObject,  data);
		}else{
			gameObject.transform.localScale = tweenConfig.targetScale;
		}

	}

	protected void OnEndOpenTween(){
		if(autoClose){
			Invoke("Close", waitToAutoClose);
		}
	}

	protected void OnEndCloseTween(){
		Destroy(gameObject);
	}

    public void Open(UnityEngine.Events.UnityAction confirmCallback = null, bool closeAlone = true) {
		// Callbacks are added with +=, so calling Open again on the same popup keeps the earlier
		// ones.
		this.confirmCallback += confirmCallback;
		this.closeAlone = closeAlone;
		confirmed = false;
		StartTween(openTweenConfig, "OnEndOpenTween");
	}

    public virtual void Close() {
		SoundController.Static_PlaySound(cancelClip);
		StartTween(closeTweenConfig, "OnEndCloseTween");
	}

    public void Confirm() {
		confirmed = true;
		SoundController.Static_PlaySound(confirmClip);
		if(confirmCallback != null)
			confirmCallback();
		if(closeAlone){
			Close();
		}
	}
}
