/*
 * A singleton paged panel that lists the pet's items and carries out their use. Awake registers
 * the instance, fills the slot list if it is empty, subscribes to the tutorial's end and hides the
 * panel. UpdateInventory runs on every OnEnable. It reads the controller's item list, sorts it by
 * name terms, refreshes the glow and "new" sprites from PlayerPrefs flags, and fills the first
 * page. UseItem routes a tapped slot by its item type name: pads and wands swap equipment, dyes
 * open a HairChanging panel on a shared preview, and anything else calls a method named by its
 * ItemRef. Dyes and potions each consume one item and redraw the page.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour
{
	public static Inventory instance;
	
	/// <summary>
	/// Lowercase substrings matched against item type names. Their order sets the list order, and
	/// items that match none of them are left out.
	/// </summary>
	public string[] orderTypesTextContains;
	
	public List<ItemRef> itemReferences;
	public List<TamagotchiItem> myItems;	
	public Transform parentDisplays;
	public List<ItemDisplay> displays;
	public GameObject nextButton;
	public GameObject prevButton;
	[SerializeField] int maxPages;
	/// <summary>
	/// Zero-based index of the page being shown.
	/// </summary>
	int pageNum;
	/// <summary>
	/// Index in myItems of the item in the current page's first slot.
	/// </summary>
	int pagePosition;

	public Transform positionTamagotchiDisplay;
	public BodyPartsManager prefabTamagotchiDisplay;
	public BodyPartsManager tempTamagotchi;
	public bool isActive;
	
	[SerializeField] NewButton albumButton;
	[SerializeField] NewButton storeButton;
	[SerializeField] NewButton adventureButton;

	public GameObject hairChange;
	public GameObject skinChange;
	public GameObject shirtChange;

	public Color hairColor;
	public Color skinColor;
	public Color shirtColor;

	public Animator inventoryDoor;
	public ClipID audioClipOpenDoor;
	public string inventoryTag;

	/// <summary>
	/// Creates the preview body on first use from the prefab and parents it to
	/// positionTamagotchiDisplay. Its scale is reset to one after parenting. Later calls reuse it.
	/// </summary>
	public BodyPartsManager GetTempTamagotchi
	{
		get
		{
			if(tempTamagotchi==null)
			{
				tempTamagotchi = ((GameObject)Instantiate(prefabTamagotchiDisplay.gameObject, positionTamagotchiDisplay.position, Quaternion.identity)).GetComponent<BodyPartsManager>();
				tempTamagotchi.gameObject.transform.parent = positionTamagotchiDisplay;
				tempTamagotchi.gameObject.transform.localScale = Vector3.one;
			}
			return tempTamagotchi;
		}
	}

	/// <summary>
	/// These four PlayerPrefs flags are stored as 1 for true and -1 for false; a missing key reads
	/// as false.
	/// </summary>
	static bool openedAdventure
	{
		get
		{
			if(!PlayerPrefs.HasKey("openedAdventure"))return false;
			return (PlayerPrefs.GetInt("openedAdventure")==1)?true:false;
		}set{
			PlayerPrefs.SetInt("openedAdventure",(value==true)?1:-1);
		}
	}
	static bool openedStore
	{
		get
		{
			if(!PlayerPrefs.HasKey("openedStore"))return false;
			return (PlayerPrefs.GetInt("openedStore")==1)?true:false;
		}set{
			PlayerPrefs.SetInt("openedStore",(value==true)?1:-1);
		}
	}
	static bool openedAlbum
	{
		get
		{
			if(!PlayerPrefs.HasKey("openedAlbum"))return false;
			return (PlayerPrefs.GetInt("openedAlbum")==1)?true:false;
		}set{
			PlayerPrefs.SetInt("openedAlbum",(value==true)?1:-1);
		}
	}

	static bool alreadyOpenInventoryDoor
	{
		get
		{
			if(!PlayerPrefs.HasKey("inventory_door"))return false;
			return (PlayerPrefs.GetInt("inventory_door")==1)?true:false;
		}set{
			PlayerPrefs.SetInt("inventory_door",(value==true)?1:-1);
		}
	}

	public void Awake()
	{
		// A second copy destroys itself, and the return skips registration and the event
		// subscription.
		if (instance != null && instance != this)
		{
			DestroyImmediate(gameObject);
			return;
		}
		// If the slot list is empty, every child of parentDisplays supplies its ItemDisplay, in
		// child order.
		if (displays.Count == 0)
		{
			for (int i = 0; i < parentDisplays.childCount; i++)
			{
				displays.Add(parentDisplays.GetChild(i).gameObject.GetComponent<ItemDisplay>());
			}
		}

		instance = this;

		if (TutorialMasterManager.IsEnded)
			SetGlow( !openedAdventure );
		// Paired with the removal in OnDestroy.
		TutorialMasterManager.onTutorialEnded += OnTutorialFinish;
		
		// The panel starts hidden; each later activation rebuilds it through OnEnable.
		gameObject.SetActive(false);
	}

    void OnDestroy()
    {
        TutorialMasterManager.onTutorialEnded -= OnTutorialFinish;
    }
		
	void OnEnable()
	{
		UpdateInventory();
		AnalyticsController.static_LogEvent( "/" + AnalyticsController.GetCurrentScene() + "/inventario", "popup" );
	}
	
	[SerializeField] ParticleIgniter inventoryGlow;
	[SerializeField] ParticleIgniter adventureGlow;

	/// <summary>
	/// Does nothing before the tutorial ends. Turning the glow on shows both particle objects and
	/// re-ignites them; turning it off only hides them.
	/// </summary>
	public void SetGlow(bool on)
	{
		if (!TutorialMasterManager.IsEnded)
			return;

		inventoryGlow.gameObject.SetActive( on );
		adventureGlow.gameObject.SetActive( on );

		if (on)
		{
			inventoryGlow.Ignite();
			adventureGlow.Ignite();
		}
	}
	
	public void OnTutorialFinish()
	{
		SetGlow( true );
	}
	
	public void UpdateInventory()
	{
		isActive = true;
		// OrderMyItens then replaces this reference with a new sorted list, so paging indexes the
		// sorted copy.
		myItems = TamagotchiController.instance.myItems;

		OrderMyItens();

		// UI open adventure glow
		SetGlow( !openedAdventure );

		hairColor = TamagotchiController.instance.myCustomization.hairColor;
		skinColor = TamagotchiController.instance.myCustomization.skinColor;

		if (TamagotchiController.instance.myCustomization.isMale)
		{
			// The cached shirt colour is reset to the original for the pet's sex, not to
			// myCustomization.shirtColor.
			shirtColor = TamagotchiController.instance.myCustomization.maleOriginalShirt;
		}
		else
		{
			shirtColor = TamagotchiController.instance.myCustomization.femaleOriginalShirt;
		}

		albumButton.UpdateSprite(openedAlbum);
		adventureButton.UpdateSprite(openedAdventure);
		storeButton.UpdateSprite(openedStore);
			
		if (myItems.Count > 0)
		{
			// For example, 7 items with 3 slots gives ceil(2.33), so 3 pages.
			maxPages = Mathf.CeilToInt(myItems.Count / (float)displays.Count);
			pageNum = 0;
			PopulatePage();
		}
		else
		{
			foreach (ItemDisplay d in displays)
			{
				d.gameObject.SetActive(false);
			}
		}
		
		if (inventoryDoor != null)
		{
			// Drops any pending OpenDoor so reopening the panel doesn't queue it twice.
			CancelInvoke("OpenDoor");
			if (!alreadyOpenInventoryDoor)
			{
				if(audioClipOpenDoor != ClipID.NONE)
					SoundController.Static_PlaySound(audioClipOpenDoor,false,0);
				
				if(!inventoryDoor.gameObject.activeSelf)
					inventoryDoor.gameObject.SetActive(true);

				// The door opens after 0.5 s. OpenDoor saves the flag, so later openings hide the
				// door instead.
				Invoke("OpenDoor", 0.5f);
			}
			else
			{
				inventoryDoor.gameObject.SetActive(false);
			}
		}
	}

	private void OrderMyItens()
	{
		List<TamagotchiItem> ord = new List<TamagotchiItem>();
		
		foreach (string term in orderTypesTextContains)
		{
			foreach (TamagotchiItem i in myItems)
			{
				// The match uses the lowercase name, so terms must be lowercase. An item whose
				// name contains two terms is added once for each.
				if (i.myType.ToString().ToLower().Contains(term))
				{
					ord.Add(i);
				}
			}
		}
		myItems = ord;
	}

	public void OpenDoor()
	{
		if(!inventoryDoor.gameObject.activeSelf)
			inventoryDoor.gameObject.SetActive(true);

		inventoryDoor.SetTrigger("open");
		alreadyOpenInventoryDoor = true;
	}

	public void OpenAdventure()
	{
		// Returns without action whenever GameActionsController.IsAwake(true) is false; the other
		// actions use the same guard.
		if (!GameActionsController.instance.IsAwake(true))
			return;

		AnalyticsController.static_LogEvent( "/" + AnalyticsController.GetCurrentScene() + "/inventario/aventura", "game" );

		// The first visit records the flag and passes true to MoveToAdventure; later visits pass
		// false.
		if (openedAdventure == false)
		{
			openedAdventure = true;
			GameActionsController.instance.MoveToAdventure( ExecutableActions.ADVENTURE, true );
		}
		else
		{
			GameActionsController.instance.MoveToAdventure( ExecutableActions.ADVENTURE, false );
		}
	}
	
	public void PopulatePage()
	{
		// For example, with 4 slots, page 1 starts at item 4 and shows items 4 to 7.
		pagePosition = pageNum * displays.Count;
		int i = 0;
		// Stops when the items run out or every slot is filled.
		for (; i + pagePosition < myItems.Count; i++)
		{
			if (i >= displays.Count)
			{
				break;
			}

			SetDisplayInfo(i);
		}
		// Leftover slots are cleared and hidden. For example, 6 items in 4 slots: page 1 fills
		// slots 0 and 1 and hides slots 2 and 3.
		if (i < displays.Count) //page with less than NUMDISPLAYS-1 items
		{
			for (int j = i; j < displays.Count; j++)
			{
				displays[j].ClearDisplay();
				displays[j].gameObject.SetActive(false);
			}
		}
		
		if (prevButton)
			prevButton.SetActive(pageNum != 0);
		
		if (nextButton)
			nextButton.SetActive(pageNum + 1 != maxPages);
	}

	public void SetDisplayInfo(int index) //puts printed info to the index required
	{
		// index is the slot; the item is at the slot plus pagePosition.
		TamagotchiItem item = myItems[index + pagePosition];

		displays[index].gameObject.SetActive(true);

		displays[index].myItem = item;

		displays[index].myRenderer.enabled = true;
		
		// Gets null when no ItemRef matches the type.
		displays[index].myRenderer.sprite = GetSpriteReference(item.myType);
		
		displays[index].UpdateDisplay();
	}

	public Sprite GetSpriteReference(TamagotchiItem.ItemType myType)
	{
		foreach (ItemRef i in itemReferences)
		{
			if (i.myType == myType)
			{
				return i.mySprite;
			}
		}

		return null;
	}

	public void PreviousPage()
	{
		if (pageNum > 0)
		{	

			pageNum--;
			PopulatePage();
		}
	}

	public void NextPage()
	{
		if (pageNum < maxPages)
		{	
			pageNum++;
			PopulatePage();
		}
	}

	public void UseItem(GameObject itemButton)
	{
		if (!GameActionsController.instance.IsAwake(true))
			return;
		
		TamagotchiItem.ItemType type = itemButton.GetComponent<ItemDisplay>().myItem.myType;
		string nameToDisplay = (itemReferences.Find(x=>x.myType==type)).m_nameDisplay;

		// The first matching substring in the lowercase type name wins, checked in this order:
		// pad, wand, then the three dyes.
		if (type.ToString().ToLower().Contains("pad"))
		{
			OpenPadChange(type, nameToDisplay);
		}
		else if (type.ToString().ToLower().Contains("wand"))
		{
			OpenWandChange(type, nameToDisplay);
		}
		else if (type.ToString().ToLower().Contains("hair_dye"))
		{
			PopupDatabase.YesNo("Deseja pintar seu cabelo com o "+nameToDisplay+"?", () =>
			{
				// A type name containing "full" selects multicolour mode.
				OpenHairColorChange(type, (type.ToString().ToLower().Contains("full")));
			}, () =>
			{
			}, "Popups.Inventory");
		}
		else if (type.ToString().ToLower().Contains("skin_dye"))
		{
			PopupDatabase.YesNo("Deseja pintar sua pele com o "+nameToDisplay+"?", () =>
			{
				OpenSkinColorChange(type, (type.ToString().ToLower().Contains("full")));
			}, () =>
			{
			}, "Popups.Inventory");
		}
		else if (type.ToString().ToLower().Contains("shirt_dye"))
		{
			PopupDatabase.YesNo("Deseja pintar sua camisa com a "+nameToDisplay+"?", () =>
			{
				OpenShirtColorChange(type, (type.ToString().ToLower().Contains("full")));
			}, () =>
			{
			}, "Popups.Inventory");
		}
		else
		{
			string methodName = FindItemMethodReference(type);
			// The ItemRef's methodName names a method of this component, which Invoke calls after
			// zero delay.
			Invoke(methodName, 0);
		}
	}
	
	public string FindItemMethodReference(TamagotchiItem.ItemType type)
	{
		for (int i = 0; i < itemReferences.Count; i++)
		{
			if (itemReferences[i].myType == type)
			{
				return itemReferences[i].methodName;
			}
		}
		return null;
	}

	public ItemRef GetItemRef(TamagotchiItem.ItemType type)
	{
		foreach (ItemRef i in itemReferences)
		{
			if (i.myType == type)
			{
				return i;
			}
		}
		return null;
	}

	public void OpenAlbum()
	{
		if (!GameActionsController.instance.IsAwake(true))
			return;
		
		openedAlbum = true;
		
		// Stores the current scene in lastLevel before changing scenes.
		TamagotchiController.instance.lastLevel = Application.loadedLevelName;
		TransitionManager.instance.TransitionIn("PhotoAlbum", true, false, false);
	}

	public void OpenStore()
	{
		if (!GameActionsController.instance.IsAwake(true))
			return;
		
		// Outside the Store scene this loads Store. Inside it, it toggles the inventory and
		// deactivates every object tagged "store".
		if (Application.loadedLevelName != ("Store"))
		{
			openedStore = true;

			TamagotchiController.instance.lastLevel = Application.loadedLevelName;
			TransitionManager.instance.TransitionIn ("Store", true, false, false);
			return;
		}

		// Toggle check
		InterfaceController.instance.ToggleInventory();
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("store"))
		{
			g.SetActive(false);
		}

	}

	public void GiveHalfXP()
	{
		PopupDatabase.YesNo("Deseja usar uma poção de meio-nível?", () => {
			AttributesModifier attributesMod = new AttributesModifier();
			// For example, a maxExperience of 100 adds 51 experience.
			attributesMod.experienceModifier = TamagotchiController.instance.myTamagotchiAttributes.maxExperience / 2f + 1f;
			
			TamagotchiController.instance.UpdateTamagotchiStats(attributesMod,true,true);

			ItemRemoval(TamagotchiItem.ItemType.XP_HALF_UP);
			PopulatePage();
		}, () => {}, "Popups.Inventory");
	}

	public void GiveLevel()
	{
		PopupDatabase.YesNo("Deseja usar uma poção ganha-nível?", () => {
			AttributesModifier attributesMod = new AttributesModifier();
			// For example, max 100 and current 30 adds 71, one more than the gap to the maximum.
			attributesMod.experienceModifier = TamagotchiController.instance.myTamagotchiAttributes.maxExperience - TamagotchiController.instance.myTamagotchiAttributes.experience + 1;
			
			TamagotchiController.instance.UpdateTamagotchiStats(attributesMod,true,true);

			ItemRemoval(TamagotchiItem.ItemType.XP_LEVEL_UP);
			PopulatePage();
		}, () => {}, "Popups.Inventory");
	}

	public void OpenPadChange(TamagotchiItem.ItemType padItem, string itemName)
	{
		// The pad type currently equipped, or NULL.
		TamagotchiItem.ItemType usingItem = TamagotchiController.instance.GetUsingItemOf("pad");

		if (usingItem == padItem)
		{
			PopupDatabase.Alert("A "+itemName+" já está em uso.", () => {}, "Popups.Inventory");
		}
		else
		{
			PopupDatabase.YesNo("Deseja trocar sua almofada atual pela "+itemName+"?", () =>
			{
				
				// The old pad is unequipped before the new one is equipped.
				if (usingItem != TamagotchiItem.ItemType.NULL)
				{
					TamagotchiController.instance.SwitchEquipItem(usingItem, false);
				}
				TamagotchiController.instance.SwitchEquipItem(padItem, true);
				UpdateInventory();

				if (ScenarioCustomItemBehaviour.delegate_UpdateCustomDelegate != null) {
					ScenarioCustomItemBehaviour.delegate_UpdateCustomDelegate();
				}
		
			}, () => {}, "Popups.Inventory");
			
		}
	}

	public void OpenWandChange(TamagotchiItem.ItemType wandItem, string itemName)
	{
		TamagotchiItem.ItemType usingItem = TamagotchiController.instance.GetUsingItemOf("wand");

		if (usingItem == wandItem)
		{
			PopupDatabase.Alert("A "+itemName+" já está em uso.", () => {}, "Popups.Inventory");
		}
		else
		{
			PopupDatabase.YesNo("Deseja trocar sua varinha atual pela "+itemName+"?", () =>
			{
				if (usingItem != TamagotchiItem.ItemType.NULL)
				{
					TamagotchiController.instance.SwitchEquipItem(usingItem, false);
				}

				TamagotchiController.instance.SwitchEquipItem(wandItem, true);

				UpdateInventory();

				// The wand's wandInfo is stored in the customization, applied to
				// CustomizationManager, then saved.
				TamagotchiController.instance.myCustomization.wand = GetItemRef(wandItem).wandInfo;
	
				CustomizationManager.instance.SetWandByName(GetItemRef(wandItem).wandInfo);
				MemoryCard.SetCustomization(TamagotchiController.instance.myCustomization);
				
			}, () => {}, "Popups.Inventory");
		}
	}

	public void OpenHairColorChange(TamagotchiItem.ItemType hairColorItem, bool isMultiColor)
	{
		hairChange.SetActive(true);
		// These fields are set before OnLoad because OnLoad reads them to paint the preview and
		// choose the popup.
		hairChange.GetComponent<HairChanging>().currenteItem = hairColorItem;
		hairChange.GetComponent<HairChanging>().isMultiColor = isMultiColor;
		hairChange.GetComponent<HairChanging>().display = GetTempTamagotchi;
		
		// A single-colour dye uses its ItemRef colorRef; multicolour mode waits for SetColor.
		if (!isMultiColor)
			hairChange.GetComponent<HairChanging>().colorToUse = GetItemRef(hairColorItem).colorRef;
		
		hairChange.GetComponent<HairChanging>().OnLoad();

		GetTempTamagotchi.gameObject.SetActive(true);

	}

	public void OpenSkinColorChange(TamagotchiItem.ItemType skinColorItem, bool isMultiColor)
	{
		skinChange.SetActive(true);
		skinChange.GetComponent<HairChanging>().currenteItem = skinColorItem;
		skinChange.GetComponent<HairChanging>().isMultiColor = isMultiColor;
		skinChange.GetComponent<HairChanging>().display = GetTempTamagotchi;
		
		if (!isMultiColor)
			skinChange.GetComponent<HairChanging>().colorToUse = GetItemRef(skinColorItem).colorRef;
		
		skinChange.GetComponent<HairChanging>().OnLoad();

		GetTempTamagotchi.gameObject.SetActive(true);

	}

	public void OpenShirtColorChange(TamagotchiItem.ItemType shirtColorItem, bool isMultiColor)
	{
		shirtChange.SetActive(true);
		shirtChange.GetComponent<HairChanging>().currenteItem = shirtColorItem;
		shirtChange.GetComponent<HairChanging>().isMultiColor = isMultiColor;
		shirtChange.GetComponent<HairChanging>().display = GetTempTamagotchi;
		
		if (!isMultiColor)
			shirtChange.GetComponent<HairChanging>().colorToUse = GetItemRef(shirtColorItem).colorRef;
		
		shirtChange.GetComponent<HairChanging>().OnLoad();

		GetTempTamagotchi.gameObject.SetActive(true);
	}

	/// <summary>
	/// Updates the cache, the customization and the live body, saves, consumes one dye and redraws
	/// the page. The parameter shadows the field, hence this.hairColor.
	/// </summary>
	public void HairDye(Color hairColor, TamagotchiItem.ItemType itemType)
	{
		this.hairColor = hairColor;
		TamagotchiController.instance.myCustomization.hairColor = hairColor;

		BodyPartsManager.instance.PaintHair(hairColor);
		
		MemoryCard.SetCustomization(TamagotchiController.instance.myCustomization);

		ItemRemoval(itemType);	
		PopulatePage();
	}

	public void SkinDye(Color skinColor, TamagotchiItem.ItemType itemType)
	{
		this.skinColor = skinColor;
		TamagotchiController.instance.myCustomization.skinColor = skinColor;
		
		BodyPartsManager.instance.PaintSkin(skinColor);

		MemoryCard.SetCustomization(TamagotchiController.instance.myCustomization);

		ItemRemoval(itemType);	
		PopulatePage();
	}

	public void ShirtDye(Color shirtColor, TamagotchiItem.ItemType itemType)
	{
		this.shirtColor = shirtColor;
		TamagotchiController.instance.myCustomization.shirtColor = shirtColor;
		
		BodyPartsManager.instance.PaintShirt(shirtColor);

		MemoryCard.SetCustomization(TamagotchiController.instance.myCustomization);

		ItemRemoval(itemType);	
		PopulatePage();
	}

	public void DefaultPaint()
	{
		PopupDatabase.YesNo("Deseja restaurar seu visual original com a Poção Restauradora?", () => {
			
			// Resets the customization first, then copies its original colours into the cache.
			TamagotchiController.instance.myCustomization.DefaultColor();

			hairColor = TamagotchiController.instance.myCustomization.originalHair;
			skinColor = TamagotchiController.instance.myCustomization.originalSkin;
			
			if (TamagotchiController.instance.myCustomization.isMale)
			{
				shirtColor = TamagotchiController.instance.myCustomization.maleOriginalShirt;
			}
			else
			{
				shirtColor = TamagotchiController.instance.myCustomization.femaleOriginalShirt;
			}
			
			MemoryCard.SetCustomization(TamagotchiController.instance.myCustomization);

			ItemRemoval(TamagotchiItem.ItemType.RESTORE);
			PopulatePage();
					
		}, () => {}, "Popups.Inventory");
	}

	public void ItemRemoval(TamagotchiItem.ItemType item)
	{
		// Consumes exactly one unit.
		TamagotchiController.instance.UseItem(item, 1);
	}

	public Color GetHair()
	{
		return hairColor;
	}
	public Color GetSkin()
	{
		return skinColor;
	}
	public Color GetShirt()
	{
		return shirtColor;
	}

	public void Close()
	{
		hairChange.SetActive(false);
		skinChange.SetActive(false);
		shirtChange.SetActive(false);
	
		isActive = false;
		gameObject.SetActive(false);
		GetTempTamagotchi.gameObject.SetActive(false);
	}
}
