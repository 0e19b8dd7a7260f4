using UnityEngine;

// The toothbrush at the sink: with toothpaste while the apprentice brushes, back in its cup after.
public class ToothbrushChanger : MonoBehaviour
{
	public static ToothbrushChanger instance;

	public SpriteRenderer toothbrush;
	public Sprite inCup;
	public Sprite withToothpaste;

	void Awake()
	{
		instance = this;
	}

	public void ChangeSprite(bool brushing)
	{
		toothbrush.sprite = brushing ? withToothpaste : inCup;
	}
}
