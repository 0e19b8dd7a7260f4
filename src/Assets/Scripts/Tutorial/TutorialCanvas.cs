/*
 * On click, sends this canvas's codeID to TutorialMasterManager so it can try to complete the
 * current tutorial step. An empty codeID does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialCanvas : MonoBehaviour {
    
	public string codeID;
	public Text display;

	public void OnClick() {
        if(!string.IsNullOrEmpty(codeID)){
            TutorialMasterManager.TryCompleteCurrStep(codeID);
        }
	}
}
