/*
 * Links a clickable object to the tutorial. On Awake it asks its tk2dButton or SpriteButton to
 * keep sending clicks to this object, and Click passes codeID on as either a start or an end
 * signal. Both do nothing once the tutorial has ended.
 */
using UnityEngine;

public class TutorialTriggerBehaviour : MonoBehaviour
{
    [SerializeField]
    private Trigger_Element triggerElement;
    [SerializeField]
    private Trigger_Type triggerType;
    public string codeID;

    /// <summary>
    /// ANY_TOUCH registers nothing here, so Click must be called by other code.
    /// </summary>
    private void Awake()
    {
        if (TutorialMasterManager.IsEnded)
        {
            return;
        }

        if (triggerElement == Trigger_Element.TK2D_BUTTON)
        {
            tk2dButton tkButton = gameObject.GetComponent<tk2dButton>();

            if (tkButton)
            {
                tkButton.SetObjectAlwaysListenClick(gameObject);
            }
        }
        else if (triggerElement == Trigger_Element.SPRITE_BUTTON)
        {
            SpriteButton spriteButton = gameObject.GetComponent<SpriteButton>();

            if (spriteButton)
            {
                spriteButton.SetObjectAlwaysListenClick(gameObject);
            }
        }
    }

    public void Click()
    {
        if (TutorialMasterManager.IsEnded)
        {
            return;
        }

        // Any trigger type other than START completes the step.
        if (triggerType == Trigger_Type.START)
        {
            TutorialMasterManager.TryRunCurrStep(codeID);
        }
        else
        {
            TutorialMasterManager.TryCompleteCurrStep(codeID);
        }
    }

    public enum Trigger_Element
    {
        TK2D_BUTTON,
        SPRITE_BUTTON,
        ANY_TOUCH,
    }

    public enum Trigger_Type
    {
        START,
        END
    }
}
