/*
 * Sends item exchange requests through the shared post office and routes the four reply types it
 * registers for to the callbacks stored for them. A single pending flag with a send time covers
 * all requests. Update fires the timeout callback after 20 seconds, and onMessage drops any reply
 * that arrives while no call is pending. The record list and the shop list are cached for 300
 * seconds, and an exchange that succeeds expires the record cache. Update also runs one-shot test
 * requests toggled through public flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PostOfficeClientForItemExchange : PostOfficeClient
{
	
	PostOffice POST;
	
	public string nowQueryItemId;
	public string nowExchangeItemId;
	
	/// <summary>
	/// Cache window in seconds for both lists; a list is fetched again only once this much time has
	/// passed since its last reply.
	/// </summary>
	private int queryListProtectLenth = 300;
	private DateTime lastQueryListDate;
	private DateTime lastQueryShopList;
	
	public ItemExchangeRecorder[] localRecorderList = null;
	public ItemExchangeShopCategory[] localShopCategoryList = null;
	public ItemExchangeShopItem[] localShopItemList = null;
	
	private Action<bool, string, int, string> queryCallback = null;
	private Action<bool, string> exchangeCallback = null;
	private Action<ItemExchangeRecorder[]> listCallback = null;
	private Action<ItemExchangeShopCategory[]> shopCallback = null;
	private Action cancelCallback = null;

	/// <summary>
	/// Send time of the latest request; Update measures the timeout from it.
	/// </summary>
	private DateTime lastCallPost;
	private bool isOnPostCall = false;
	/// <summary>
	/// Timeout in seconds for a pending request.
	/// </summary>
	private int postCallTimeout = 20;
	
	void Start()
	{
		POST = GameCenter.POST;
		
		POST.RegistPostOfficeClient("item_exchange",this);
		POST.RegistPostOfficeClient("check_exchange_item",this);
		POST.RegistPostOfficeClient("my_exchange_list",this);
		POST.RegistPostOfficeClient("exchange_list",this);
		
		// Backdating both timestamps by the cache window makes the first list requests go to the
		// server.
		lastQueryListDate = DateTime.Now.AddSeconds(-queryListProtectLenth);
		lastQueryShopList = DateTime.Now.AddSeconds(-queryListProtectLenth);
	}
	
	void Update()
	{
		//post call 超时，失败处理
		if(isOnPostCall)
		{
			// The cancel callback is kept after it fires and serves every later timeout until it
			// is replaced.
			if(DateTime.Now.Subtract(lastCallPost).TotalSeconds >= postCallTimeout)
			{
				if(cancelCallback !=  null)
					cancelCallback();
				isOnPostCall = false;
			}
		}
		
		//测试用函数
		//初步测试查询条件
		if(testActionQuery)
		{
			testActionQuery = false;
			onItemExchangeQuery(testItemId,(result,itemName,cost,desc)=>{
				Debug.Log("使用"+cost+"奖券兑换"+itemName + " 是否可以： "+result+"   原因："+desc);
			});
		}
		//发起兑换
		if(testActionExchange)
		{
			testActionExchange = false;
			onItemExchange(testItemId,"testUser","00000000000",(result,desc)=>{
				Debug.Log("奖券"+testItemId+" 结果： "+result);
			});
		}
	
		//获取兑换记录
		if(testActionList)
		{
			testActionList = false;
			onItemExchangeList((list)=>{
				Debug.Log("兑换记录长度："+list.Length);
			});
		}
		
		//发生超时取消
		if(testActionCancel)
		{
			testActionCancel = false;
			onSetTimeoutAction(()=>{
				Debug.Log("Actio Canceled!");
			});
		}
		
		//获取商城商品类表
		if(testActionShopList)
		{
			testActionShopList = false;
			onItemExchangeShopList((list)=>{
				Debug.Log("Get Category count : "+list.Length);
			});
		}
	}
	/// <summary>
	/// Each test flag fires its request once and is then reset in Update.
	/// </summary>
	public string testItemId;
	public bool testActionCancel;
	public bool testActionQuery;
	public bool testActionExchange;
	public bool testActionList;
	public bool testActionShopList;
	
	//接收到回应
	public override void onMessage (string typeId, Hashtable msg)
	{
		// One flag serves every request type, so the first reply clears it and any later reply is
		// ignored until a new request is sent.
		if(isOnPostCall)
			isOnPostCall = false;
		else
			return;
		switch(typeId)
		{
			case "check_exchange_item":
				onMessageItemExchangeQuery(msg);
				break;
			case "item_exchange":
				onMessageItemExchange(msg);
				break;
			case "my_exchange_list":
				onMessageItemExchangeList(msg);
				break;
			case "exchange_list":
				onMessageItemExchangeShopList(msg);
				break;
		}
	}
	

	private void onMessageItemExchangeQuery(Hashtable msg)
	{
		// A missing status defaults to "1", which counts as failure; only 0 is success.
		int status = int.Parse(PostOfficeWorker.getHashtableValue(msg,"status","1"));
		bool result = status == 0 ? true : false;
		string name = PostOfficeWorker.getHashtableValue(msg,"name","兑换商品");
		int needNum = int.Parse(PostOfficeWorker.getHashtableValue(msg,"need_num","0"));
		
		string desc = PostOfficeWorker.getHashtableValue(msg,"desc",null);
		if(queryCallback != null)
			queryCallback(result,name,needNum,desc);
	}
	
	private void onMessageItemExchange(Hashtable msg)
	{
		int status = int.Parse(PostOfficeWorker.getHashtableValue(msg,"status","1"));
		bool result = status == 0 ? true : false;
		string desc = PostOfficeWorker.getHashtableValue(msg,"desc",null);
		if(exchangeCallback != null)
			exchangeCallback(result,desc);
		if(result)
			lastQueryListDate = DateTime.Now.AddSeconds(-queryListProtectLenth);//需要刷新list时可用
	}
	
	private void onMessageItemExchangeList(Hashtable msg)
	{
		int status = int.Parse( PostOfficeWorker.getHashtableValue(msg,"status","1"));
		if(status == 0)
		{
			string recorderList = PostOfficeWorker.getHashtableValue(msg,"my_exchange_list","[]");
			// JsonUtility cannot read a bare array, so the array is wrapped as {"list":[...]} to
			// match the list type's field.
			recorderList = "{\"list\":"+recorderList+"}";
			ItemExchangeRecorderList list = JsonUtility.FromJson<ItemExchangeRecorderList>(recorderList);
			this.localRecorderList = list.list;
		}
		else
		{
			this.localRecorderList = new ItemExchangeRecorder[0];
		}
		if(this.listCallback != null)
		{
			listCallback(this.localRecorderList);
		}
		// The time is stored on failure too, so an empty list is served from cache for the next
		// 300 seconds.
		this.lastQueryListDate = DateTime.Now;
	}
	
	private void onMessageItemExchangeShopList(Hashtable msg)
	{
		// This reply is read without a status check; a missing list becomes an empty array.
		string recorderList = PostOfficeWorker.getHashtableValue(msg,"exchange_list","[]");
		recorderList = "{\"list\":"+recorderList+"}";
		ItemExchangeShopItemList list = JsonUtility.FromJson<ItemExchangeShopItemList>(recorderList);
		
		string defaultCategory  = PostOfficeWorker.getHashtableValue(msg,"default_category",string.Empty);
		
		this.localShopItemList = list.list;
		
		this.localShopCategoryList = makeCategory(this.localShopItemList,defaultCategory);
		
		if(this.shopCallback != null)
		{
			shopCallback(this.localShopCategoryList);
		}
		this.lastQueryShopList = DateTime.Now;
	}
	
	/// <summary>
	/// Groups items by category in order of first appearance and puts the default category first;
	/// the sort is not stable, so the order of the other categories is not guaranteed.
	/// </summary>
	private ItemExchangeShopCategory[] makeCategory(ItemExchangeShopItem[] list,string defaultCategory)
	{
		// Empty or null input gives an empty array rather than null.
		if(list == null || list.Length == 0)
			return new ItemExchangeShopCategory[0];
		
		Dictionary<string,List<ItemExchangeShopItem>> map = new Dictionary<string, List<ItemExchangeShopItem>>();
		foreach(ItemExchangeShopItem item in list)
		{
			if(map.ContainsKey(item.category))
			{
				map[item.category].Add(item);
			}
			else
			{
				map.Add(item.category,new List<ItemExchangeShopItem>(){item});
			}
		}
	
		List<ItemExchangeShopCategory> categroyList = new List<ItemExchangeShopCategory>();
		foreach(KeyValuePair<string,List<ItemExchangeShopItem>> pair in map)
		{
			ItemExchangeShopCategory category;
			category = new ItemExchangeShopCategory();
			
			category.categoryName = pair.Key;
			category.itemList = pair.Value.ToArray();
			
			categroyList.Add(category);
		}
		
		categroyList.Sort((a,b)=>{
			if(a.categoryName == defaultCategory)
				return -1;
			else if(b.categoryName == defaultCategory)
				return 1;
			else
				return 0;
		});
		
		return categroyList.ToArray();
	}
	
	/// <summary>
	/// Sets the callback that Update runs when a pending request times out.
	/// </summary>
	public void onSetTimeoutAction(Action callback)
	{
		cancelCallback = callback;
	}
	
	
	/// <summary>
	/// Raises the item exchange query event. 查询商品是否可兑换
	/// </summary>
	/// <param name="itemId">商品ID</param>
	public void onItemExchangeQuery(string itemId ,Action<bool,string,int,string> callback)
	{
		// Marks the call as pending before sending, so the reply is accepted and the timeout is
		// measured from now.
		this.isOnPostCall = true;
		this.lastCallPost = DateTime.Now;
		
		this.nowQueryItemId = itemId;
		POST.MsgOut(NetMessageType.ItemExchangeQuery,new object[]{itemId});
		
		this.queryCallback = callback;
	}
	
	/// <summary>
	/// Raises the item exchange event. 进行兑换请求
	/// </summary>
	/// <param name="itemId">商品ID</param>
	/// <param name="name">收件人姓名</param>
	/// <param name="telnum">收件人手机号</param>
	/// <param name="callback">兑换返回回调函数</param>
	public void onItemExchange(string itemId ,string name , string telnum , Action<bool,string> callback)
	{
		
		this.isOnPostCall = true;
		this.lastCallPost = DateTime.Now;
		
		this.nowExchangeItemId = itemId;
		POST.MsgOut(NetMessageType.ItemExchange,new object[]{itemId,name,telnum});
		
		this.exchangeCallback = callback;
	}
	
	/// <summary>
	/// Raises the item exchange list event. 若时间超过300秒，则请求消息，查询兑换列表，否则直接返回本地值。Calllback返回查询记录。
	/// </summary>
	public void onItemExchangeList(Action<ItemExchangeRecorder[]> callback)
	{
		// The callback is stored before the age check, so it serves both the cached path and the
		// later server reply.
		this.listCallback = callback;
		
		// With the 300-second window, a call 200 seconds after the last reply returns the cached
		// records, while one at 301 seconds sends a request.
		if(DateTime.Now.Subtract(lastQueryListDate).TotalSeconds >= queryListProtectLenth)
		{
			this.isOnPostCall = true;
			this.lastCallPost = DateTime.Now;
			POST.MsgOut(NetMessageType.ItemExchangeList, new object[0]);
		}
		else
		{
			Debug.Log("[PostOfficeClientForItemExchange] User Recorder List User Local Data!");
			if(listCallback != null)
			{
				listCallback(localRecorderList);
			}
		}
	}
	
	/// <summary>
	/// Raises the item exchange shop list event. 获取商城商品列表
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void onItemExchangeShopList(Action<ItemExchangeShopCategory[]> callback)
	{
		this.shopCallback = callback;
		// Same caching rule as the record list, keyed on the time of the last shop reply.
		if(DateTime.Now.Subtract(lastQueryShopList).TotalSeconds >= queryListProtectLenth)
		{
			this.isOnPostCall = true;
			this.lastCallPost = DateTime.Now;
			POST.MsgOut(NetMessageType.ItemExchangeShopList, new object[0]);
		}
		else
		{
			Debug.Log("[PostOfficeClientForItemExchange] Shop Item List User Local Data!");
			if(shopCallback != null)
			{
				shopCallback(localShopCategoryList);
			}
		}
	}
}
