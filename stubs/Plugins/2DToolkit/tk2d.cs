// Stand-in for 2D Toolkit (Unikron): tk2dBaseSprite/tk2dSprite show the sprite named with SetSprite,
// tk2dSpriteAnimator (Stop), tk2dTextMesh has its text and color. Nothing is drawn here; the state is kept.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	string spriteName;

	public void SetSprite(string spriteName) { this.spriteName = spriteName; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSpriteAnimator : MonoBehaviour
{
	// no clip is played here, so there is nothing to stop
	public void Stop() { }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; }
	public Color color { get; set; } = Color.white;
}
