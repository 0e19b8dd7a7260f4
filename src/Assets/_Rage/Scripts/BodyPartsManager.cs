/*
 * Shows and colors a character rig built from RageSpline parts. Each form method hides every
 * object in allParts and then enables one group: male, female, bunny, mouse or bat. The Paint
 * methods give every spline in one color group the same fill. The first instance to wake becomes
 * the static instance and pushes the saved MemoryCard customization through CustomizationManager,
 * then applies the saved form. Any later instance applies the saved gender and colors to itself
 * directly. The form field, set by the form methods, decides which dirt group SetDirty shows.
 */
using System.Collections.Generic;
using UnityEngine;

public class BodyPartsManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; later instances never replace it.
    /// </summary>
    public static BodyPartsManager instance;

    public List<GameObject> hairParts;
    public List<GameObject> skinParts;
    public List<GameObject> torsoParts;

    public List<GameObject> allParts;

    public List<GameObject> maleParts;
    public List<GameObject> femaleParts;
    public List<GameObject> bunnyParts;
    public List<GameObject> mouseParts;
    public List<GameObject> batParts;

    public List<GameObject> humanDirty;
    public List<GameObject> mouseAndBunnyDirty;
    public List<GameObject> batDirty;

    public List<GameObject> wands;

    public TamagotchiController.Form form;
    public TamagotchiController.Gender gender;

    public bool isMale;
    public bool isMouse;
    public bool isBunny;
    public bool isBat;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // With no saved customization the instance is still registered, but no part is
            // toggled, so the scene's own visibility stays.
            if (MemoryCard.GetCustomization() == null)
                return;
            
            var custom = MemoryCard.GetCustomization();
            CustomizationManager.instance.myCustomization = custom;

            if (custom.isMale)
            {
                CustomizationManager.instance.SetMale();
            }
            else
            {
                CustomizationManager.instance.SetFemale();
            }

            if (MemoryCard.GetStatus() != null)
            {
                // Only bat, bunny and mouse have a case here; any other saved form switches no
                // parts in this method.
                switch (MemoryCard.GetStatus().currentForm)
                {
                    case Forms.BAT:
                        SetBat();
                        break;
                    case Forms.BUNNY:
                        SetBunny();
                        break;
                    case Forms.MOUSE:
                        SetMouse();
                        break;
                }
            }

            // Colors and wand are applied after the form switch, so they reach whichever parts are
            // now active.
            CustomizationManager.instance.SetSkinColor(custom.skinColor, false);
            CustomizationManager.instance.SetHairColor(custom.hairColor, false);
            CustomizationManager.instance.SetShirtColor(custom.shirtColor, false);
            CustomizationManager.instance.SetWandByName(custom.wand);
        }
        else
        {
            // A later instance copies only gender and colors from the save; it applies neither the
            // saved form nor the wand.
            if (MemoryCard.GetCustomization() == null)
                return;

            var custom = MemoryCard.GetCustomization();

            if (custom.isMale)
            {
                SetMale();
            }
            else
            {
                SetFemale();
            }

            PaintSkin(custom.skinColor);
            PaintHair(custom.hairColor);
            PaintShirt(custom.shirtColor);
        }
    }

    /// <summary>
    /// Both fill colors get the same value, and RefreshMesh rebuilds the mesh so the new color
    /// shows. Every listed object needs a RageSpline component, or GetComponent returns null and
    /// the call throws.
    /// </summary>
    public void PaintHair(Color colorToPaint)
    {
        foreach (GameObject hairElement in hairParts)
        {
            hairElement.GetComponent<RageSpline>().SetFillColor1(colorToPaint);
            hairElement.GetComponent<RageSpline>().SetFillColor2(colorToPaint);

            hairElement.GetComponent<RageSpline>().RefreshMesh(true, true, false);
        }
    }

    public void PaintSkin(Color colorToPaint)
    {
        foreach (GameObject skinElement in skinParts)
        {
            skinElement.GetComponent<RageSpline>().SetFillColor1(colorToPaint);
            skinElement.GetComponent<RageSpline>().SetFillColor2(colorToPaint);

            skinElement.GetComponent<RageSpline>().RefreshMesh(true, true, false);
        }
    }

    public void PaintShirt(Color colorToPaint)
    {
        foreach (GameObject torsoElement in torsoParts)
        {
            torsoElement.GetComponent<RageSpline>().SetFillColor1(colorToPaint);
            torsoElement.GetComponent<RageSpline>().SetFillColor2(colorToPaint);

            torsoElement.GetComponent<RageSpline>().RefreshMesh(true, true, false);
        }
    }

    /// <summary>
    /// Hiding all of allParts first is what keeps the groups exclusive. A part of another group
    /// that is missing from allParts would stay visible.
    /// </summary>
    public void SetMale()
    {
        gender = TamagotchiController.Gender.MALE;
        form = TamagotchiController.Form.HUMAN;

        foreach (GameObject part in allParts)
            part.SetActive(false);

        foreach (GameObject male in maleParts)
            male.SetActive(true);

        // The HUD may not exist in this scene, so the refresh is skipped when its instance is
        // null.
        if (TamagotchiHUDController.instance != null)
            TamagotchiHUDController.instance.UpdateRankHUD();
    }

    public void SetFemale()
    {
        gender = TamagotchiController.Gender.FEMALE;
        form = TamagotchiController.Form.HUMAN;

        foreach (GameObject part in allParts)
            part.SetActive(false);

        foreach (GameObject female in femaleParts)
            female.SetActive(true);

        if (TamagotchiHUDController.instance != null)
            TamagotchiHUDController.instance.UpdateRankHUD();
    }

    /// <summary>
    /// Gender is left untouched here, so a later SetGender decides the human look on its own
    /// argument. The Unity truth test is also false for a destroyed controller.
    /// </summary>
    public void SetBunny()
    {
        form = TamagotchiController.Form.BUNNY;

        foreach (GameObject part in allParts)
            part.SetActive(false);

        foreach (GameObject bunny in bunnyParts)
            bunny.SetActive(true);

        if(TamagotchiController.instance)
            TamagotchiController.instance.OnTransmorph(Forms.BUNNY);
    }

    public void SetBat()
    {
        form = TamagotchiController.Form.BAT;

        foreach (GameObject part in allParts)
            part.SetActive(false);

        foreach (GameObject bat in batParts)
            bat.SetActive(true);

        if (TamagotchiController.instance)
            TamagotchiController.instance.OnTransmorph(Forms.BAT);
    }

    public void SetMouse()
    {
        form = TamagotchiController.Form.MOUSE;

        foreach (GameObject part in allParts)
            part.SetActive(false);

        foreach (GameObject mouse in mouseParts)
            mouse.SetActive(true);

        if (TamagotchiController.instance)
            TamagotchiController.instance.OnTransmorph(Forms.MOUSE);
    }

    /// <summary>
    /// Both branches reset form to HUMAN, since SetMale and SetFemale assign it too.
    /// </summary>
    public void SetGender(bool isMale)
    {
        form = TamagotchiController.Form.HUMAN;

        if (isMale)
            SetMale();
        else
            SetFemale();
    }

    public void SetWand(string wandName)
    {
        // Exact name match: every other wand is hidden, so an unknown name hides all wands.
        foreach (GameObject wand in wands)
            wand.SetActive(wand.name == wandName);
    }

    public void SetDirty(bool isDirty)
    {
        // Only the dirt group of the current form is shown, and false hides all three. Example:
        // form BUNNY with isDirty true turns on mouseAndBunnyDirty and turns off the other two.
        // After a form change, call this again to move the dirt.
        bool batDirt = isDirty && form == TamagotchiController.Form.BAT;
        bool mouseAndBunnyDirt = isDirty && (form == TamagotchiController.Form.MOUSE || form == TamagotchiController.Form.BUNNY);
        bool humanDirt = isDirty && form == TamagotchiController.Form.HUMAN;

        foreach (GameObject dirt in batDirty)
            dirt.SetActive(batDirt);

        foreach (GameObject dirt in mouseAndBunnyDirty)
            dirt.SetActive(mouseAndBunnyDirt);

        foreach (GameObject dirt in humanDirty)
            dirt.SetActive(humanDirt);
    }
}
