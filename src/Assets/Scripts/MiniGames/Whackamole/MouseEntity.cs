/*
 * An entity that pops out of a hole. When the manager picks it, Animate takes it off the idle
 * list, plays the mouse or bat idle animation, and tweens it upDistance up and then back down
 * after the idle time. A click while it is up counts once: a bat is right, a mouse is wrong. Once
 * down, an unclicked bat counts as wrong. The entity then rejoins the idle list and schedules
 * another spawn after the idle time.
 */
using UnityEngine;
using System.Collections.Generic;

public class MouseEntity : MonoBehaviour {

	public Type type;
	public Status status;

    [HideInInspector]
    public float delayTime;
    [HideInInspector]
	public float animationTime;
	public bool clicked;
	
	public ParticleSystem particles;

	[HideInInspector]
	public WhackamouseManager myManager;
	
	private Vector3 originalPosition;
	private Vector3 finalPosition;
	
	private float upDistance = 2.3f;
	
	public enum Status {IDLE, USING}
	public enum Type {MOUSE, BAT}
	
	public void OnClick(){
		// Ignores clicks outside play, repeated clicks on the same appearance, and clicks while it
		// is down.
		if(myManager.status != WhackamouseManager.Status.PLAYING || clicked || status == Status.IDLE)
			return;
			
		clicked = true;
		
		GetComponent<Animator>().SetTrigger("hit");
		
		if(type == Type.BAT){
            particles.Emit(15);
            myManager.CountRight();
		}else{
			myManager.CountWrong();
		}
	}

    public void Animate (Type currentType = Type.MOUSE){

		myManager.idleMoles.Remove(this);		
		status = Status.USING;

        
        string stateName =  currentType == Type.MOUSE ? "idle_mouse" : "idle_bat";
        gameObject.GetComponent<Animator>().Play(stateName);
        type = currentType;





        iTween.MoveTo(gameObject, iTween.Hash("position", finalPosition, "time", myManager.moleTime.moleAnimationTime, "oncomplete", "GoDown"));

        SoundController.Static_PlaySound(ClipID.SFX_WHACKAMOUSE_POP, false, 0.0f);

        // The return tween waits moleIdleTime before starting, and its completion drives
        // AfterDown.
        iTween.MoveTo(gameObject, iTween.Hash("position", originalPosition, "delay", myManager.moleTime.moleIdleTime, "time", myManager.moleTime.moleAnimationTime, "easetype", iTween.EaseType.easeInBack, "oncomplete", "AfterDown"));
	}

    public void AfterDown(){

        if(type == Type.BAT && !clicked)
            myManager.CountWrong();
        

        status = Status.IDLE;
        myManager.idleMoles.Add(this);
        // Each return schedules one more spawn, which keeps the game refilling holes.
        Invoke("SpawnAnotherMole", myManager.moleTime.moleIdleTime);
        
    }

    public void SpawnAnotherMole()
    {
        myManager.SpawnMole();
    }
	
	public void Start(){
		// The rest position is captured once, and the raised position sits 2.3 units above it.
		originalPosition = transform.position;
        finalPosition = new Vector3(originalPosition.x, originalPosition.y + upDistance, originalPosition.z);
    }
	
}
