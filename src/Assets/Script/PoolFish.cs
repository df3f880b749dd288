/*
 * Holds one fish's server fields along with flags derived from them. updateWithInfo copies the
 * changeable fields from a newer copy, then checkStatus recomputes the stage, the eligibility
 * flags and an absolute ETA. getEtaTime turns that ETA back into remaining seconds.
 */
using System;

[Serializable]
public class PoolFish
{
	public string fryId;
	public string fishType;
	public string name;
	public int stage;
	public long time;
	public int isEquip;
	public int isReceive;
	public int honor;
	public int dust;
	public string pkskill;
	public int isOld;
	public int fryMark;

	public PoolFishStage fishStage;
	public bool isCanEquip;
	public bool isCanGrownUp;
	public bool isCanEarnMoney;
	public bool isEquiped;
	public bool isMarked;
	public long nextEtaTime;
	public DateTime nextETA;

	public void updateWithInfo(PoolFish fish)
	{
		this.name = fish.name;
		this.stage = fish.stage;
		this.time = fish.time;
		this.isEquip = fish.isEquip;
		this.isReceive = fish.isReceive;
		this.honor = fish.honor;
		this.dust = fish.dust;
		this.pkskill = fish.pkskill;
		this.isOld = fish.isOld;
		this.fryMark = fish.fryMark;

		checkStatus();
	}

	public void checkStatus()
	{
		// Stage 0 is Baby; any other stage is Old when isOld is 1, else Adult.
		switch (stage)
		{
			case 0:
				fishStage = PoolFishStage.Baby;
				break;
			default:
				fishStage = (isOld == 1 ? PoolFishStage.Old : PoolFishStage.Adult);
				break;
		}

		this.isCanEquip = fishStage != PoolFishStage.Baby;
		this.isCanGrownUp = fishStage == PoolFishStage.Baby && isReceive == 1;
		this.isCanEarnMoney = fishStage == PoolFishStage.Adult && isReceive == 1;
		this.isEquiped = isEquip == 1;
		this.isMarked = fryMark == 1;
		// time is divided by 1000 and counted as seconds from now, so time 90000 puts the ETA 90
		// seconds ahead.
		this.nextEtaTime = time / 1000;
		this.nextETA = DateTime.Now.AddSeconds(nextEtaTime);
	}

	public int getEtaTime()
	{
		// Goes negative once the ETA has passed.
		return (int)nextETA.Subtract(DateTime.Now).TotalSeconds;
	}
}
