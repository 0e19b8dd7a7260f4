/*
 * Exposes a TutorialManager reference set in the inspector.
 */
using UnityEngine;

public class TutorialReferenceHolder : MonoBehaviour 
{
	public TutorialManager manager;
}
