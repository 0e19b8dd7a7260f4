/*
 * Plays a timed intro dialogue. Each step shows its text in a speech balloon and sets the speaking
 * character's "Speaking" animator flag. After 3 seconds StepClear hides that step and moves to the
 * next one. After the last step, FinishIntro transitions into the "Adventure" scene 0.3 seconds
 * later. The steps list must hold at least one entry, because Start plays step 0 straight away.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdventureIntroManager : MonoBehaviour
{
    [SerializeField]
    private List<StepInfo> steps;

    private int currentStep;

    public void Start()
    {
        SoundController.Static_PlayBGMusic(ClipID.ADVENTURE_THEME, false);
        AnalyticsController.static_LogScreen("/aventura/tutorial");
        PlayStep(currentStep);
    }

    public void PlayStep(int step)
    {
        steps[step].textDisplay.text = steps[step].text;
        steps[step].baloon.SetActive(true);
        steps[step].characterSpeaking.SetBool("Speaking", true);

        if (step < steps.Count)
        {
            Invoke("StepClear", 3.0f);
        }
    }

    public void StepClear()
    {
        // Cancels the pending timer so that an early call advances only one step instead of two.
        CancelInvoke("StepClear");

        steps[currentStep].characterSpeaking.SetBool("Speaking", false);
        steps[currentStep].baloon.SetActive(false);

        currentStep++;
        if (currentStep < steps.Count)
        {
            PlayStep(currentStep);
        }
        else
        {
            Invoke("FinishIntro", 0.3f);
        }
    }

    public void FinishIntro()
    {
        TransitionManager.instance.TransitionInAdventure("Adventure", false);
    }

    [System.Serializable]
    public class StepInfo
    {
        public TextMesh textDisplay;
        public GameObject baloon;

        [Multiline]
        public string text;

        public Animator characterSpeaking;
    }
}
