/*
 * Shows a list of minigame objects two at a time, with previous and next buttons that page through
 * the list. The page field holds the index of the item in the left slot. Start, Previous and Next
 * each move the outgoing pair to z 3 and the incoming pair to the slot positions at z 0, then call
 * UpdateButtons. UpdateButtons refreshes any lock display on the shown items and shows each arrow
 * only when there is a page in that direction.
 */
using UnityEngine;
using System.Collections.Generic;

public class YardMinigameButtonManager : MonoBehaviour 
{
	public List<GameObject> minigames = new List<GameObject>();
	public GameObject previousButton;
	public GameObject nextButton;
	private GameObject firstDisplay;
	private GameObject secondDisplay;

	public Transform firstDisplayPos;
	public Transform secondDisplayPos;
	private int page;

	// Use this for initialization
	public void Start () 
	{
		// Start places the item at the current page, normally 0, in the first slot.
		firstDisplay = minigames[page];
		firstDisplay.transform.localPosition = new Vector3(firstDisplayPos.localPosition.x, firstDisplayPos.localPosition.y, 0);

		// The second slot is filled only if another item follows the first. With a single
		// minigame, secondDisplay stays null.
		if(minigames.Count > page + 1)
		{
			secondDisplay = minigames[page + 1];
			secondDisplay.SetActive(true);
			secondDisplay.transform.localPosition = new Vector3(secondDisplayPos.localPosition.x, secondDisplayPos.localPosition.y, 0);
		}
		UpdateButtons();
	}

	public void Previous()
	{
		firstDisplay.transform.localPosition = new Vector3(firstDisplayPos.localPosition.x, firstDisplayPos.localPosition.y, 3);
		secondDisplay.transform.localPosition = new Vector3(secondDisplayPos.localPosition.x, secondDisplayPos.localPosition.y, 3);

		// Each page holds two items, so page moves in steps of two and always stays even.
		page-=2;
		
		firstDisplay = minigames[page];
		firstDisplay.transform.localPosition = new Vector3(firstDisplayPos.localPosition.x, firstDisplayPos.localPosition.y, 0);

		if (minigames.Count > page + 1)
		{
			// The old right-hand item is deactivated before the field is reassigned, so only the
			// current pair stays active in that slot.
			secondDisplay.SetActive(false);
			secondDisplay = minigames[page + 1];
			secondDisplay.SetActive(true);
			secondDisplay.transform.localPosition = new Vector3(secondDisplayPos.localPosition.x, secondDisplayPos.localPosition.y, 0);
		}

		UpdateButtons();
	}

	public void Next()
	{
		firstDisplay.transform.localPosition = new Vector3(firstDisplayPos.localPosition.x, firstDisplayPos.localPosition.y, 3);
		secondDisplay.transform.localPosition = new Vector3(secondDisplayPos.localPosition.x, secondDisplayPos.localPosition.y, 3);

		// Example with 5 minigames: page goes 0, then 2, then 4. On page 4 only item 4 remains, so
		// the else branch hides the second slot.
		page+=2;
		
		firstDisplay = minigames[page];
		firstDisplay.transform.localPosition = new Vector3(firstDisplayPos.localPosition.x, firstDisplayPos.localPosition.y, 0);
		
		if(minigames.Count > page + 1)
		{
            secondDisplay.SetActive(false);
            secondDisplay = minigames[page + 1];
			secondDisplay.SetActive(true);
			secondDisplay.transform.localPosition = new Vector3(secondDisplayPos.localPosition.x, secondDisplayPos.localPosition.y, 0);
		}
		else
		{
			secondDisplay.SetActive(false);
        }

        UpdateButtons();
	}

	public void UpdateButtons()
	{
        // Refreshes the BlockMinigamesBehaviour under each shown item, if it has one, so its
        // locked or unlocked look matches the current state.
        BlockMinigamesBehaviour block = firstDisplay.GetComponentInChildren<BlockMinigamesBehaviour>();
        if(block != null)
        {
           block.UpdateDisplay();
        }

        // secondDisplay can still be null here when the list holds only one minigame.
        block = secondDisplay != null ? secondDisplay.GetComponentInChildren<BlockMinigamesBehaviour>() : null;
        if (block != null)
        {
            block.UpdateDisplay();
        }
        

		if(page <= 0)
		{
			previousButton.SetActive(false);
		}
		else
		{
			previousButton.SetActive(true);
		}

		// Another page exists only when there is an item past page + 1. With 5 items: on page 2, 5
		// > 4 shows the next button; on page 4, 5 > 6 is false and hides it.
		if(minigames.Count > page + 2)
		{
			nextButton.SetActive(true);
		}
		else
		{
			nextButton.SetActive(false);
		}
	}
}
