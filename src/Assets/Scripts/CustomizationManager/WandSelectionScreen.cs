/*
 * Builds the wand picker at Start, one button per sprite in wands. Each button's click is sent as
 * the button object to the CustomizationManager singleton, whose SetWand reads the button's sprite
 * name. The first wand in the list is applied at once as the default choice. The buttons are then
 * laid out in a grid from buttonsStartPosition, wrapping after maxCols.
 */
using System.Collections.Generic;
using UnityEngine;

public class WandSelectionScreen : MonoBehaviour
{
    public List<Sprite> wands;
    public List<GameObject> myButtons;
    public GameObject buttonPrefab;
    public Transform buttonsStartPosition;

    public int maxCols;
    public float widthOffset;
    public float heightOffset;
    // Use this for initialization
    void Start()
    {
        SetButtonReferences();
        int rows = 0;
        int cols = 0;
        // Acts as a flag: 0 before the first wand and −1 after it, so SetWandByName runs only for
        // wands[0]. With an empty list, the stored wand stays as it was.
        int firstCircle = 0;
        foreach (Sprite wand in wands)
        {
            GameObject myButton = Instantiate(buttonPrefab, transform.position, Quaternion.identity) as GameObject;
            myButton.GetComponent<SpriteRenderer>().sprite = wand;
            // IndexOf returns the first match, so a repeated sprite reuses the first one's index
            // as its name.
            myButton.name = "" + wands.IndexOf(wand);
            myButton.transform.parent = transform;
            myButton.GetComponent<SpriteButton>().targetObject = CustomizationManager.instance.gameObject;
            // Sending the GameObject matches SetWand(GameObject), which takes the name from this
            // button's sprite.
            myButton.GetComponent<SpriteButton>().sendGameObject = true;	
	
			if( firstCircle == 0 )
			{
				CustomizationManager.instance.SetWandByName(wand.name);
				firstCircle = -1;
			}
			myButtons.Add(myButton);

        }

        Vector2 buttonSize = new Vector2(buttonPrefab.GetComponent<Renderer>().bounds.size.x, buttonPrefab.GetComponent<Renderer>().bounds.size.y);
        foreach (GameObject b in myButtons)
        {
            // With maxCols at 0 or less, every button wraps, so each one sits on its own row,
            // starting at row 1.
            if (cols >= maxCols)
            {
                rows++;
                cols = 0;
            }
            // For example, with maxCols 2, widthOffset 0.2 and a button size of 1×1, the third
            // wand goes to row 1, column 0, at (start.x, start.y − heightOffset − 1).
            Vector3 myPos = new Vector3(buttonsStartPosition.transform.position.x + cols * widthOffset + buttonSize.x * cols, buttonsStartPosition.transform.position.y - rows * heightOffset - rows * buttonSize.y, buttonsStartPosition.position.z);
            b.transform.position = myPos;
            cols++;
        }

        // The prefab's bounds were read above, so it is destroyed only after the layout pass.
        Destroy(buttonPrefab);
    }

    /// <summary>
    /// Sends any tk2dButton clicks under the "Buttons" child to the manager. The wand buttons
    /// themselves are SpriteButtons and are wired in Start instead.
    /// </summary>
    public void SetButtonReferences()
    {
        if (transform.FindChild("Buttons"))
        {
            foreach (tk2dButton button in transform.FindChild("Buttons").GetComponentsInChildren<tk2dButton>())
                button.targetObject = CustomizationManager.instance.gameObject;
        }
    }
}
