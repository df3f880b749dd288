/*
 * Shows the detail page for the promo event chosen in the list. ShowView copies the button's
 * status into the labels, places the image, description and prize blocks by image size and text,
 * calls UpdateReward, then reports the view to GameCenter. UpdateReward draws the progress bar
 * with one star per target, the reward items and the action button state, and decides whether the
 * page scrolls. HideView returns to the empty notice.
 */
using UnityEngine;

public class UIEventView : MonoBehaviour {
	
	public GameObject holder;
	public UILabel noLabel;
	public PromoEventStatus nowStatus;
	public UILabel titleLabel;
	public UILabel dateLabel;
	public UITexture image;
	public UILabel eventDescLabel;
	public UIButton actionButton;
	public UILabel actionButtonLabel;
	public UIItem[] items;
	public UIProgressBar progress;
	public UILabel progressLabel;
	public UISprite[] stars;
	public UILabel[] starLabels;
	public UILabel rewardLabel;
	public GameObject imageHolder;
	public GameObject descHolder;
	public GameObject prizeHolder;
	public UIScrollView scrollView;
	/// <summary>
	/// Start replaces this default with the foreground widget's width, so star positions match the
	/// drawn bar.
	/// </summary>
	private int barLength = 942;
	/// <summary>
	/// Index of the entry being shown; ShowView skips a button with this same index, so a repeated
	/// click does not rebuild the page.
	/// </summary>
	public int selectIndex = 1;
	
	// Use this for initialization
	void Start () {
		barLength = (int)progress.foregroundWidget.localSize.x;
	}
	
	public void ShowView(UIEventButton button)
	{
		if (button.buttonTog.value == true && selectIndex != button.GetRealIndex())
		{
			selectIndex = button.GetRealIndex();
			noLabel.gameObject.SetActive(false);
			PromoEventStatus status = button.nowStatus;
			holder.SetActive (true);
			nowStatus = status;
			titleLabel.text = status.mainTitle;
			dateLabel.text = status.dateDesc;
			string formatedText = status.eventDesc.Replace("@n", "\n");
			eventDescLabel.text = formatedText;
			descHolder.SetActive(status.eventDesc.Length >= 5);
			actionButtonLabel.text = status.actionButtonText;
			actionButton.gameObject.SetActive(button.nowStatus.eventType != PromoEventType.None && button.nowStatus.eventType != PromoEventType.HotNotice);
			
			// Only an address starting with http counts as an image; otherwise all three blocks go
			// back to the origin.
			if (status.imgAddress.StartsWith("http"))
			{
				imageHolder.SetActive(true);
				AsyncImageDownload.Instance.SetAsyncImage(status.imgAddress, image);
				// Large images sit lower and push the description further down; in both cases an
				// empty description moves that block up by 180.
				if (status.imageSize == PromoEventImageSize.LARGE)
				{
					imageHolder.transform.localPosition = new Vector3(0, -60, 0);
					if (eventDescLabel.text == string.Empty)
					{
						descHolder.transform.localPosition = new Vector3(0, -340, 0);
					}
					else
					{
						descHolder.transform.localPosition = new Vector3(0, -520, 0);
					}
				}
				else
				{
					imageHolder.transform.localPosition = new Vector3(0, 80, 0);
					
					if (eventDescLabel.text == string.Empty)
					{
						descHolder.transform.localPosition = new Vector3(0, -60, 0);
					}
					else
					{
						descHolder.transform.localPosition = new Vector3(0, -240, 0);
					}
				}
				// The prize block always follows the description's vertical position.
				prizeHolder.transform.localPosition = new Vector3(0, descHolder.transform.localPosition.y, 0);
			}
			else
			{
				imageHolder.transform.localPosition = Vector3.zero;
				imageHolder.SetActive(false);
				descHolder.transform.localPosition = Vector3.zero;
				prizeHolder.transform.localPosition = Vector3.zero;
			}
			
			UpdateReward(status);
			
			GameCenter.onUserViewPromoEvent(status.eventId);
		}
	}
	
	public void UpdateReward(PromoEventStatus pes)
	{
		if (pes.eventType == PromoEventType.DrawReward)
		{
			float now = pes.nowProgress;
			// The bar's full scale is the last target; for example, targets 100, 200 and 400 with
			// progress 300 give a bar value of 0.75.
			float target = pes.targetList.Length > 0 ? pes.targetList[pes.targetList.Length-1] : 0;
			if (pes.targetList.Length >0)
			{
				prizeHolder.SetActive(true);
				progress.value = now/target;
				int[] statusResult = pes.GetTargetStatus();
				for(int i = 0;i<stars.Length;i++)
				{
					if (i < pes.targetList.Length)
					{
						stars[i].gameObject.SetActive(true);
						starLabels[i].gameObject.SetActive(true);
						float localValue = pes.targetList[i];
						// Stars sit at their share of the bar width: with barLength 942 and a last
						// target of 400, a target of 100 lands at x = 235.5.
						stars[i].transform.localPosition = new Vector3(localValue/target*barLength, 0, 0);
						starLabels[i].transform.localPosition = new Vector3(localValue/target*barLength,-55,0);
						// Each target's state from GetTargetStatus: -1 shows the claimed text and
						// 0 shows the target number, and both stop any bounce. 1 shows the target
						// and starts a 0.35 second ping-pong lift to y = 10.
						switch(statusResult[i])
						{
						case -1:
							stars[i].spriteName = "star_01";
							starLabels[i].text = "已领取";
							if (stars[i].GetComponent<TweenPosition>() != null)
							{
								stars[i].GetComponent<TweenPosition>().enabled = false;
							}
							break;
						case 0:
							stars[i].spriteName = "star_02";
							starLabels[i].text = pes.targetList[i].ToString();
							if (stars[i].GetComponent<TweenPosition>() != null)
							{
								stars[i].GetComponent<TweenPosition>().enabled = false;
							}
							break;
						case 1:
							stars[i].spriteName = "star_01";
							starLabels[i].text = pes.targetList[i].ToString();
							TweenPosition.Begin(stars[i].gameObject,0.35f,new Vector3(stars[i].transform.localPosition.x,10,0)).style = UITweener.Style.PingPong;
							break;
						}
					}
					else
					{
						stars[i].gameObject.SetActive(false);
						starLabels[i].gameObject.SetActive(false);
					}
				}
				IdWithCount[] rewards = pes.GetNowReward();
				for(int index = 0;index<items.Length;index++)
				{
					if (index<rewards.Length)
					{
						items[index].gameObject.SetActive(true);
						items[index].UpdateItem(rewards[index]);
					}
					else
					{
						items[index].gameObject.SetActive(false);
					}
				}
			}
			// A nowTarget of -1 disables the button under a fixed label; otherwise the button is
			// enabled only while a reward is ready.
			if (pes.nowTarget == -1)
			{
				actionButtonLabel.text = "已领完";
				actionButton.isEnabled = false;
			}
			else
			{
				actionButton.isEnabled = pes.isReady;
			}
			// Printed without decimals; with an empty target list the target shows as 0.
			progressLabel.text = now.ToString("f0")+"/"+target.ToString("f0");
		}
		else
		{
			actionButton.isEnabled = true;
			prizeHolder.transform.localPosition = Vector3.zero;
			prizeHolder.SetActive(false);
		}
		
		// Scrolling is on for reward events with an image, or for other events with a large image
		// and a description of at least five characters.
		if (pes.imgAddress.StartsWith("http") && pes.eventType == PromoEventType.DrawReward)
		{
			scrollView.enabled = true;
		}
		else if (pes.eventType !=PromoEventType.DrawReward && pes.imgAddress.StartsWith("http") && pes.imageSize == PromoEventImageSize.LARGE
		         && pes.eventDesc.Length >= 5)
		{
			scrollView.enabled = true;
		}
		else
		{
			scrollView.enabled = false;
		}

		// Stops any spring motion and resets the clip offset and position, so each event opens at
		// the top.
		SpringPanel spring = scrollView.GetComponent<SpringPanel>();
		if (spring != null)
		{
			spring.enabled = false;
		}
		scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
		scrollView.transform.localPosition = new Vector3(227,8,0);
	}

	public void HideView()
	{
		holder.SetActive (false);
		actionButton.gameObject.SetActive (false);
		noLabel.gameObject.SetActive(true);
	}
	
	public void onUserDealPromoEvent()
	{
		GameCenter.onUserDealPromoEvent (nowStatus.eventId);
	}
}
