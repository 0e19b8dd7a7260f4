/*
 * Shows the spell list as pages of buttons cloned from a prefab, with details of the selected
 * spell and either a study or a use button. Awake works out the page count and builds the current
 * page, and Next and Previous change the page and rebuild it. Each rebuild destroys the old
 * buttons, sorts the shared spell list by required level, clones one button per spell on the page,
 * then selects a spell through ShowSpellInfo. The page index and the selected spell are static, so
 * every instance shares them and a reopened interface returns to the same page.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SpellsInterface : MonoBehaviour
{
    
    public GameObject buttonPrefab;
    public List<GameObject> currentButtons;
    public Transform buttonsStartPosition;
    public Sprite enabledJewel, disabledJewel;
    public int maxLinePerPage;
    public float heightOffset;
    public tk2dButton studyButton, useSpellButton;
    public SpriteButton nextButton;
    public SpriteButton previousButton;
    public SpriteRenderer spellJewel;
    public TextMesh spellTitle, spellDescription, levelRequirement;
    public TextMesh leftPage, rightPage;
    public int hiddenSpells = -1;
    /// <summary>
    /// Subtracted from the spell count only when working out how many pages exist.
    /// </summary>
    private int removedSpells = 2;
    public int maxPage;
    [SerializeField]
    private GameObject spellEnableEffect;
    private int numberOfSpells;
    private static int currentPage;
    private Vector2 buttonSize;
    private static Spell lastSpell = Spell.NONE;

    void Awake()
    {
        buttonSize = new Vector2(buttonPrefab.GetComponent<Renderer>().bounds.size.x, buttonPrefab.GetComponent<Renderer>().bounds.size.y);
        // Example: 14 spells minus 2 gives 12; with 5 lines per page that is 2 full pages plus a
        // remainder of 2, so maxPage is 3, while exactly 10 spells would give 2.
        numberOfSpells = SpellManager.instance.spells.Count - removedSpells;
        int pageAmount = numberOfSpells / maxLinePerPage;
        maxPage = numberOfSpells % maxLinePerPage <= 0 ? pageAmount : pageAmount + 1;
        // Builds the page kept in the static index rather than always starting from the first
        // page.
        SpellButtonsPage(currentPage);
    }

    private void UpdatePageNumber(int page)
    {
        // Each page is a spread of two printed page numbers, so page 0 shows 1 and 2 and page 2
        // shows 5 and 6.
        page *= 2;
        leftPage.text = (++page).ToString();
        rightPage.text = (++page).ToString();
    }

    private void SpellButtonsPage(int page)
    {
        // The prefab is switched on so its clones start active, and switched off again once the
        // page is built.
        buttonPrefab.SetActive(true);
        int currentSpellCount = 0;

        UpdatePageNumber(page);

        if (page > 0)
            previousButton.gameObject.SetActive(true);
        else if (page == 0)
            previousButton.gameObject.SetActive(false);

        if (page < maxPage - 1)
            nextButton.gameObject.SetActive(true);
        else if (page == maxPage - 1)
            nextButton.gameObject.SetActive(false);

        for(int i = 0; i < currentButtons.Count; i++)
            Destroy(currentButtons[i]);

        currentButtons = new List<GameObject>();
        // Sorts the list owned by SpellManager in place, so its order changes for every other user
        // of that list, and spells of equal level may swap places between sorts.
        SpellManager.instance.spells.Sort((SpellDetails c1, SpellDetails c2) => c1.attributesRequired.level.CompareTo(c2.attributesRequired.level));

        for (int i = 0; i < maxLinePerPage; i++)
        {
            // A spell's list index is its row plus the page times the rows per page, so page 1
            // with 5 rows starts at index 5; the loop stops at the first index past the bound.
            if (i + currentPage * maxLinePerPage < SpellManager.instance.spells.Count - hiddenSpells)
            {
                SpellDetails spellDetails = SpellManager.instance.spells[i + currentPage * maxLinePerPage];

                // Each row sits one button height plus heightOffset below the row above it.
                var offset = new Vector3(buttonsStartPosition.position.x, buttonsStartPosition.position.y - currentSpellCount * heightOffset - currentSpellCount * buttonSize.y, buttonsStartPosition.position.z);
                GameObject currentButton = (GameObject)Instantiate(buttonPrefab, offset, Quaternion.identity);
                currentButton.name = spellDetails.spellName;
                currentButton.GetComponentInChildren<TextMesh>().text = spellDetails.spellName;
                currentButton.transform.parent = transform;
                currentButton.GetComponent<tk2dButton>().targetObject = gameObject;
                currentButton.GetComponent<tk2dButton>().sendSpell = true;
                currentButton.GetComponent<tk2dButton>().spellToSend = spellDetails.spellIndentifier;

                if(spellDetails.enabled)
                {
                    GameObject jewel = currentButton.transform.FindChild("jewel").gameObject;

                    if(spellDetails.recentEnabled)
                    {
                        // The flag is cleared before the coroutine starts, so the enable effect
                        // plays only on the first page build after the spell was enabled.
                        spellDetails.recentEnabled = false;
                        StartCoroutine("ActivateJewel", jewel);
                    }
                    else
                        jewel.GetComponent<SpriteRenderer>().sprite = enabledJewel;
                }
                currentButtons.Add(currentButton);
                currentSpellCount++;
            }
            else
                break;
        }

        // Next and Previous reset the selection, so a new page selects its first button.
        if (lastSpell == Spell.NONE && currentButtons.Count > 0)
            lastSpell = currentButtons[0].GetComponent<tk2dButton>().spellToSend;

        ShowSpellInfo(lastSpell);
        buttonPrefab.SetActive(false);
    }

    private void OnSpellEnable(GameObject jewel)
    {
        spellEnableEffect.transform.position = jewel.transform.position;
        spellEnableEffect.SetActive(true);
        SoundController.Static_PlaySound(ClipID.SFX_EMERALD, false, 0f);
        // The effect is hidden and the jewel sprite swapped half a second later, about one second
        // after the page was built.
        StartCoroutine("DeactivateSpellEnableEffect", jewel);
    }

    private IEnumerator ActivateJewel(GameObject jewel)
    {
        yield return new WaitForSeconds(0.5f);
        // A destroyed Unity object compares equal to null, so this skips jewels whose button was
        // destroyed by a page change during the wait.
        if (jewel != null)
            OnSpellEnable(jewel);
    }

    private IEnumerator DeactivateSpellEnableEffect(GameObject jewel)
    {
        yield return new WaitForSeconds(0.5f);
        if (jewel != null)
            jewel.GetComponent<SpriteRenderer>().sprite = enabledJewel;

        if (spellEnableEffect != null)
            spellEnableEffect.SetActive(false);
    }

    public void ShowSpellInfo(Spell spell)
    {
        var spellDetails = SpellManager.instance.GetSpellAttributes(spell);
        // A spell that SpellManager cannot find leaves the display unchanged.
        if (spellDetails == null) return;
        AnalyticsController.static_LogEvent("/biblioteca/livro/" + spellDetails.spellName.ClearSpecialLetters() + "/ver", "botao");
        
        spellTitle.text = spellDetails.spellName;
        spellDescription.text = spellDetails.spellDescription;
        levelRequirement.text = "Magia nível " + spellDetails.attributesRequired.level;

        // Only the matching button shows its arrow, and the selection is stored only if the spell
        // has a button on the current page.
        foreach (GameObject button in currentButtons)
        {
            if (button.GetComponent<tk2dButton>().spellToSend == spell)
            {
                lastSpell = spell;

                button.transform.FindChild("arrow").gameObject.SetActive(true);
                // Disabled spells get a study button aimed back at this object; enabled spells get
                // a use button aimed at the SpellManager object.
                if (!spellDetails.enabled)
                {
                    useSpellButton.gameObject.SetActive(false);
                    studyButton.gameObject.SetActive(true);

                    studyButton.targetObject = gameObject;
                    studyButton.sendSpell = true;
                    studyButton.spellToSend = spell;

                    spellJewel.sprite = disabledJewel;
                }
                else
                {
                    useSpellButton.gameObject.SetActive(true);
                    studyButton.gameObject.SetActive(false);

                    useSpellButton.targetObject = SpellManager.instance.gameObject;
                    useSpellButton.sendSpell = true;
                    useSpellButton.spellToSend = spell;

                    spellJewel.sprite = enabledJewel;
                }
            }
            else
            {
                button.transform.FindChild("arrow").gameObject.SetActive(false);
            }
        }
    }

    public void Next()
    {
        if(currentPage < maxPage - 1)
        {
            currentPage++;
            lastSpell = Spell.NONE;
            SpellButtonsPage(currentPage);
            AnalyticsController.static_LogEvent("/biblioteca/livro/proxima-pagina", "botao");
        }
    }

    public void Previous()
    {
        if(currentPage > 0)
        {
            currentPage--;
            lastSpell = Spell.NONE;
            SpellButtonsPage(currentPage);
            AnalyticsController.static_LogEvent("/biblioteca/livro/pagina-anterior", "botao");
        }
    }

    public void Close()
    {
        InterfaceController.instance.Close();
    }

    public void StudySpell(Spell spellToStudy)
    {
        // Missing attributes return without a sound; only the awake check below plays the
        // unavailable sound.
        if (!GameActionsController.instance.HasRequiredAttributes(SpellManager.instance.GetSpellAttributes(spellToStudy).attributesRequired))
            return;

        if (!GameActionsController.instance.IsAwake(true))
        {
            SoundController.Static_PlaySound(ClipID.SFX_UNAVAILABLE, false, 0f);
            return;
        }

        SpellDetails spell = SpellManager.instance.GetSpellAttributes(spellToStudy);
        AnalyticsController.static_LogEvent("/biblioteca/livro/" + spell.spellName.ClearSpecialLetters() + "/estudar", "botao");

        // After a successful study the interface closes, so the next open rebuilds the page and
        // plays the jewel effect for any newly enabled spell.
        TamagotchiController.instance.StudySpell(spell);
        SoundController.Static_PlaySound(ClipID.SFX_CLICK, false, 0f);
        InterfaceController.instance.Close();
    }
}
