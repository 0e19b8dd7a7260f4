using UnityEngine;

public class TextInput : MonoBehaviour
{
    public PetConfiguration config;
    public string stringToEdit = string.Empty;
    public GameObject okButton;
    public TextMesh display;
    TouchScreenKeyboard k;


    public void OnEnable()
    {
        stringToEdit = string.Empty;
        okButton.SetActive(false);
        display.text = stringToEdit;
    }

    void OpenKeyboard()
    {
        k = TouchScreenKeyboard.Open(stringToEdit);
    }

    void Update()
    {
        if (k != null)
        {
            if (k.active)
            {
                stringToEdit = k.text;
            }
            display.text = stringToEdit;
            if (stringToEdit != string.Empty)
            {
                okButton.SetActive(true);
            }
            else
            {
                okButton.SetActive(false);
            }
        }
    }

    void OnOkPress()
    {
        if (k != null && k.done)
        {
            config.ConfigurePet(stringToEdit);
            k = null;
            stringToEdit = string.Empty;
        }        
    }
}
