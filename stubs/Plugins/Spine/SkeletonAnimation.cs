// Stand-in for the spine-unity runtime's SkeletonAnimation (Esoteric Software, namespace Spine.Unity): the
// animation it plays is named by AnimationName. No skeleton is drawn here; the name is kept.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public string AnimationName { get; set; }
	}
}
