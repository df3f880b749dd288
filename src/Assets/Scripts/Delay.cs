using UnityEngine;

/// <summary>
/// 特效延迟播放 : EffectStart 后等 delayTime 秒再播放这个物体上的粒子
/// </summary>
public class Delay : MonoBehaviour
{
	public float delayTime;

	/// <summary>
	/// Stopping first and cancelling any pending call means a repeated EffectStart restarts the
	/// countdown instead of playing twice.
	/// </summary>
	public void EffectStart()
	{
		base.GetComponent<ParticleSystem>().Stop();
		// Invoke looks the method up by its string name, so renaming play makes these calls
		// silently do nothing.
		base.CancelInvoke("play");
		base.Invoke("play", this.delayTime);
	}

	private void play()
	{
		base.GetComponent<ParticleSystem>().Play();
	}
}
