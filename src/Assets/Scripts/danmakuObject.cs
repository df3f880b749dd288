/*
 * A barrage label that floats up 200 pixels while fading out over 3 seconds, then returns itself
 * to the UI pool.
 */
using UnityEngine;

public class danmakuObject : MonoBehaviour
{
 
	private UILabel label; //对象文本显示  
 
	void Start()
	{
		label = gameObject.GetComponent<UILabel>(); 
		transform.localScale = Vector3.one;
	}
	
	public void init(string content){
		
		// init can run on a freshly pooled object before its Start, so the label is looked up here
		// as well.
		if(label == null)
			label = gameObject.GetComponent<UILabel>(); 
		// Alpha is reset because a reused instance comes back faded to 0.
		label.alpha = 1;
		label.text = content;
		label.MakePixelPerfect(); //调换合适长度  
		//设置起始位置  
		transform.localPosition = new Vector3(-label.width / 2, 150 , 0);   
		transform.localScale = Vector3.one;
		//使用TweenPosition做一个移动动作  
		TweenPosition.Begin(gameObject, 3, new Vector3(-label.width / 2, 350, 0));  
		TweenAlpha.Begin(gameObject,3,0,0);
		// Returns the object to the pool just as both 3-second tweens end.
		Invoke("destroy",3);
	}

	private void destroy()
	{
		GameCenter.PutIntoPool(SystemPoolType.UIPool,transform);
	}
 
	void Update()
	{  
 
	}
}
