/*
 * Moves the object to the pointer's world position on a click, turns the wand animation towards
 * the side clicked, and spawns a short-lived shield. activeTime works as a timer: ActivateSprite
 * resets it to 0, Update counts it up past 2 seconds and then calls DeactivateSprite, which sets
 * it to 3 so counting stops. Collisions are reported to SpellMovement only while colIsActive is
 * set. The starting value of 5.1 means the first Update deactivates.
 */
using UnityEngine;

public class PlayerDragger : MonoBehaviour {

    public Vector3 direction;
    public bool moveOnTouch = true;

    public bool colIsActive;

    public GameObject explosion, shield;

    private GameObject myShield;

    public float activeTime = 5.1f;

    private void OnMouseDown()
    {
        // This handler covers the case where moveOnTouch is off or the tutorial is running. Update
        // handles the opposite case, so a click moves the object only once.
        if (!moveOnTouch || SpellMovement.instance.runningTutorial)
            MoveToMousePosition();
    }
    public void MoveToMousePosition()
    {

        if (SpellMovement.instance.isGameOver)
            return;

        if (!GetComponent<Collider>().enabled)
            return;

        SoundController.Static_PlaySound(ClipID.SFX_SPELLREFLECTION_SHIELD, false, 0f);

        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Keeps the object's own depth so only x and y follow the pointer.
        mousePos.z = transform.position.z;
        transform.position = mousePos;

        // Positive x means the right half of the world, giving direction 2; zero or left gives 1.
        if (transform.position.x > 0)
        {
            SpellMovement.instance.wand.SetInteger("Direction", 2);
        }
        else
        {
            SpellMovement.instance.wand.SetInteger("Direction", 1);
        }
        SpellMovement.instance.wand.SetTrigger("isPlaying");

        ActivateSprite();
    }

    public void ActivateSprite()
    {
        activeTime = 0f;

        if(myShield != null)
        {
            DestroyImmediate(myShield);
        }

        myShield = (GameObject)Instantiate(shield, new Vector3(transform.position.x, transform.position.y, transform.position.z + 0.5f), Quaternion.identity);
        // The shield disappears after 1.2 seconds even though the collider stays active for about
        // 2.
        Destroy(myShield, 1.2f);
        colIsActive = true;

        
    }

    public void DeactivateSprite()
    {
        // Any value above 2 stops Update's counting, and Update then calls this method again on
        // every frame.
        activeTime = 3;
        if(myShield != null)
        {
            DestroyImmediate(myShield);
        }
        
        colIsActive = false;
    }

    public void OnCollisionEnter(Collision col)
    {
        if (colIsActive)
        {
            SpellMovement.instance.OnPlayerCollision();
        }
    }

    public void OnSpellHit()
    {
        GameObject go = (GameObject)Instantiate(explosion, new Vector3(transform.position.x, transform.position.y, transform.position.z + 2), Quaternion.identity);
        Destroy(go, 1.5f);

        SoundController.Static_PlaySound(ClipID.SFX_SPELLREFLECTION_BLOCK, false, 0f);
    }

    public void DeactivateExplosion()
    {
        explosion.SetActive(false);
    }

    void Update()
    {
        if (moveOnTouch && Input.GetMouseButtonDown(0) && !SpellMovement.instance.runningTutorial)
        {
            MoveToMousePosition();
        }

        // Example: after ActivateSprite, about 2 seconds of frames pass before the first
        // deactivation.
        if (activeTime <= 2f)
            activeTime += Time.deltaTime;
        else
            DeactivateSprite();

    }
}
