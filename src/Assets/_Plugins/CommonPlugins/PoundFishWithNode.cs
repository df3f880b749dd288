/*
 * Holds the latest PoundFish record given through updateInfo.
 */
using UnityEngine;

public class PoundFishWithNode : MonoBehaviour {
    public PoundFish nowPoundFish;

	void Start () {
	
	}

	void Update () {
	
	}

    public void updateInfo(PoundFish info) {
        nowPoundFish = info;
    }
}
