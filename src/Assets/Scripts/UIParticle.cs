/*
 * Returns a pooled UI particle to the particle pool once it has finished. waitPlayEnd starts each
 * Delay in delays, waits waitTime seconds, then polls every frame until target stops playing
 * before handing this transform back to the pool.
 */
using PathologicalGames;
using System.Collections;
using UnityEngine;

public class UIParticle : MonoBehaviour
{
	public ParticleSystem target;
	public float delayTime;
	public float waitTime;
	public Delay[] delays;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnDespawned()
	{
	}

	public void waitPlayEnd()
	{
		Delay[] array = this.delays;
		for (int i = 0; i < array.Length; i++)
		{
			Delay delay = array[i];
			delay.EffectStart();
		}
		base.StartCoroutine(this.wait());
	}

	private IEnumerator wait()
	{
		yield return new WaitForSeconds(this.waitTime);
		while (this.target.isPlaying)
		{
			yield return null;
		}
		GameCenter.PutIntoPool(SystemPoolType.ParticlePool, base.transform);
		yield break;
	}
}
