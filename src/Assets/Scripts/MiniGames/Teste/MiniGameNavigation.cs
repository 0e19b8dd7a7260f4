/*
 * Button handlers for leaving or restarting a minigame. Each one plays a click, starts a scene
 * transition and resets timeScale to 1, so a paused game runs again.
 */
using UnityEngine;

public class MiniGameNavigation : MonoBehaviour {

    [SerializeField]
    private string replayTag;
	
	public void Exit(){
        SoundController.Static_PlaySound(ClipID.SFX_CLICK, false, 0f);

        TransitionManager.instance.TransitionIn("MainRoom", true, false, false);

        Time.timeScale = 1;
	}
	
	public void Restart(){
        SoundController.Static_PlaySound(ClipID.SFX_CLICK, false, 0f);
        
        // The analytics path depends on whether the tutorial has ended.
        string tag = TutorialMasterManager.IsEnded ? "/sala/<nome-do-game>/fim/jogar" : "/tutorial/game-vassoura/fim/jogar";
        AnalyticsController.static_LogEvent(tag, "botao");

        TransitionManager.instance.TransitionIn(Application.loadedLevelName, false, true, false);

        Time.timeScale = 1;
	}
}
