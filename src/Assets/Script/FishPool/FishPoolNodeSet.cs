/*
 * Holds a group of nodes and spawns fish objects that are bound to this group. The addFish
 * overloads instantiate the prefab that the fish data lookup gives for the fish's type. Each then
 * attaches a FishControlWithNode pointing back to this set, plus a component that carries the
 * fish's data. Update can also spawn fishPrefab when an inspector flag is set. getOneNode hands
 * out nodes at random, and the set stores the last index it chose so the next call avoids
 * repeating it. Node meshes are hidden at start and can be toggled back on.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishPoolNodeSet : MonoBehaviour {

    public GameObject[] myNodeList;
    public GameObject fishPrefab;
    /// <summary>
    /// -1 means no node has been chosen yet. Otherwise it holds the index into myNodeList returned
    /// by the last getOneNode call.
    /// </summary>
    private int nowIndex = -1;
    public bool addFishTrigger;
    public bool tiggerDisplay;

	// Use this for initialization
	void Start () {
        // Each node is expected to carry a MeshRenderer, since a missing one makes the next lines
        // throw. The meshes are switched off so the nodes are invisible in play.
        GameObject fishHolder = new GameObject("FishHolder");
        fishHolder.transform.parent = this.transform;
        foreach(GameObject node in myNodeList)
        {
            MeshRenderer myMeshRenderer = node.GetComponent<MeshRenderer>();
            myMeshRenderer.enabled = false;
        }
	}
	
	// Update is called once per frame
	void Update () {
	    // These are one-shot flags, normally set from the inspector. Each is cleared once handled,
	    // so its action runs a single time per toggle.
	    if(addFishTrigger)
        {
            GameObject newFish = (GameObject)Object.Instantiate(fishPrefab);
            FishControlWithNode ctrlFish = newFish.AddComponent<FishControlWithNode>();
            ctrlFish.nodeSet = this;
            addFishTrigger = false;
        }

        if(tiggerDisplay)
        {
            tiggerDisplay = false;
            foreach (GameObject node in myNodeList)
            {
                MeshRenderer myMeshRenderer = node.GetComponent<MeshRenderer>();
                myMeshRenderer.enabled = !myMeshRenderer.enabled;
            }
        }
	}

   /// <summary>
   /// Spawns the prefab registered for the fish's type and scales it for the fish's stage. It then
   /// attaches the data component with its item signs. The controller is returned so the caller can
   /// track the spawned object.
   /// </summary>
   public FishControlWithNode addFish(PoolFish fish, PoolFishShowInfo showInfo, Sprite[] itemSignList)
    {
        FishInfo info = GameCenter.GD.GetFishInfo(fish.fishType);
        GameObject targetPrefab = info.prefab;
        GameObject newFish = (GameObject)Object.Instantiate(targetPrefab);
        FishControlWithNode ctrlFish = newFish.AddComponent<FishControlWithNode>();
        ctrlFish.nodeSet = this;
        ctrlFish.setShowInfo(showInfo);
        ctrlFish.changeLocalScale(fish.fishStage);

        PoolFishWithNode infoFish = newFish.AddComponent<PoolFishWithNode>();
        infoFish.fishStage = fish.fishStage;
        infoFish.setFishInfo(fish);
        infoFish.setItemSign(fish, itemSignList);
        return ctrlFish;
    }


    /// <summary>
    /// Same as the PoolFish overload, except the scale is always PoolFishStage.Old. The PoundFish
    /// itself is stored on a PoundFishWithNode, which is what click handling reads back later.
    /// </summary>
    public FishControlWithNode addFish(PoundFish fish, PoolFishShowInfo showInfo)
    {
        FishInfo info = GameCenter.GD.GetFishInfo(fish.fishType);
        GameObject targetPrefab = info.prefab;
        GameObject newFish = (GameObject)Object.Instantiate(targetPrefab);
        FishControlWithNode ctrlFish = newFish.AddComponent<FishControlWithNode>();
        ctrlFish.nodeSet = this;
        ctrlFish.setShowInfo(showInfo);
        ctrlFish.changeLocalScale(PoolFishStage.Old);

        PoundFishWithNode infoFish = newFish.AddComponent<PoundFishWithNode>();
        infoFish.nowPoundFish = fish;
        return ctrlFish;
    }

    public GameObject getOneNode()
    {
        if (myNodeList.Length == 0)
        {
            return null;
        }
        // The first call may pick any node. Random.Range with int arguments excludes the upper
        // bound, so the result is 0 to Length-1.
        if (nowIndex == -1)
        {
            nowIndex = Random.Range(0, myNodeList.Length);
        }
        else
        {
            // Later calls choose among every index except the current one. With 3 nodes and
            // nowIndex 1, the pick comes from {0, 2}. With a single node the list is empty, so the
            // same node is returned again.
            List<int> canSelect = new List<int>();
            for (int i = 0; i < myNodeList.Length; i++)
            {
                if (nowIndex != i)
                {
                    canSelect.Add(i);
                }
            }
            int[] arr = canSelect.ToArray();
            if (arr.Length > 0)
            {
                nowIndex = arr[Random.Range(0, arr.Length)];
            }
        }
        return myNodeList[nowIndex];
    }
}
