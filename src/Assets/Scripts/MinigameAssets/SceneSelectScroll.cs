/*
 * Slides a scene-select panel between a lower and an upper y position and marks the button for the
 * current scene. Animate starts a slide. Update then lerps y over movementDuration and flips isUp
 * when the slide ends. Both end points come from a second pair of anchors while the HUD action bar
 * is toggled. After each level load, the panel resets to the lowered state and its scene buttons
 * are re-pointed at the current GameActionsController.
 */
using UnityEngine;

public class SceneSelectScroll : MonoBehaviour
{
	public static SceneSelectScroll instance;

	public Transform finalPos;
	public Transform initialPos;

	public Transform finalPosWithActionBarToggled;
	public Transform initialPosWithActionBarToggled;

	private float currentTime;
	
	private bool moving;
	
	public bool isUp;

	private Vector3 currentInitialPos;

	private Vector3 currentFinalPos;

	public float movementDuration = 0.2f;

	public GameObject bathroomMaker;
	public GameObject mainRoomMaker;
	public GameObject roomMaker;
	public GameObject kitchenMaker;
	public GameObject libraryMarker;

	public SpriteButton bathroomButton;
	public SpriteButton mainRoomButton;
	public SpriteButton roomButton;
	public SpriteButton kitchenButton;
	public SpriteButton libraryButton;

	void Awake()
	{
		// If another instance is already registered, this copy destroys its own GameObject and
		// leaves the existing one in place.
		if(instance != null && instance != this)
		{
			Destroy(this.gameObject);
		}
		else
		{
			instance = this;
		}
	}

	// Use this for initialization
	void Start () 
	{
		UpdateMarkers ();
	}
	
	
	/// <summary>
	/// Snaps to the initial y and clears isUp, so the panel starts each scene lowered. The buttons
	/// are then re-targeted because the GameActionsController instance may differ in the new scene.
	/// </summary>
	public void OnLevelWasLoaded()
	{
		this.transform.position = new Vector3(transform.position.x, initialPos.position.y, transform.position.z);
		isUp = false;
		SetButtonReferences();
		enabled = true;
		UpdateMarkers();
	}

	public void SetButtonReferences()
	{
		mainRoomButton.targetObject = GameActionsController.instance.gameObject;
		roomButton.targetObject = GameActionsController.instance.gameObject;
		bathroomButton.targetObject = GameActionsController.instance.gameObject;
		libraryButton.targetObject = GameActionsController.instance.gameObject;
		kitchenButton.targetObject = GameActionsController.instance.gameObject;
	}

	public void UpdateMarkers()
	{
		// Clears every marker first, so at most one is lit. Garden and any unlisted scene name
		// leave all markers off.
		mainRoomMaker.SetActive(false);
		roomMaker.SetActive(false);
		bathroomMaker.SetActive(false);
		kitchenMaker.SetActive(false);
		libraryMarker.SetActive(false);

		switch(Application.loadedLevelName)
		{
			case "MainRoom":
			{
				mainRoomMaker.SetActive(true);
				break;
			}

			case "Room":
			{
				roomMaker.SetActive(true);
				break;
			}

			case "Bathroom":
			{
				bathroomMaker.SetActive(true);
				break;
			}

			case "Kitchen":
			{
				kitchenMaker.SetActive(true);
				break;
			}

			case "Library":
			{
				libraryMarker.SetActive(true);
				break;
			}

			case "Garden":
			{
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The end points are recomputed every frame, so toggling the action bar mid-slide
		// retargets the motion at once.
		if(TamagotchiHUDController.instance.toggleActionBar)
		{
			currentInitialPos = initialPosWithActionBarToggled.position;
			currentFinalPos = finalPosWithActionBarToggled.position;
		}
		else
		{
			currentInitialPos = initialPos.position;
			currentFinalPos = finalPos.position;
		}

		if(moving)
		{
			currentTime += Time.deltaTime;

            // isUp describes the state before the slide, so an up panel lerps from final back to
            // initial. With movementDuration 0.2, after 0.1 s the panel is halfway. Mathf.Lerp
            // clamps t to 1 on overshoot.
            if(isUp)
			    transform.position = new Vector3(transform.position.x, Mathf.Lerp(currentFinalPos.y, currentInitialPos.y, currentTime/movementDuration), transform.position.z);
            else
                transform.position = new Vector3(transform.position.x, Mathf.Lerp(currentInitialPos.y, currentFinalPos.y, currentTime / movementDuration), transform.position.z);

			if(currentTime >= movementDuration)
			{
				currentTime = 0;
				moving = false;
				// The direction flips only once the slide finishes, and currentTime is reset for
				// the next slide.
				isUp = !isUp;
			}
		}
		else
		{
			// While resting up, y is clamped so it does not pass the matching final anchor: not
			// above it with the bar toggled, and not below it without.
			if(isUp && TamagotchiHUDController.instance.toggleActionBar)
			{
				if(transform.position.y > finalPosWithActionBarToggled.position.y)
				{
					transform.position = new Vector3(transform.position.x, finalPosWithActionBarToggled.position.y, transform.position.z);
				}
			}
			else if(isUp && !TamagotchiHUDController.instance.toggleActionBar)
			{
				if(transform.position.y < finalPos.position.y)
				{
					transform.position = new Vector3(transform.position.x, finalPos.position.y, transform.position.z);
				}
			}

			
		}
	}

	public void Animate()
	{
		// Animate ignores requests until the HUD reports endMovement, then closes any open
		// interface before sliding.
		if (!TamagotchiHUDController.instance.endMovement)
						return;
		InterfaceController.instance.Close();
		moving = true;


	}
}
