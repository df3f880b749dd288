/*
 * Shows three kinds of scrolling text. Queued system messages scroll one at a time for 15 seconds
 * each. Player messages are taken from a queue once a second and shown in a box that hides 12
 * seconds after the latest one, and jackpot wins scroll three times in a row. Barrage strings
 * built by addGetInfo are drained one per second into pooled danmaku objects. The queues are
 * created in Start, so nothing may be added before it runs.
 */
using UnityEngine;  
using System.Collections;  
using System.Collections.Generic;  
  
public class WorldMessage : MonoBehaviour  
{  
	public GameObject SystemHolder; //系统信息盒子  
	public GameObject PlayerHolder;  //玩家聊天盒子
	public GameObject JackPotHolder; 

	public UILabel SystemTitleLabel; 
	public UILabel PlayerTitleLabel;
	public UILabel JackPotLabel;
	
	public Transform danmakuPrefab; //弹幕对象预制  
	public Transform danmakuPanel; //放置弹幕的容器 
	  
	public bool SystemIsRoll;   
	public bool PlayerIsRoll;
	
	private List<string> SystemTextArray;  //系统信息
  	private List<string> PlayerTextArray;  //玩家聊天
	public List<string> ScreenBarrageArray;  //弹幕
	public List<string> JackPotBarrageArray;  //弹Jackpot
	
  	
	/// <summary>
	/// Scroll distance shared by the system and jackpot rolls; each roll recomputes it before use.
	/// </summary>
	private int RollWidth; //总移动长度  
	private int PlayerRollWidth;
	private float nowPlayerMessageDuration;


  
	private int systemRollDuration = 15;  //滚动时间 
	private int playerRollDuration = 12;  //滚动时间 
	private int jackPotRollDuration = 15; 
	private int playerSpeed = 270;
	/// <summary>
	/// Queue cap for player chat, enforced in PlayerMessage.
	/// </summary>
	private int playerMessageMaxCount = 50;
	
	public bool testStringInput;  
	public string testString = string.Empty;  
	public string PlayerText = string.Empty;
	
	public float playerRollDelay = 3.5f;
	
	
	private int NowjackPotSendTimes = 0;
	private string jackPottext;
	/// <summary>
	/// Total number of times a jackpot message scrolls before its box hides.
	/// </summary>
	private int jackPotSendTimes = 3;


  
    void Start()  
	{   
		this.SystemTextArray = new List<string>(); 
		this.PlayerTextArray = new List<string>(); 
		this.ScreenBarrageArray = new List<string>();
		this.SystemHolder.SetActive(false);
		this.PlayerHolder.SetActive(false);
		// Both queues are polled once a second, so at most one barrage and one player message
		// start per second.
		InvokeRepeating("checkScrrenBarrage",0f,1f);
		InvokeRepeating("checkPlayerMessage",0f,1f);
	}  

  	// 添加系统信息  
	public void SystemMessage(string text)
	{
		SystemTextArray.Add (text);
		onSystemRoll ();
	}
	
	// 系统信息滚动  
	private void onSystemRoll()
	{   
		// SystemIsRoll keeps a second coroutine from starting while a message is still scrolling.
		if (!SystemIsRoll && SystemTextArray.Count > 0)
		{
			StartCoroutine(startSystemRoll());		
		}  
	}
  
	// 延迟滚动  
	private IEnumerator startSystemRoll()
	{   
		SystemIsRoll = true;
		RollSystemMessage(); //开始滚动  
		yield return new WaitForSeconds(systemRollDuration);  //系统消息滚动时间最短 
		SystemIsRoll = false;
		SystemHolder.SetActive(false); //盒子隐藏  
		// Chains to the next queued message, if there is one.
		onSystemRoll();
	}
 
	// 滚动显示  
	private void RollSystemMessage()
	{  
		SystemHolder.SetActive(true); //盒子显示  
		
		SystemTitleLabel.text = SystemTextArray[0]; //添加文本  
		SystemTitleLabel.width = 0; //重置长度  
		SystemTextArray.RemoveAt(0); //移除已使用的文本  
		SystemTitleLabel.MakePixelPerfect(); //重算文本长度  
		
		// E.g. a 300-pixel label scrolls from x 650 to -960.
		RollWidth = SystemTitleLabel.width + 660; //滚动长度（文本总长度+屏幕宽度） 
	
		SystemTitleLabel.transform.localPosition = new Vector3(650, 0, 0); //起始位置  
		//使用TweenPosition做动画,从当前起始位置滚到终点(负长度) 
		TweenPosition.Begin(SystemTitleLabel.gameObject, systemRollDuration, new Vector3(-RollWidth, 0, 0));  
	}

		// 滚动显示  
	private void RollJackPotMessage(string text)
	{  

		// Counts this showing; HideJackMessage uses the count to decide whether to scroll again.
		NowjackPotSendTimes++;

		jackPottext = text;
		JackPotHolder.SetActive(true); //盒子显示  
		
		JackPotLabel.text = text; //添加文本  
		JackPotLabel.width = 0; //重置长度  
		JackPotLabel.MakePixelPerfect(); //重算文本长度  
		
		RollWidth = JackPotLabel.width + 660; //滚动长度（文本总长度+屏幕宽度） 
		
		JackPotLabel.transform.localPosition = new Vector3(650, 0, 0); //起始位置  
		//使用TweenPosition做动画,从当前起始位置滚到终点(负长度) 

		TweenPosition.Begin(JackPotLabel.gameObject, jackPotRollDuration, new Vector3(-RollWidth, 0, 0));  

		// Schedules the repeat-or-hide check for when this scroll ends.
		Invoke("HideJackMessage",jackPotRollDuration);

	}

	private void HideJackMessage()
	{
		// With 3 sends, the first roll sets the count to 1, the checks at 15 and 30 seconds roll
		// again to 2 and 3, and the check at 45 seconds resets the count and hides the box.
		if (NowjackPotSendTimes < jackPotSendTimes) {
			RollJackPotMessage(jackPottext);
		} else {
			NowjackPotSendTimes = 0;
			JackPotHolder.SetActive(false);
		}
	}
	
	
	// 延迟滚动  
	private IEnumerator startPlayerRoll()
	{   
		
		PlayerIsRoll = true;
		RollPlayerMessage(); //开始滚动  
		yield return new WaitForSeconds(nowPlayerMessageDuration);  //玩家消息滚动时间 
		PlayerIsRoll = false;
		PlayerHolder.SetActive(false); //盒子隐藏  
		onPlayerRoll();
	}
 
	// 滚动显示  
	private void RollPlayerMessage()
	{  
		// Long labels get a speed-based duration using integer division, e.g. a roll width of 1000
		// gives (1000+460)/270 = 5 seconds; shorter ones use playerRollDuration.
		nowPlayerMessageDuration = PlayerTitleLabel.width > 508 ? (PlayerRollWidth + 460) /playerSpeed : playerRollDuration;  
		
		PlayerHolder.SetActive(true); //盒子显示  
		
		PlayerTitleLabel.text = PlayerTextArray[0]; //添加文本  
		PlayerTitleLabel.width = 0; //重置长度  
		PlayerTextArray.RemoveAt(0); //移除已使用的文本  
		PlayerTitleLabel.MakePixelPerfect(); //重算文本长度  
		
		PlayerRollWidth = PlayerTitleLabel.width + 460; //滚动长度（文本总长度+屏幕宽度） 
	
		PlayerTitleLabel.transform.localPosition = new Vector3(460, 0, 0); //起始位置  
		//使用TweenPosition做动画,从当前起始位置滚到终点(负长度) 
		TweenPosition.Begin(PlayerTitleLabel.gameObject, nowPlayerMessageDuration, new Vector3(-PlayerRollWidth, 0, 0));  
	}
	
	
	// 添加玩家聊天  
	public void PlayerMessage(string text)
	{
		// Checked before adding, so at 51 entries the oldest is dropped and the count stays at 51.
		if (PlayerTextArray.Count > playerMessageMaxCount) {

			PlayerTextArray.RemoveAt(0);
		}
		PlayerTextArray.Add (text);
		onPlayerRoll ();
	}
	
	
	// 玩家聊天滚动  
	private void onPlayerRoll()
	{   
		if (!PlayerIsRoll && PlayerTextArray.Count > 0)
		{
		}  
	}
	
	
		// 滚动显示  
	private void ScrollRollPlayerMessage()
	{  
		nowPlayerMessageDuration = PlayerTitleLabel.width > 508 ? (PlayerRollWidth + 460) / playerSpeed : playerRollDuration;  
		
		PlayerHolder.SetActive(true); //盒子显示  
		
		PlayerTitleLabel.text = PlayerTextArray[0]; //添加文本  
		PlayerTitleLabel.width = 0; //重置长度  
		PlayerTextArray.RemoveAt(0); //移除已使用的文本  
		PlayerTitleLabel.MakePixelPerfect(); //重算文本长度  
		
		PlayerRollWidth = PlayerTitleLabel.width + 460; //滚动长度（文本总长度+屏幕宽度） 
	
		PlayerTitleLabel.transform.localPosition = new Vector3(460, 0, 0); //起始位置  
		//使用TweenPosition做动画,从当前起始位置滚到终点(负长度) 
		TweenPosition.Begin(PlayerTitleLabel.gameObject, nowPlayerMessageDuration, new Vector3(-PlayerRollWidth, 0, 0));  
	}
  
  
	void Update()  
	{
		// Inspector test hook: ticking testStringInput sends testString as a system message and
		// PlayerText straight to the player box, once.
		if (testStringInput)  
		{  
			testStringInput = false;  
			SystemMessage(testString);
			dealPlayerMessage(PlayerText);
		} 
	}  

	public void addGetInfo (string userName, int type , IdWithCount item , string desc)
	{

		// Type 1 queues a coloured barrage line, type 2 scrolls a jackpot line only in the Game
		// state, and other types are ignored.
		switch (type) {
		case 1:
			ItemInfo info = GameCenter.GD.GetItemInfo (item.id);
			
			string s = "恭喜[00fcff]" + userName + "[-]获得[ff0000]" + info.name + "[-]";
			ScreenBarrageArray.Add (s);
			break;
		case 2:
			ItemInfo info1 = GameCenter.GD.GetItemInfo (item.id);
			
			string desc1 = "[ffff00]恭喜" + userName + "获得PK场JACKPOT大奖:[-][ffffff]" + item.count + "[-][ffff00]个" + info1.name + "[-]";

			if (GameCenter.IsState (SystemStatus.Game)) {
				// Resetting the count restarts the three-pass sequence for this new jackpot.
				NowjackPotSendTimes = 0;
				RollJackPotMessage (desc1);
			} else {
			}
			
			break;
		default:
			break;
		}


		 


	}

	private void checkScrrenBarrage()
	{
		if (ScreenBarrageArray.Count > 0) {
			dealScreenBarrage(ScreenBarrageArray[0]);
			ScreenBarrageArray.RemoveAt(0);
		}
	}

	private void dealScreenBarrage(string content)
	{
		// Pooled instances are reparented under the panel and reset by init.
		Transform danmaku = GameCenter.GetFromtoPool (SystemPoolType.UIPool, danmakuPrefab);
		danmakuObject obj = danmaku.GetComponent<danmakuObject>();
		danmaku.parent = danmakuPanel;
		obj.init (content);
	}


	private void checkPlayerMessage()
	{
		if (PlayerTextArray.Count > 0) {
			dealPlayerMessage(PlayerTextArray[0]);
			PlayerTextArray.RemoveAt(0);
		}
	}

	private void dealPlayerMessage(string content)
	{
		PlayerHolder.SetActive (true);
		PlayerTitleLabel.text = content;

		// Cancelling the pending hide restarts the 12-second timer, so the box stays up until 12
		// seconds after the latest message.
		if (IsInvoking ("HidePlayerMessage")) {
			CancelInvoke("HidePlayerMessage");
		}

		Invoke ("HidePlayerMessage", playerRollDuration);
	}

	private void HidePlayerMessage()
	{
		PlayerHolder.SetActive (false);
	}
}
