// Stand-in for NGUI: the widgets (UIWidget, UIBasicSprite, UISprite, UITexture, UILabel) and UIAtlas.
// Nothing is drawn: they keep the state the scripts set and read.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }

	// whole-pixel position and unit scale, as NGUI's widget does
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
		Vector3 ls = transform.localScale;
		transform.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
	}
}

public class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}

public class UILabel : UIWidget
{
	public string text = "";
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
}

public class UIAtlas : MonoBehaviour { }
