/*
 * Returns a transform's direct children, optionally including inactive ones.
 */
using UnityEngine;

namespace Zalretec{
	public class UnityTool {
		public static Transform[] GetFirstChildren(Transform parent, bool hasInactive = false){
			// GetComponentsInChildren also returns the parent and deeper descendants, so only
			// transforms whose parent is this one are kept. The array, sized to childCount, is
			// then trimmed to the number found, which is smaller when inactive children are
			// excluded.
			Transform[] children = parent.GetComponentsInChildren<Transform> (hasInactive);

			Transform[] directChildren = new Transform[parent.childCount];

			int i = 0;

			foreach(Transform child in children){
				if(child.parent == parent){
					directChildren[i] = child;
					i++;
				}
			}

			System.Array.Resize (ref directChildren, i);
			return directChildren;
		}
	}
}
