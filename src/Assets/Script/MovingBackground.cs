/*
 * Scrolls a horizontal strip of background tiles without end. The constructor copies the settings,
 * and init creates the tiles side by side under a parent. move is called each frame and shifts
 * every tile. Each time the travelled distance reaches one tile width, transpos jumps one tile by
 * the length of the whole strip.
 */
using UnityEngine;

public class MovingBackground
{
	
	
	public string id;
	public Vector3 offset;
	public float width ;
	public float speed;
	public float direction;
	public GameObject[] images ;
	public bool enable;
	
	
	private int count;
	private float distance;
	private int index;
	private Transform parent;
	
	public GameObject[] insts;
	

	private MovingBackground(){}
	
	public MovingBackground(MovingBackgroundInfo setting)
	{
		this.id = setting.id;
		this.offset = setting.offset;
		this.width = setting.width;
		this.speed = setting.speed;
		this.direction = setting.direction;
		this.images = setting.images;
		this.enable = setting.enable;			
	}
	
	public void init(Transform p)
	{
		
		bool flag = false;
		
		count = images.Length; //必须至少两个背景，因为如果只有1个背景就没有无缝切换而言了
		
		if(count == 0)
		{
			enable = false;
		}
		else
		{
			if(count == 2)
			{
				count = 4;//4个背景可以避免窗口宽高比太大时出现间隙
				flag = true;
			}
			
			insts = new GameObject[count];
		}
		
		
		parent = p;
		distance = 0;
		index = 0;
		
		for(int i = 0;i<count;i++)
		{
			// Tiles 2 and 3 reuse images 0 and 1, so the strip runs A, B, A, B.
			if(flag && i >=2)
				instOne(i -2 ,i);
			else
				instOne(i,i);
		}
	}
	
	public void setParent(Transform parent)
	{
		foreach(GameObject go in insts)
		{
			go.transform.parent = parent;
		}
	}
	
	
	/// <summary>
	/// Tile j sits j widths past offset.x, mirrored by direction; with direction 1, offset.x 0 and
	/// width 10, tile 2 lands at x -20.
	/// </summary>
	public void instOne(int i, int j)
	{
		GameObject go = GameObject.Instantiate(images[i]) as GameObject;
		
		go.transform.position = new Vector3(-direction * (offset.x + j * width),offset.y,offset.z); //注意设置width的时候要按照1280*720的分辨率来计算
		go.transform.parent = parent;
		
		insts[j] = go;
		
	}
	
	public void move()
	{


		if(enable && count >0)
		{
			foreach(GameObject go in insts)
			{
				go.transform.Translate(new Vector3(-direction * speed * Time.deltaTime,0,0));
			}
				
			distance += speed * Time.deltaTime;
			
			// Subtracting width rather than zeroing keeps the overshoot, so the jumps stay aligned
			// to whole widths.
			if(Mathf.Abs(distance)>=width)
			{				
				distance -= width;
				transpos();
			}

		}
	}
	
	public void transpos()
	{
		// Tiles are recycled from the last index down to 0 and then wrap; with count 4 and width
		// 10 the moves go to insts[3], [2], [1], [0], [3] and so on, each shifted by 40.
		GameObject go = insts[insts.Length - 1 - index];
		go.transform.Translate(new Vector3(direction * count * width,0,0));
		
		index++;
		if(index == insts.Length)
			index = 0;
	}
	
}
