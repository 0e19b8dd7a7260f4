/*
 * Builds a grid of colour swatch buttons once, at Start, one per entry in colors. Each copy of
 * buttonPrefab is tinted, named after its list index, parented under this object and set to send
 * itself to the CustomizationManager singleton, whose SetColor reads the tint back. The buttons
 * are then placed row by row from buttonsStartPosition, wrapping after maxCols.
 * CustomizationManager.instance must already be assigned when Start runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorSelect : MonoBehaviour
{
    public List<Color> colors;
    public List<GameObject> myButtons;
    public GameObject buttonPrefab;
    public Transform buttonsStartPosition;

    public int maxCols;
    public float widthOffset;
    public float heightOffset;
	// Use this for initialization
	void Start ()
    {
        SetButtonReferences();
        int rows = 0;
        int cols = 0;
        foreach(Color c in colors)
        {
            GameObject myButton = Instantiate(buttonPrefab, transform.position, Quaternion.identity) as GameObject;
            myButton.GetComponent<tk2dSprite>().color = c;
            // IndexOf returns the first match, so two equal colours both get the first one's index
            // as their name.
            myButton.name = "" + colors.IndexOf(c);
            myButton.transform.parent = transform;
            myButton.GetComponent<tk2dButton>().targetObject = CustomizationManager.instance.gameObject;
            myButton.GetComponent<tk2dButton>().sendSelf = true;
            myButtons.Add(myButton);
        }

        Vector2 buttonSize = new Vector2(buttonPrefab.GetComponent<Renderer>().bounds.size.x, buttonPrefab.GetComponent<Renderer>().bounds.size.y);
        foreach (GameObject b in myButtons)
        {
            // If maxCols is 0 or less, this is true on every pass, so each button gets its own
            // row, starting at row 1.
            if(cols >= maxCols)
            {
                rows++;
                cols = 0;
            }
            // Each step adds a gap plus one button size. For example, with maxCols 3, widthOffset
            // 0.1 and a button width of 1, the third button sits at start.x + 2.2. The fourth
            // wraps to row 1, column 0, at start.y − heightOffset − button height.
            Vector3 myPos = new Vector3(buttonsStartPosition.transform.position.x + cols * widthOffset + buttonSize.x * cols, buttonsStartPosition.transform.position.y - rows * heightOffset - rows *buttonSize.y, buttonsStartPosition.position.z);
            b.transform.position = myPos;
            cols++;
        }

        // The prefab's size is read above, so the prefab can only be destroyed after the layout
        // pass.
        Destroy(buttonPrefab);
	}

    /// <summary>
    /// Points any tk2dButton under a child named "Buttons" at the manager. Without such a child,
    /// nothing changes.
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
