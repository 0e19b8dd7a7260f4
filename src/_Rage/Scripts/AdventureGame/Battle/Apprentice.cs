using UnityEngine;

namespace States
{
	// The apprentice in the adventure's battle: the saved apprentice's figure, put in the scene and animated.
	public static class Apprentice
	{
		public enum Gender
		{
			MALE,
			FEMALE
		}

		public enum Facing
		{
			FRONT,
			BEHIND
		}

		private static GameObject figure;

		public static Gender GetGender()
		{
			if (!MemoryCard.IsLoaded)
				MemoryCard.Load();
			return MemoryCard.GetCustomization().isMale ? Gender.MALE : Gender.FEMALE;
		}

		// The figure of this scene, made from the prefab under Resources "Apprentice" the first time it is asked for.
		public static GameObject Load()
		{
			if (figure == null)
				figure = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Apprentice"));
			return figure;
		}

		public static void PutInScene(Transform parent, Facing facing)
		{
			GameObject apprentice = Load();
			apprentice.transform.SetParent(parent, false);
			apprentice.transform.localPosition = Vector3.zero;
			Animator animator = apprentice.GetComponent<Animator>();
			if (animator != null)
				animator.SetBool("IsBehind", facing == Facing.BEHIND);
		}

		public static void SetAnimationTrigger(string trigger)
		{
			Animator animator = Load().GetComponent<Animator>();
			if (animator != null)
				animator.SetTrigger(trigger);
		}
	}
}
