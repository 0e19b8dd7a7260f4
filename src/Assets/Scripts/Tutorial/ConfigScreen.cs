/*
 * Volume settings screen: Start sets both sliders from the stored max volumes without firing
 * events, then every frame copies the slider values back and reapplies both volumes.
 */
using UnityEngine;

public class ConfigScreen : MonoBehaviour
{
	public tk2dUIScrollbar sfxSlider;
	public tk2dUIScrollbar musicSlider;

	private void Start()
	{
		musicSlider.SetScrollPercentWithoutEvent(SoundController.maxBgVolume);
		sfxSlider.SetScrollPercentWithoutEvent(SoundController.maxSFXVolume);
	}
	
	private void Update()
	{
		SoundController.maxBgVolume = musicSlider.Value;
		SoundController.maxSFXVolume = sfxSlider.Value;
		
		SoundController.ChangeVolumeBGMusic();
		SoundController.ChangeSFXSound();
	}
	
	private void Close()
	{
		InterfaceController.instance.Close();
	}
}
