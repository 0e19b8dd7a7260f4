/*
 * Controls the hopping rabbit. Jump starts the jump animation, and RealyJump applies the upward
 * force and frees the rabbit from its platform. On landing, OnCollisionEnter parents the rabbit to
 * the platform, counts first visits, and either ends the jump or chains a queued second jump. Get
 * returns the instance stored by the constructor.
 */
using System.Collections;
using UnityEngine;

public class RabbitManager : MonoBehaviour
{
    private static RabbitManager instance;
    public HoppingManager manager;
    public Animator myAnimator;

    public float jumpForce = 10;
    public bool jumping;
    public bool canJump;
    public bool untouched = true;

    private float fixedZ;

    public bool haveToJump;
    public CameraFollow cameraFollow;

    public RabbitManager()
    {
        instance = this;
    }

    public void Start()
    {
        fixedZ = this.transform.position.z;
    }

    public static RabbitManager Get()
    {
        return instance;
    }

    public IEnumerator Jump()
    {
        // A jump requested while already in the air is queued as a second jump for the next
        // landing.
        if (manager.runningTutorial || !canJump || jumping)
        {
            if (jumping && haveToJump == false)
            {
                haveToJump = true;
            }
            yield break;
        }

        jumping = true;
        myAnimator.SetBool("jumping", true);
    }

    public void RealyJump()
    {
        this.GetComponent<Rigidbody>().velocity = Vector3.zero;
        this.GetComponent<Rigidbody>().AddForce(Vector3.up * jumpForce);
        // Unparenting stops the rabbit riding the moving platform once it is airborne.
        this.transform.parent               = null;
        cameraFollow.follow = true;
    }

    public void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.name == "SideLimits")
            return;

        // Parenting to whatever it hit makes the rabbit move with a sliding platform; the hit
        // object needs a parent for the lookup below.
        this.transform.parent = col.gameObject.transform;

        var platformManager = col.transform.parent.gameObject.GetComponent<PlatformManager>();
        if (platformManager != null && platformManager.untouched)
        {
            // Pre-increments and pads to three digits, so the seventh platform shows 007.
            manager.counterDisplay.text = (++manager.platCounter).ToString("000");
            platformManager.untouched   = false;
        }

        if (!manager.runningTutorial)
            SoundController.Static_PlaySound(ClipID.SFX_HOPPINGRABBIT_SUCCESS);

        if (jumping)
        {
            if (haveToJump)
            {
                myAnimator.SetTrigger("secondJump");
                haveToJump = false;
            }
            else
            {
                jumping = false;
                haveToJump = false;
                myAnimator.SetBool("jumping", false);
            }
        }
    }

    public void CanJump()
    {
        canJump = true;
    }

    public void OnCollisionExit(Collision col)
    {
        // Leaving any collider blocks jumping until CanJump is called again.
        canJump = false;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) && !jumping)
        {
            StartCoroutine("Jump");
        }

        // Pins z to its starting value each frame, so physics can't move the rabbit out of the
        // play plane.
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, fixedZ);
    }
}
