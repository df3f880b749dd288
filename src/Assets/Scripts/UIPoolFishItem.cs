/*
 * Shows one fish slot in a grid view of the fish pool: icon, equipped marker, mark flag, selection
 * highlight and a single status tag. A null fish clears the slot. nowIndex, the column, is not set
 * by these methods, while nowRowIndex is set on each grid refresh.
 */
using PathologicalGames;
using UnityEngine;

public class UIPoolFishItem : MonoBehaviour
{
	public UISprite stateTagSp;
	public UISprite icon;
	public UISprite mark;
	public GameObject isEquiped;
	public GameObject selectEffect;
	public int nowRowIndex;
	public int nowIndex;
	public PoolFish nowFish;

	private void Start()
	{
	}

	public void UpdatePoolFishItem(PoolFish fish, int rowIndex, int selectRowIndex, int selectColumnIndex)
	{
		this.nowRowIndex = rowIndex;
		// The slot is highlighted only when both its row and its column match the selected cell.
		this.selectEffect.SetActive(this.nowRowIndex == selectRowIndex && this.nowIndex == selectColumnIndex);
		this.UpdatePoolFishItem(fish);
	}

	public void UpdatePoolFishItem(PoolFish fish)
	{
		this.nowFish = fish;
		if (fish != null)
		{
			this.icon.gameObject.SetActive(true);
			this.icon.spriteName = GameCenter.GD.GetFishInfo(fish.fishType).icon;
			this.stateTagSp.gameObject.SetActive(true);
			this.isEquiped.SetActive(fish.isEquiped);
			// Only one tag is shown, chosen in priority order: can grow up, then can earn money,
			// then old. If none applies, the tag is hidden.
			if (fish.isCanGrownUp)
			{
				this.stateTagSp.spriteName = "FishGrown";
			}
			else if (fish.isCanEarnMoney)
			{
				this.stateTagSp.spriteName = "FishEarn";
			}
			else if (fish.fishStage == PoolFishStage.Old)
			{
				this.stateTagSp.spriteName = "FishOld";
			}
			else
			{
				this.stateTagSp.gameObject.SetActive(false);
			}
			this.mark.gameObject.SetActive(fish.isMarked);
		}
		else
		{
			this.SetNullItem();
		}
	}

	public void SetNullItem()
	{
		this.nowFish = null;
		this.stateTagSp.gameObject.SetActive(false);
		this.icon.gameObject.SetActive(false);
		this.mark.gameObject.SetActive(false);
		this.isEquiped.SetActive(false);
		this.selectEffect.SetActive(false);
	}

	/// <summary>
	/// Returns {row, column} as a new two-element array.
	/// </summary>
	public int[] GetNowIndex()
	{
		return new int[]
		{
			this.nowRowIndex,
			this.nowIndex
		};
	}
}
