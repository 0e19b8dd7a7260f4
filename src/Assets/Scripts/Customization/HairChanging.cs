/*
 * A colour-picking panel that previews a dye on a temporary body and either applies it or rolls it
 * back. Inventory sets currenteItem, isMultiColor, display and, for single-colour dyes,
 * colorToUse, then calls OnLoad. A single-colour dye opens its confirmation popup at once. A
 * multicolour dye waits for a button to call SetColor. Confirming runs OnFinish, which hands the
 * colour to Inventory's dye methods. Cancelling runs OnCancel, which repaints the preview with the
 * saved colours and hides the panel and the preview.
 */
using UnityEngine;
using UnityEngine.Events;

public class HairChanging : MonoBehaviour
{
	public bool isHair;
	public bool isSkin;
	public bool isShirt;
	public Color colorToUse;
	public TamagotchiItem.ItemType currenteItem = TamagotchiItem.ItemType.NULL;

	public BodyPartsManager display;
	public bool isMultiColor;

	public GameObject bgNormal;
	public GameObject bgMulticolor;

	public tk2dSprite uniqueColorSprite;

	public Transform ref_popup_YesNo_position;
	/// <summary>
	/// Set while the confirmation popup is open so further SetColor taps don't open another one;
	/// OnFinish and OnCancel clear it.
	/// </summary>
	private bool areYouSurePopup_IsActived = false;


	void Awake()
	{
		
	}

	void Start()
	{

	}

	public void OnLoad()
	{
		SetButtonReferences();
		
		bgNormal.SetActive(!isMultiColor);
		bgMulticolor.SetActive(isMultiColor);

		// A part gets the saved colour unless it is this panel's part and the dye is
		// single-colour. For example, a single-colour hair panel paints the hair colorToUse and
		// the skin and shirt their saved colours. In multicolour mode all three start saved.
		display.PaintHair(!isHair || isMultiColor ? TamagotchiController.instance.myCustomization.hairColor : colorToUse);
		display.PaintSkin(!isSkin || isMultiColor ? TamagotchiController.instance.myCustomization.skinColor : colorToUse);
		display.PaintShirt(!isShirt || isMultiColor ? TamagotchiController.instance.myCustomization.shirtColor : colorToUse);

		if (!isMultiColor)
		{
			areYouSurePopup_IsActived = true;
			uniqueColorSprite.color = colorToUse;
			
			PopupDatabase.YesNo("Deseja utilizar esta cor?", () =>
			                    {
				OnFinish();
			}, () =>
			                    {
				OnCancel();
			}, "Popups.Inventory", ref_popup_YesNo_position.position);
		}

	}

	public void SetButtonReferences()
	{
		// Points every button under the "Buttons" child at this object so their click messages
		// reach this component.
		if (transform.FindChild("Buttons"))
			foreach (tk2dButton but in transform.FindChild("Buttons").GetComponentsInChildren<tk2dButton>())
			{
				but.targetObject = gameObject;
			}
	}

	public void SetColor(GameObject button)
	{
		// The picked colour is the tapped button's sprite tint.
		colorToUse = button.GetComponent<tk2dSprite>().color;
		if (isHair)
		{
			display.PaintHair(colorToUse);
		}
		if (isSkin)
		{
			display.PaintSkin(colorToUse);
		}
		if (isShirt)
		{
			display.PaintShirt(colorToUse);
		}

		// Only multicolour mode opens the popup here, because single-colour mode opened it in
		// OnLoad.
		if (isMultiColor && !areYouSurePopup_IsActived)
		{
			areYouSurePopup_IsActived = true;
			PopupDatabase.YesNo("Deseja utilizar esta cor?", () =>
			                    {
				OnFinish();
			}, () =>
			                    {
				OnCancel();
			}, "Popups.ChangeColor", ref_popup_YesNo_position.position);
		}
		

	}
    
    /// <summary>
    /// Reverts the preview and hides the panel, then closes every open popup.
    /// </summary>
    public void ClosePopupsAndCancelChanging()
    {
        OnCancel();
		PopupDatabase.CloseAll();
    }
	
	public void OnFinish()
	{
		areYouSurePopup_IsActived = false;
		if (isHair)
		{
			// Passing currenteItem lets Inventory consume one unit of the dye used.
			Inventory.instance.HairDye(colorToUse, currenteItem);
		}
		if (isSkin)
		{
			Inventory.instance.SkinDye(colorToUse, currenteItem);
		}
		if (isShirt)
		{
			Inventory.instance.ShirtDye(colorToUse, currenteItem);
		}
		
		// Inventory.Close hides all three colour panels, the inventory and the preview.
		Inventory.instance.Close();
	}

	public void OnCancel()
	{
		areYouSurePopup_IsActived = false;

		if (isHair)
		{
			display.PaintHair(TamagotchiController.instance.myCustomization.hairColor);
		}
		if (isSkin)
		{
			display.PaintSkin(TamagotchiController.instance.myCustomization.skinColor);
		}
		if (isShirt)
		{
			display.PaintShirt(TamagotchiController.instance.myCustomization.shirtColor);
		}

		colorToUse = new Color();

		// Both this panel and the shared preview body are hidden.
		gameObject.SetActive(false);
		display.gameObject.SetActive(false);
	}
}
