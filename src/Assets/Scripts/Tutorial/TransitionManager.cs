/*
 * A persistent singleton that covers scene loads with transitions. TransitionIn slides transObject
 * to finalTransPosIn and loads the scene, and OnLevelWasLoaded then starts the matching
 * out-transition. The adventure path fades a white screen and a key animation instead.
 * doingTransition marks a transition in progress, and isAdventureTransition carries across the
 * load to choose the out-animation.
 */
using UnityEngine;
using System.Collections;

public class TransitionManager : MonoBehaviour
{
	public static TransitionManager instance;
	[SerializeField]
	private float timeToTransIn = 2.0f;
	[SerializeField]
	private float timeToTransOut = 2.0f;
	[SerializeField]
	private float curTransTime;
	private string currentLevelToLoad;
	private string lastLoadedLevel;
	[SerializeField]
	private Transform intialTransPos;
	[SerializeField]
	private Transform finalTransPosIn;
	[SerializeField]
	private Transform finalTransPosOut;
	[SerializeField]
	private GameObject transObject;
	[SerializeField]
	private ParticleSystem batsCloud;
	public bool doingTransition;
	[SerializeField]
	private GameObject whitescreen;
	[SerializeField]
	private Animator keyAnimation;
	private bool isAdventureTransition;
	private bool isAdventureTutorial;

	public delegate void AtDarkScreen();
	/// <summary>
	/// A static multicast callback. TransitionInWithoutRoutines adds to it, and
	/// TransitionInAnimation invokes and then clears it, so each handler fires once.
	/// </summary>
	public static AtDarkScreen atDarkScreen;

	void Awake()
	{
		// DontDestroyOnLoad runs before the duplicate check, so the first instance survives scene
		// loads and any later copy destroys itself.
		DontDestroyOnLoad(gameObject);
		if(instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;
		}
	}
	
	public void TransitionIn(string levelToLoad, bool saveGame = true, bool enabledSameLeveLoad = false, bool openInventory = false)
	{		
		// Returns early when the target scene is already loaded, unless the caller allows
		// reloading the same scene.
		if(Application.loadedLevelName == levelToLoad  && !enabledSameLeveLoad) 
		{
			return;
		}
		if(TamagotchiHUDController.instance != null && TamagotchiHUDController.instance.enabled)
		{
			if(TamagotchiHUDController.instance.toggleActionBar)
			{
				TamagotchiHUDController.instance.ToggleActionBar();
			}
		}
		// Both this manager and SoundController must be idle. Otherwise the request is dropped,
		// not queued.
		if (!doingTransition && !SoundController.instance.doingTransition) {
			
			if (TamagotchiController.instance != null) {
				TamagotchiController.instance.ResetCurrentAction ();
				if (saveGame) {
					MemoryCard.Save (false);
				}
			}
			currentLevelToLoad = levelToLoad;
			StartCoroutine("TransitionInAnimation");
		}
	}

	public void TransitionInAdventure(string levelToLoad, bool isTutorialMode = false)
	{
		// Unlike TransitionIn, this path checks neither doingTransition nor the loaded scene. It
		// always saves when a TamagotchiController exists.
		if (TamagotchiController.instance != null) {
			TamagotchiController.instance.ResetCurrentAction ();
			MemoryCard.Save (false);
		}

		isAdventureTutorial = isTutorialMode;
		this.currentLevelToLoad = levelToLoad;
		isAdventureTransition = true;
		StartCoroutine("TransitionInAdventureAnimation");
	}

	public void TransitionOutAdventure()
	{
		StartCoroutine("TransitionOutAdventureAnimation");
	}

	IEnumerator TransitionInAdventureAnimation()
	{
		SoundController.MuteBGSource ();
		SoundController.Static_PlaySound(ClipID.SFX_ADVENTURE_TRANSITION, false, 0);
		whitescreen.SetActive(true);
		curTransTime = 0.0f;
		doingTransition = true;
		keyAnimation.gameObject.SetActive(true);
		iTween.ScaleTo (keyAnimation.gameObject, Vector3.one, 1);

		iTween.ColorTo (whitescreen, new Color (1, 1, 1, 1), timeToTransIn);
		
		// The load waits a fixed 3 seconds. timeToTransIn only sets the length of the white fade.
		yield return new WaitForSeconds (3);
			
		Application.LoadLevel(currentLevelToLoad);
		currentLevelToLoad = null;

		doingTransition = false;
	}

	IEnumerator TransitionOutAdventureAnimation()
	{
		SoundController.UnmuteBGSource ();
		// Only in the Adventure scene does the out-transition start the adventure, in tutorial
		// mode if TransitionInAdventure set isAdventureTutorial.
		if (Application.loadedLevelName == "Adventure") {
			if (isAdventureTutorial) {
				if (AdventureManager.instance != null) {
					AdventureManager.instance.ActivateTutorialMode ();
				}
			} else {
				if (AdventureManager.instance != null) {
					AdventureManager.instance.StartAdventure ();
				}
			}
		}

		curTransTime = 0.0f;
		// The scale goes back to zero so the next in-transition can grow it to one again with
		// iTween.ScaleTo.
		keyAnimation.transform.localScale = new Vector3 (0, 0, 1);
		keyAnimation.gameObject.SetActive(false);
		doingTransition = true;

		iTween.ColorTo (whitescreen, new Color (1, 1, 1, 0), timeToTransOut);

		yield return new WaitForSeconds (timeToTransOut);
		whitescreen.SetActive (false);
		doingTransition = false;
		isAdventureTransition = false;
	}
	
	public void TransitionOut()
	{
		StartCoroutine("TransitionOutAnimation");
	}

	void OnLevelWasLoaded(int level)
	{
		// Only the registered instance reacts, so a duplicate that is waiting to be destroyed does
		// not start a second out-transition.
		if(this != TransitionManager.instance)
		{
			return;
		}

		// lastLoadedLevel still holds the previous scene here. Leaving PhotoAlbum or Adventure
		// opens the inventory; other loads close it once the tutorial has ended.
		if (lastLoadedLevel == "PhotoAlbum" || lastLoadedLevel == "Adventure") {
			if (InterfaceController.instance != null && !InterfaceController.instance.inventoryEnabled) {
				InterfaceController.instance.ToggleInventory();
			}
		} else {
			if (TutorialMasterManager.IsEnded) {
				if (InterfaceController.instance != null && InterfaceController.instance.inventoryEnabled) {
					InterfaceController.instance.ToggleInventory();
				}
			}
		}
		lastLoadedLevel = Application.loadedLevelName;

		// The Adventure scene gets its own positions and always uses the fade-out. Other scenes
		// use the fade only when the load came from TransitionInAdventure, and use the bat slide
		// otherwise.
		switch (Application.loadedLevelName) {
		case "Adventure":
			transform.position = new Vector3 (0, 0, -8);
			whitescreen.transform.localPosition = new Vector3 (0, 0, -49);
			keyAnimation.transform.localPosition = new Vector3 (0, 0, -50);


			StartCoroutine ("TransitionOutAdventureAnimation");
			break;

		default:
			transform.position = new Vector3 (-30, 0, -8);
			whitescreen.transform.localPosition = new Vector3 (0, 0, 1);
			keyAnimation.transform.localPosition = new Vector3 (0, 0, 0);

			if (isAdventureTransition) {
				StartCoroutine ("TransitionOutAdventureAnimation");
			} else {
				StartCoroutine ("TransitionOutAnimation");
			}
			break;
		}
	}

	IEnumerator TransitionInAnimation()
	{
		curTransTime = 0.0f;
		this.doingTransition = true;
		while(curTransTime < timeToTransIn)
		{
			curTransTime += Time.deltaTime;
			// On the last step the load is issued before the final Lerp. When started from
			// TransitionInWithoutRoutines no level is set, so the animation only covers the
			// screen.
			if(curTransTime >= timeToTransIn)
			{
				if(!string.IsNullOrEmpty(currentLevelToLoad))
				{
					Application.LoadLevel(currentLevelToLoad);
					currentLevelToLoad = null;
				}
				curTransTime = timeToTransIn;
				break;
			}
			transObject.transform.position = Vector3.Lerp(intialTransPos.transform.position, finalTransPosIn.transform.position, curTransTime/timeToTransIn);
			
			yield return null;
		}
		// The flag is cleared and the callbacks run in the same frame as the load request.
		this.doingTransition = false;

		if (atDarkScreen != null) 
		{
			atDarkScreen();
			atDarkScreen = null;
		}
	}

	public void TransitionInWithoutRoutines(AtDarkScreen whatToDoAfter)
	{
		// += lets several callers add handlers before one transition finishes. All of them are
		// cleared together.
		atDarkScreen += whatToDoAfter;
		StartCoroutine("TransitionInAnimation");
	}
	
	IEnumerator TransitionOutAnimation()
	{
		curTransTime = 0.0f;

		batsCloud.Play();
		doingTransition = true;
		while(curTransTime < timeToTransOut)
		{			
			curTransTime += Time.deltaTime;

			// Clamping makes the final Lerp land exactly on finalTransPosOut before the loop ends.
			if(curTransTime >= timeToTransOut)
			{
				curTransTime = timeToTransOut;
			}
			transObject.transform.position = Vector3.Lerp(finalTransPosIn.transform.position, finalTransPosOut.transform.position, curTransTime/timeToTransOut);
			yield return new WaitForEndOfFrame();
		}
		doingTransition = false;	
	}
}
