using UnityEngine;

public class RoomLight : MonoBehaviour {
	public bool startWithLightsOn = true;
    public GameObject myLight;

	//bool to store the aura state
	bool on;
	/// <summary>
	/// Static so the last state outlives the scene and is restored on the next Start; null until
	/// first set.
	/// </summary>
	static bool? lightConfiguration;

	public void OnClick() {
        if (!GameActionsController.instance.IsAwake())
            return;

        on = !on;
        ChangeLight ();

        AnalyticsController.static_LogEvent("/quarto/luminaria", "interacao");
    }

	public void Start() {
		//load the configuration from the last jump
		if (lightConfiguration != null) {
			on = lightConfiguration.Value;
		}
		//do i need to start with lights on
		else if (startWithLightsOn) {
			on = true;
		}

		//if it's sleep time, override the previous values
		if (GameActionsController.instance.IsInSleepTime ()) {
			// Sleep time always forces the light off, overriding the saved state.
			on = false;
		}

		// true skips the switch sound when the scene loads.
		ChangeLight (true);
	}

	public void ChangeLight(bool onStart = false) {
        if (!onStart)
        {
            SoundController.Static_PlaySound(ClipID.SFX_LIGHTSWITCH);
        }
        if (myLight != null) {
			myLight.SetActive(on);
		}

		//save current state
		lightConfiguration = on;
    }
}
