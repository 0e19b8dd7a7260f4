/*
 * Copies the touch-screen keyboard's text into a TextMesh each frame and passes the finished name
 * to PetConfiguration.ConfigurePet. The OK button is shown only while the text is non-empty.
 */
using UnityEngine;

public class TextInput : MonoBehaviour
{
    public PetConfiguration config;
    public string stringToEdit = string.Empty;
    public GameObject okButton;
    public TextMesh display;
    TouchScreenKeyboard keyboard;


    public void OnEnable()
    {
        stringToEdit = string.Empty;
        okButton.SetActive(false);
        display.text = stringToEdit;
    }

    void OpenKeyboard()
    {
        keyboard = TouchScreenKeyboard.Open(stringToEdit);
    }

    void Update()
    {
        // Nothing updates until OpenKeyboard has created a keyboard. After a submit the keyboard
        // is null again, so the display and button keep their last state.
        if (keyboard != null)
        {
            if (keyboard.active)
            {
                stringToEdit = keyboard.text;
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
        // Input is forwarded only once the keyboard reports done. Earlier presses are ignored.
        if (keyboard != null && keyboard.done)
        {
            config.ConfigurePet(stringToEdit);
            keyboard = null;
            stringToEdit = string.Empty;
        }        
    }
}
