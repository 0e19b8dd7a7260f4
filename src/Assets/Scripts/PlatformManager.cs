/*
 * Moves one platform of the hopping game back and forth between leftLimit and rightLimit, with
 * iTween completion callbacks chaining ToLeft and ToRight until Stop. Each frame it also switches
 * its solid child on or off from the rabbit's height, so the rabbit can pass up through the
 * platform and land on top. Once the screen center is 10 units above it, it asks HoppingManager to
 * drop it and spawn a replacement.
 */
using System;
using UnityEngine;

public class PlatformManager : MonoBehaviour {

    public enum platformDirection {LEFT, RIGHT};

    public GameObject myRigidPlatform;
    public Transform screenCenter;

    public float leftLimit         =  -1.8f;
    public float rightLimit        =   1.8f;
    public float scrolling         =  0.01f;
    public float scrollingMultiplier =   1;
    public float speed             =    2;

    /// <summary>
    /// Cleared by RabbitManager on the first landing, so each platform adds to the counter once.
    /// </summary>
    public bool untouched = true;

    private Vector3 leftPosition;
    private Vector3 rightPosition;

    public platformDirection myDirection;

    public void Start()
    {
        // Read from the main camera's parent, so the camera must have one.
        screenCenter = Camera.main.transform.parent;

        leftPosition = new Vector3(leftLimit, this.transform.position.y, this.transform.position.z);
        rightPosition = new Vector3(rightLimit, this.transform.position.y, this.transform.position.z);

        // During the tutorial the platform is not started here.
        if (!HoppingManager.Get().runningTutorial)
            StartPlatform();
    }

    public void StartPlatform()
    {
        myDirection = ((platformDirection[])Enum.GetValues(typeof(platformDirection))).PickRandomOne();

        switch (myDirection)
        {
            case platformDirection.LEFT:
                this.transform.position = new Vector3(UnityEngine.Random.Range(leftLimit, rightLimit), this.transform.position.y, this.transform.position.z);
                ToLeft();
                break;

            case platformDirection.RIGHT:
                this.transform.position = new Vector3(UnityEngine.Random.Range(leftLimit, rightLimit), this.transform.position.y, this.transform.position.z);
                ToRight();
                break;
        }
    }

    public void ActivateRigidPlatform()
    {
        myRigidPlatform.SetActive(true);
    }

    public void DeactivateRigidPlatform()
    {
        myRigidPlatform.SetActive(false);
    }

    public void ToLeft()
    {
		// Speed is in units per second, so the trip's length sets its duration; on arrival iTween
		// calls ToRight.
		iTween.MoveTo(this.gameObject, iTween.Hash("x", leftPosition.x, "speed", speed, "easeType", iTween.EaseType.linear, "oncomplete", "ToRight"));
        
        myDirection = platformDirection.LEFT;
    }

    public void ToRight()
    {
		iTween.MoveTo(this.gameObject, iTween.Hash("x", rightPosition.x, "speed", speed, "easeType", iTween.EaseType.linear, "oncomplete", "ToLeft"));
        
        myDirection = platformDirection.RIGHT;
    }

    public void Stop()
    {
        iTween.Stop(this.gameObject);
    }

    // SPAWN WITHOUTEND LEVEL ACTIVER
    public void Update()
    {
        if (screenCenter.position.y > HoppingManager.Get().higherHeight)
        {
            HoppingManager.Get().height = (int)screenCenter.position.y;
        }

        // A platform 10 or more units below the screen center has scrolled out and is replaced.
        if (screenCenter.position.y - this.transform.position.y >= 10 && HoppingManager.Get() != null)
        {

            HoppingManager.Get().RemovePlatform(this);

            HoppingManager.Get().SpawnNewPlatform();

            // The platform is destroyed only when the rabbit isn't directly parented to it.
            if (RabbitManager.Get().transform.parent != this.transform)
            {
                Destroy(this.gameObject);
            }
        }

        scrolling += Time.deltaTime * scrollingMultiplier;

        if (!RabbitManager.Get())
        {
            return;
        }

        // While the rabbit has no parent and is below this platform, the solid part is turned off
        // so it can jump up through it.
        if (RabbitManager.Get().transform.parent == null)
        {
            if (RabbitManager.Get().transform.position.y < this.transform.position.y)
            {
                DeactivateRigidPlatform();
            }
        }

        // Once the rabbit is more than one unit above and still jumping, the solid part returns so
        // it can land.
        if (RabbitManager.Get().transform.position.y > (this.transform.position.y + 1) && RabbitManager.Get().jumping)
        {
            ActivateRigidPlatform();
        }
    }
}
