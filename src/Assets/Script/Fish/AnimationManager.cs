/*
 * Plays the game's flying and particle animations: coins, scores, PK souls, PK skill items and
 * screen effects, big fish deaths and torpedoes. Awake registers the instance as GameCenter.ANI
 * and loads GameDatabase, which supplies coin counts and sizes, torpedo prefabs and item sprites.
 * Every visual is taken from GameCenter.GetFromtoPool through spawn or playParticle, and then
 * flyObject or UIParticle takes over. batteryPoints and UIGAME.batterys are indexed by showIndex,
 * so each index must fit those arrays.
 */
using UnityEngine;

/// <summary>
/// 游戏特殊动画管理：金币、分数、PK血魂、PK技能道具和技能特效的飞行，大鱼死亡和鱼雷的特效，鱼雷奖励。
/// 飞行物件(flyObject)和特效(UIParticle)从对象池取出，播放完自己回收。
/// </summary>
public class AnimationManager : MonoBehaviour
{
	public Transform coinPrefab;				//金币 (flyObject, tk2dSprite)
	public Transform scorePrefab;				//分数 (flyObject, tk2dTextMesh)
	public Transform pkSoulPrefab;				//PK血魂 (flyObject)
	public Transform pkSkillItemPrefab;			//PK技能道具 (flyObject, SpriteRenderer)
	public Transform[] pkSkillEffectPrefabs;	//PK技能屏幕特效 (flyObject, UI)，按PKSkillInfo.screenEffectType
	public IdWithGameObject[] fishDeadParticles;	//大鱼死亡特效，id为鱼类型
	public Transform[] batteryPoints;			//炮台在鱼场景里的位置，按炮台显示顺序
	public UIAward award;						//鱼雷奖励

	public float popHeight = 3f;
	public float flySpeed = 60f;
	public float uiFlySpeed = 1500f;
	public float coinSpace = 2f;

	private GameDatabase GD;

	void Awake()
	{
		// Other code can reach this instance only after Awake, and GD stays null until then, so no
		// Show or Play call may come earlier.
		GameCenter.ANI = this;
		GD = Resources.Load("Database/GameDatabase") as GameDatabase;
	}

	/// <summary>
	/// 金币从pos飞向炮台，分数在pos显示
	/// </summary>
	/// <param name="showIndex">炮台显示顺序</param>
	/// <param name="coin">分数，0时只飞金币</param>
	/// <param name="showId">鱼类型或鱼的金币显示id，决定金币数量和大小</param>
	public void ShowCoin(int showIndex, Vector3 pos, int coin, string showId)
	{
		// If GetCoinCount returns less than 1, one coin is still used, so every call flies at
		// least one coin.
		int coinCount = Mathf.Max(1, GD.GetCoinCount(showId));
		for (int i = 0; i < coinCount; i++)
		{
			// Coins are spaced coinSpace apart and centred on pos. With 3 coins and coinSpace 2
			// the offsets are -2, 0 and 2; with 4 coins they are -3, -1, 1 and 3.
			Transform c = spawn(SystemPoolType.AnimationPool, coinPrefab, pos + Vector3.right * (i - (coinCount - 1) / 2f) * coinSpace, GD.GetCoinSize(showId));
			c.GetComponent<flyObject>().showCoinTween(batteryPoints[showIndex].position, popHeight, flySpeed, showIndex, 0);
		}
		// A coin value of 0 or less shows no score text, only the flying coins.
		if (coin > 0)
		{
			Transform score = spawn(SystemPoolType.AnimationPool, scorePrefab, pos, GD.GetScoreSize(showId));
			score.GetComponent<tk2dTextMesh>().text = coin.ToString();
			score.GetComponent<flyObject>().showScoreTween(pos);
		}
	}

	public void ShowAward(int coin, int extCoin)
	{
		award.showAward(coin, extCoin);
		// The sound plays only when a SoundManager exists; the award shows either way.
		if (SoundManager.getInstance() != null)
		{
			SoundManager.getInstance().PlayCoinSound();
		}
	}

	public void PlayFishDeadParticle(Vector3 pos, string fishType)
	{
		// Every entry whose id matches plays, so duplicate ids play more than one effect. If
		// nothing matches, no effect plays, but the sound still does.
		foreach (IdWithGameObject particle in fishDeadParticles)
		{
			if (particle.id == fishType)
			{
				playParticle(particle.gameObject.transform, pos);
			}
		}
		if (SoundManager.getInstance() != null)
		{
			SoundManager.getInstance().PlayLargeFishDeadSound();
		}
	}

	public void PlayTorpedoEffect(int showIndex, TorpedoType type, Vector3 pos)
	{
		// The prefab comes from GD by torpedo level. showIndex 2 and 3 turn the effect 180
		// degrees, while 0 and 1 keep it upright.
		Transform torpedo = playParticle(GD.GetTorpedoPrefab(type), pos);
		//上方炮台的鱼雷朝下
		torpedo.localEulerAngles = new Vector3(0f, 0f, showIndex > 1 ? 180f : 0f);
		if (SoundManager.getInstance() != null)
		{
			SoundManager.getInstance().PlayTorpedoSound();
		}
	}

	public void ShowPKSoul(int showIndex, Vector3 pos, int hp, bool isPlus)
	{
		Transform soul = spawn(SystemPoolType.AnimationPool, pkSoulPrefab, pos);
		soul.GetComponent<flyObject>().showPKSoulTween(batteryPoints[showIndex].position, popHeight, flySpeed, showIndex, isPlus, hp);
	}

	/// <summary>
	/// PK技能道具从鱼身上飞向获得者的炮台
	/// </summary>
	public void ShowPKSkillItem(int showIndex, Vector3 pos, PKSkillInfo skillInfo, bool isMainUser)
	{
		Transform item = spawn(SystemPoolType.AnimationPool, pkSkillItemPrefab, pos);
		// The sprite is chosen by skillInfo.externalDropIndex, and the flight ends at the
		// receiver's battery carrying skillInfo.id.
		item.GetComponent<SpriteRenderer>().sprite = GD.GetFishItemSign(skillInfo.externalDropIndex);
		item.GetComponent<flyObject>().showPropTween(batteryPoints[showIndex].position, skillInfo.id);
	}

	/// <summary>
	/// PK技能屏幕特效从施放者的炮台飞向每个受害者的炮台（UI界面里）
	/// </summary>
	public void ShowUIPKSkillEffect(int showIndex, int[] victimIndexList, PKSkillInfo skillInfo)
	{
		Transform ui = GameCenter.UIGAME.transform;
		// One effect is spawned per victim index; an empty list shows nothing.
		foreach (int victimIndex in victimIndexList)
		{
			Transform effect = GameCenter.GetFromtoPool(SystemPoolType.UIPool, pkSkillEffectPrefabs[skillInfo.screenEffectType]);
			// The effect is parented to the UI root and given scale one, so it moves in the UI's
			// space.
			effect.parent = ui;
			// Both ends are world positions of UIGAME batteries converted into the UI root's local
			// space, so the tween runs in UI coordinates at uiFlySpeed.
			effect.localPosition = ui.InverseTransformPoint(GameCenter.UIGAME.batterys[showIndex].transform.position);
			effect.localScale = Vector3.one;
			effect.GetComponent<flyObject>().showUIPKSkillTween(ui.InverseTransformPoint(GameCenter.UIGAME.batterys[victimIndex].transform.position), popHeight, uiFlySpeed, victimIndex);
		}
	}

	private Transform spawn(SystemPoolType type, Transform prefab, Vector3 pos, float size = -1f)
	{
		Transform t = GameCenter.GetFromtoPool(type, prefab);
		t.position = pos;
		// A size above 0 gives a uniform scale, so 1.5 gives (1.5, 1.5, 1.5). The default of -1
		// falls back to the prefab's own scale.
		t.localScale = size > 0 ? Vector3.one * size : prefab.localScale;
		return t;
	}

	private Transform playParticle(Transform prefab, Vector3 pos)
	{
		Transform t = GameCenter.GetFromtoPool(SystemPoolType.ParticlePool, prefab);
		t.position = pos;
		// The prefab must have both a ParticleSystem and a UIParticle in its children, or these
		// calls throw a null reference.
		t.GetComponentInChildren<ParticleSystem>().Play();
		t.GetComponentInChildren<UIParticle>().waitPlayEnd();
		return t;
	}
}
