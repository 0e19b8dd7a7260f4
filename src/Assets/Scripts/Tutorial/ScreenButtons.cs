/*
 * Routes tk2dButton targets to GameActionsController or InterfaceController. It can also build one
 * button per tamagotchiSceneActions entry from a prefab and lay all buttons out in a centred grid.
 * Everything runs once in Start, so both controllers' instances must already exist. When buttons
 * are created, the prefab is destroyed at the end, after its bounds have been read for the layout.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenButtons : MonoBehaviour {
	
	public List<GameObject> myButtons;
	public GameObject buttonPrefab;
	public tk2dButton freezerButton;
	public Transform buttonsStartPosition;
	public bool createButtons = true;
	public bool positionButtons = true;
	public SpellUseScreen spellButtons;
	public int maxCols;
	public float widthOffset;
	public float heightOffset;

	private void Start()
	{
		for (int i = 0; i < myButtons.Count; i++)
		{
			myButtons[i].GetComponent<tk2dButton>().targetObject = GameActionsController.instance.gameObject;
		}

		if (freezerButton != null) {
			freezerButton.targetObject = InterfaceController.instance.gameObject;
		}

		// Looks for a direct child named Close and sends its clicks to InterfaceController.
		if (transform.FindChild ("Close")) {
			transform.FindChild ("Close").GetComponent<tk2dButton>().targetObject = InterfaceController.instance.gameObject;
		}

		if(createButtons)
		{
			for (int i = 0; i < GameActionsController.instance.tamagotchiSceneActions.Count; i++)
			{
				TamagotchiSimpleAction action = GameActionsController.instance.tamagotchiSceneActions[i];
				GameObject buttonObject = (GameObject) Instantiate(buttonPrefab,transform.position, Quaternion.identity);
				// Each button is named after its ExecutableActions value, and that name also
				// becomes its label.
				buttonObject.name = action.action.ToString();
				buttonObject.GetComponentInChildren<TextMesh>().text = buttonObject.name;
				buttonObject.transform.parent = transform;
				buttonObject.GetComponent<tk2dButton>().targetObject = GameActionsController.instance.gameObject;
				buttonObject.GetComponent<tk2dButton>().sendAction = true;
				buttonObject.GetComponent<tk2dButton>().actionToExecute = action.action;
				myButtons.Add(buttonObject);
			}
		}
		else
		{
			for (int i = 0; i < myButtons.Count; i++)
			{
				GameObject buttonObject = myButtons[i];
				buttonObject.GetComponent<tk2dButton>().targetObject = GameActionsController.instance.gameObject;
			}
		}

		if(positionButtons)
		{
			Bounds buttonBounds = buttonPrefab.GetComponent<Renderer>().bounds;			
			Vector2 buttonSize = new Vector2(buttonBounds.size.x, buttonPrefab.GetComponent<Renderer>().bounds.size.y);

			float initialButtonPositionX = 0.0f;

			int max = myButtons.Count - 1;

			// Centres the first row horizontally. With fewer buttons than maxCols, the width spans
			// all buttons; otherwise it spans maxCols columns. Example: 3 buttons, maxCols 4,
			// width 1 and offset 0.2 give start x minus (2*1 + 2*0.2)/2, which is 1.2.
			if(maxCols > myButtons.Count)
			{
				initialButtonPositionX = buttonsStartPosition.position.x - ((max * buttonSize.x) + (max * widthOffset))/2;
			}
			else
			{
				initialButtonPositionX = buttonsStartPosition.position.x - (((maxCols - 1) * buttonSize.x) + ((maxCols - 1) * widthOffset))/2;
			}

			int col = 0;
			int row = 0;

			// Integer division gives the number of extra rows, and the top row is raised by half
			// their total height. Example: 7 buttons with maxCols 3 give 6/3 = 2 rows. A maxCols
			// of zero throws a DivideByZeroException here.
			float initialButtonPositionY = buttonsStartPosition.position.y + (((myButtons.Count - 1)/maxCols * buttonSize.y) + ((myButtons.Count - 1)/maxCols * heightOffset))/2;

			for (int i = 0; i < myButtons.Count; i++)
			{
				GameObject buttonObject = myButtons[i];				

				// Wraps to a new row after maxCols buttons. Rows step downward by button height
				// plus heightOffset.
				if(col >= maxCols)
				{
					row++;
					col = 0;
				}

				Vector3 position = new Vector3(initialButtonPositionX + (col * widthOffset) + (buttonSize.x*col), initialButtonPositionY - (row * heightOffset) - (row * buttonSize.y), buttonsStartPosition.position.z);
				buttonObject.transform.position = position;
				col++;
			}
		}

		if(createButtons && buttonPrefab)
		{
			Destroy(buttonPrefab);
		}
	}
}
