/*
 * Raises the render queue of this object's and its direct children's materials to 3500, after the
 * default transparent queue of 3000. It can also return the object to the particle pool once its
 * effect has finished playing.
 */
using UnityEngine;
using System.Collections;

public class aboveUIParticle : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(gameObject.GetComponent<Renderer>() != null)
		gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = 3500;
		
		// Only direct children are covered, not deeper descendants.
		for(int i=0;i < gameObject.transform.childCount;i++){
			if(gameObject.transform.GetChild(i).GetComponent<Renderer>() != null)
			gameObject.transform.GetChild(i).GetComponent<Renderer>().sharedMaterial.renderQueue = 3500;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void waitPlayEnd(float time){
		StartCoroutine (wait (time));
	}

	IEnumerator wait(float time)
	{

		// Waits the given time first, then polls each frame until the ParticleSystem on this
		// object stops, and only then pools it.
		yield return new WaitForSeconds (time);
		while(GetComponent<ParticleSystem>().isPlaying)
		{
			yield return null;
		}

		GameCenter.PutIntoPool (SystemPoolType.ParticlePool,transform);
	}
}
