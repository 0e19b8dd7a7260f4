/*
 * Name-entry screen. Every frame it strips ç and Ç from the input and shows the OK button only
 * while the text is non-empty. It submits through CustomizationManager.SetName when the field is
 * focused and Return is held.
 */
using UnityEngine;

public class NameTypeScreen : MonoBehaviour {

	public tk2dUITextInput myInput;
	public tk2dButton okButton;

	void Start () {
		SetButtonReferences();
		okButton.targetObject = CustomizationManager.instance.gameObject;
	}

	void Update ()
	{
		OnInputChangeRoutine();
		if(myInput.isSelected && IsMyInputValid() && Input.GetKey(KeyCode.Return))
		{
			CustomizationManager.instance.SetName();
		}
	}

	bool IsMyInputValid()
	{
		return !string.IsNullOrEmpty(myInput.Text);
	}

	public void SetButtonReferences()
	{
		if (transform.FindChild("Buttons"))
		{
			foreach (tk2dButton button in transform.FindChild("Buttons").GetComponentsInChildren<tk2dButton>())
				button.targetObject = CustomizationManager.instance.gameObject;
		}
	}

	public void OnInputChangeRoutine()
	{
		// Stripping runs before validation, so a name made only of ç counts as empty.
		myInput.Text = myInput.Text.Replace("ç", string.Empty).Replace("Ç", string.Empty);
		if(IsMyInputValid())
		{
			okButton.gameObject.SetActive(true);
		}
		else
		{
			okButton.gameObject.SetActive(false);
		}
	}
}
