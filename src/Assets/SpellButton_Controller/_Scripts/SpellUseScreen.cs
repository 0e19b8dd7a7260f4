/*
 * Builds a centred grid of buttons, one for each enabled spell, by cloning a template prefab. Each
 * button is wired to send SetSpell with its spell id to SpellManager. Calling CreateSpellButtons
 * again destroys the earlier buttons before rebuilding the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpellUseScreen : MonoBehaviour {

    public GameObject buttonPrefab;
    public Transform buttonsStartPosition;
    public int maxCols;
    public float widthOffset;
    public float heightOffset;

    private List<GameObject> createdButtons = new List<GameObject>();

    void Awake()
    {
        CreateSpellButtons();
    }

    public void CreateSpellButtons()
    {
        foreach (GameObject created in createdButtons)
            Destroy(created);
        createdButtons.Clear();
        // The template is activated so that its clones start active, then deactivated at the end
        // so only the clones show.
        buttonPrefab.SetActive(true);

        int row = 0;
        int col = 0;

        Vector2 size = new Vector2(buttonPrefab.GetComponent<Renderer>().bounds.size.x, buttonPrefab.GetComponent<Renderer>().bounds.size.y);

        float initialX;

        float actionByColumn = 0;

        foreach (SpellDetails s in SpellManager.instance.spells)
        {
            if (s.enabled)
                actionByColumn++;
        }

        // After the decrement, actionByColumn is the zero-based index of the last enabled spell.
        // The layout uses it as a count of gaps between buttons.
        actionByColumn--;

        // With fewer spells than columns, the single row is centred. Otherwise the full maxCols
        // width is centred. For example, 2 spells and 3 columns give 1 gap to centre, while 5
        // spells use 3 columns' width.
        if (maxCols > actionByColumn)
            initialX = buttonsStartPosition.position.x - ((actionByColumn * size.x) + (actionByColumn * widthOffset)) / 2;
        else
            initialX = buttonsStartPosition.position.x - ((maxCols - 1) * size.x + (maxCols - 1) * widthOffset) / 2;

        // The grid is shifted up by half its extra rows. For example, 5 spells with 3 columns give
        // 4 / 3 = 1 extra row, by integer division, raising the start by half a row step.
        float initialY = buttonsStartPosition.position.y + (((int)actionByColumn / maxCols * size.y) + ((int)actionByColumn / maxCols * heightOffset)) / 2;
        

        foreach (SpellDetails s in SpellManager.instance.spells)
        {
            if (!s.enabled)
                continue;

            // Wraps to a new row after maxCols buttons. Each row sits one button height plus
            // heightOffset below the previous row.
            if (col >= maxCols)
            {
                row++;
                col = 0;
            }

            Vector3 actionPos = new Vector3(initialX + (col * widthOffset) + (size.x * col), initialY - (row * heightOffset) - (row * size.y), buttonsStartPosition.position.z);
            GameObject actionCreated = (GameObject)Instantiate(buttonPrefab, actionPos, Quaternion.identity);
            
            // The clone is set to send its spell id with a SetSpell message to SpellManager's
            // GameObject when pressed.
            actionCreated.GetComponent<tk2dButton>().sendSpell = true;
            
            actionCreated.GetComponent<tk2dButton>().spellToSend = s.spellIndentifier;
            actionCreated.GetComponent<tk2dButton>().targetObject = SpellManager.instance.gameObject;
            actionCreated.GetComponent<tk2dButton>().messageName = "SetSpell";

            actionCreated.name = s.spellName;
            actionCreated.GetComponentInChildren<TextMesh>().text = s.spellName;
            
            actionCreated.transform.parent = this.transform;
            createdButtons.Add(actionCreated);
            col++;
        }

        buttonPrefab.SetActive(false);
    }
}
