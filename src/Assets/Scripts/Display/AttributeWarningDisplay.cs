using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows one icon per warning in a row centred on this object, then scales the whole row by
/// warningScales.
/// </summary>
public class AttributeWarningDisplay : MonoBehaviour {
	//public variables
	public List<Warnings> currentWarningEnum;
	/// <summary>
	/// Kept in step with currentWarningEnum: one spawned icon per warning, in the same order.
	/// </summary>
	public List<GameObject> currentWarnings;
	//how much to scale down the gameObject
	public List<float> warningScales;
	//offset between warnings
	public float widthOffset = 0.5f;
	//warning prefab
	public GameObject warningPrefab;

	//private variables
	Vector3 initialScale;

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	void Awake() {
		//get the object default scale
		initialScale = transform.localScale;
	}

	/// <summary>
	/// Needs at least one warning and at least as many warningScales entries as warnings. The
	/// caller's list is stored as is, not copied. Icon centres span (boundsX + widthOffset) * (n -
	/// 1): width 1, offset 0.5 and three icons give 3, so icons sit at -1.5, 0 and 1.5.
	/// </summary>
	public void CreateWarnings(List<Warnings> warningsToCreate) {
		//if the cound of the lists is the same, check if they are identical,
		//if they are identicals don't create them, if they are different, create them
		if(currentWarningEnum.Count == warningsToCreate.Count) {
			//bool to only update when any element changes
			bool changed = false;

			//loop each elment and check for changes
			for(int i = 0; i < warningsToCreate.Count; i++) {
				// Order counts, so the same warnings in another order still rebuild the icons.
				if(currentWarningEnum[i] != warningsToCreate[i]) {
					changed = true;
					break;
				}
			}

			//if the lists are the same, don't update
			if(!changed) {
				// Leaves the existing icons untouched when nothing changed.
				return;
			}
		}

		//save this enum
		currentWarningEnum = warningsToCreate;

		//restore default scale
		transform.localScale = initialScale;

		//destroy all active warnings
		for(int j = 0; j < currentWarnings.Count; j++) {
			// Unity destroys these at the end of the frame, so old and new icons coexist briefly.
			Destroy(currentWarnings[j]);
		}

		//clear the list of objects
		currentWarnings.Clear();

		//loop through the list of warnings
		foreach(Warnings w in warningsToCreate) {
			//create a new gameObject for each warning
			GameObject newWarning = (GameObject) Instantiate(
				                        warningPrefab, 
				                        transform.position,
				                        Quaternion.identity);

			//make it active
			newWarning.SetActive(true);
			//set the parent
			newWarning.transform.parent = transform;
			//add to the list of warnings
			currentWarnings.Add(newWarning);

			// A warning with no case here keeps the prefab's own sprite.
			switch(w) {
			case Warnings.ENERGY:
				newWarning.GetComponent<tk2dSprite>().SetSprite("down_energ");
				break;

			case Warnings.HAPPINESS:
				newWarning.GetComponent<tk2dSprite>().SetSprite("down_feli");
				break;

			case Warnings.HIGYENE:
				newWarning.GetComponent<tk2dSprite>().SetSprite("down_higi");
				break;

			case Warnings.MANA:
				newWarning.GetComponent<tk2dSprite>().SetSprite("down_mana");
				break;
			}
		}

		//calculate spacing, center and spawn position ---------------

		//bounds x for each element
		float boundsX = currentWarnings[0].GetComponent<Renderer>().bounds.size.x;

		//totalWidth, the sum of bounds for all elements + the spacing between elements
		float totalWidth = boundsX * currentWarnings.Count + (widthOffset * (currentWarnings.Count-1)) - boundsX;

		//the new spawn pos is the parent
		Vector3 spawnPos = transform.position;
		//subtracted by half totalWidth
		spawnPos.x -= totalWidth / 2.0f;

		//draw them on screen -----------------------------------------

		//funk to calculate multipled offset
		int loop = 0;

		//loop through all warnings
		foreach(GameObject warn in currentWarnings) {
			//set position
			warn.transform.position = new Vector3(spawnPos.x + boundsX*loop + widthOffset*loop, spawnPos.y, spawnPos.z);

			//count
			loop++;
		}

		//set the parent's scale
		transform.localScale = initialScale * warningScales[currentWarnings.Count-1];
	}
}
