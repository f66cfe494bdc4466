/*
 * Holds two helpers: one applies a layer to an object and its whole child hierarchy, and the other
 * shuffles a list in place.
 */
using UnityEngine;

namespace Mitato
{
	public static class Utils
	{
		public static void SetLayerRecursively(this GameObject obj, int newLayer)
		{
			if (object.ReferenceEquals(obj, null)) return;
			obj.layer = newLayer;
			foreach (Transform child in obj.transform)
			{
				if (object.ReferenceEquals(child, null)) continue;
				SetLayerRecursively(child.gameObject, newLayer);
			}
		}

		/// <summary>
		/// Fisher-Yates shuffle: each position, starting from the end, swaps with a random index up
		/// to and including itself, and the same list instance is returned.
		/// </summary>
		public static Boo.Lang.List shuffle(Boo.Lang.List list)
		{
			for (int x = list.Count - 1; x > 0; x--)
			{
				int y = Random.Range(0, x + 1);
				object tmp = list[y];
				list[y] = list[x];
				list[x] = tmp;
			}
			return list;
		}
	}
}
