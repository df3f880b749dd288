using UnityEngine;

[System.Serializable]
public class FireStatus {
	/// <summary>
	/// 当前火炎等级
	/// </summary>
	public TorpedoType torpedoType = TorpedoType.Level1;
	/// <summary>
	/// 射击速率
	/// 通过火炉等级计算得到
	/// </summary>
	public float fireRate = 4f;
	/// <summary>
	/// 下一次射击炮弹类型
	/// </summary>
	public FireAmmoType nextShoot;
	/// <summary>
	/// 是否自动发炎
	/// </summary>
	public bool isAutoFire;
	/// <summary>
	/// 是否锁定鱼
	/// </summary>
	public bool isLockFish;
	/// <summary>
	/// Id of the locked fish; read together with isLockFish.
	/// </summary>
	public string lockFishId;
	/// <summary>
	/// 是否吸引模式
	/// </summary>
	public bool isRageFire;
	/// <summary>
	/// 是否钻石状态
	/// </summary>
	public bool isDiamondFire;


	public float rageDuration;
	public float lockDuration;
	public float autoDuration;
	public float diamondDuration;

    /// <summary>
    /// pk模式 当前玩家是否死亡
    /// </summary>
    public bool isPKUserDead = false;
    /// <summary>
    /// Starts at -1 until a PK index is assigned.
    /// </summary>
    public int nowUserPKIndex = -1;
}
