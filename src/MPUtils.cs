using UnityEngine;
using System.Collections;

public static class MPUtils
{
	public static void SetLayerRecursively(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
		{
			SetLayerRecursively(child.gameObject, layer);
		}
	}

	// Yielded from a coroutine: waits while the animation plays
	public static IEnumerator WaitForAnimation(Animation animation)
	{
		while (animation.isPlaying)
		{
			yield return null;
		}
	}
}
