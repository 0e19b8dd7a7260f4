/*
 * Holds a button's right and wrong feedback objects, which SpellMemoryManager toggles.
 */
using UnityEngine;

public class GeniusButtonRef : MonoBehaviour
{
    public GameObject right;
    public GameObject wrong;
}
