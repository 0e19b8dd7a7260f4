/*
 * Shows the sprite for the selected pet type, then turns a submitted name into a new pet record.
 * ConfigurePet stores the name in myName, which CreatePet reads instead of its name parameter.
 * When PetManager.CheckPet returns true for the type, the warning object is shown and creation
 * waits for WarningConfirmation or WarningDecline. Every path ends in Finish, which clears the
 * name and hides this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetConfiguration : MonoBehaviour
{
    public GameObject warning;
    public PetEntity.PetType type;
    public List<Sprite> petImages;
    public SpriteRenderer petDisplay;
    public string myName;

    public void OnEnable()
    {
        // The enum value is used as a list index, so petImages must be ordered by PetType and hold
        // an entry for each value used.
        petDisplay.sprite = petImages[(int)type];
    }

    public void ConfigurePet(string name)
    {
        myName = name;
        if(PetManager.CheckPet(type))
        {
            ActivateWarning();
        }
        else
        {
            CreatePet(name, type);
            Finish();
        }
    }

    public void CreatePet(string name, PetEntity.PetType type)
    {
        var pet = new PetEntity.PetEntityData();
        pet.name = myName;
        pet.attributes.happiness = 50;
        pet.attributes.health = 50;
        pet.attributes.hunger = 50;
        pet.type = type;
        PetManager.instance.AddPet(pet);
    }

    public void ActivateWarning()
    {
        warning.SetActive(true);
    }

    public void WarningConfirmation()
    {
        CreatePet(myName, type);
        warning.SetActive(false);
        Finish();
    }

    public void WarningDecline()
    {
        warning.SetActive(false);
        Finish();
    }

    public void Finish()
    {
        myName = string.Empty;
        gameObject.SetActive(false);
    }

}
