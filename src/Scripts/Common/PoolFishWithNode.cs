/*
 * Ties pool-fish data to a fish object and keeps its drop item in step. setFishInfo stores the
 * record and copies the fishStage field to the drop item's propObject. updateInfo takes a grown
 * fish's stage, rescales through FishControlWithNode, updates the propObject and refreshes the
 * sign. setItemSign shows the sign sprite that fits the fish, or hides the drop item.
 */
using UnityEngine;

public class PoolFishWithNode : MonoBehaviour
{
    FishControlWithNode FC;
    public PoolFishStage fishStage;
    public PoolFish nowPoolFish;
    public SpriteRenderer dropItem;
    propObject po;
    void Start()
    {
	
	}
	
	void Update()
    {
	
	}

    /// <summary>
    /// 用來設置魚池生成魚的資訊
    /// @ 如果魚有掉物，會修改掉物的成長階段
    /// </summary>
    /// <param name="fish">Fish.</param>
    public void setFishInfo(PoolFish fish) {
        nowPoolFish = fish;
        // If no drop item is set in the inspector, FishControl's drop item is used.
        if (dropItem == null) {
            dropItem = GetComponent<FishControl>().dropItem;
        }
        // po is kept for updateInfo to use later.
        po = dropItem.GetComponent<propObject>();
        if (po != null) {
            // This copies the component's own fishStage field, not fish.fishStage.
            po.fishStage = fishStage;
        }
    }

    /// <summary>
    /// 用來設置魚池生成魚的資訊
    /// @ 在魚成長後，可以透過這個function來修改資訊
    /// @ 如果魚有掉物，會修改掉物的成長階段
    /// </summary>
    /// <param name="fishInfo">Fish.</param>
    public void updateInfo(PoolFish fishInfo, Sprite[] itemSignList) {
        nowPoolFish = fishInfo;
        fishStage = fishInfo.fishStage;
        if (FC == null) {
            FC = this.gameObject.GetComponent<FishControlWithNode>();
        }
        FC.changeLocalScale(fishStage);
        // If neither setFishInfo nor setItemSign has run yet, po is null, so this call sets no
        // stage on the drop item.
        if (po != null) {
            po.fishStage = fishStage;
        }
        setItemSign(fishInfo, itemSignList);
    }

    public void setItemSign(PoolFish fish, Sprite[] itemSignList) {
        if (dropItem == null) {
            dropItem = GetComponent<FishControl>().dropItem;
        }
        po = dropItem.GetComponent<propObject>();
        Sprite signImg = null;
        // Earning money wins over growing: sprite 0 for earning, 1 for growing. The list needs at
        // least two sprites when the second branch is reached.
        if (fish.isCanEarnMoney) {
            signImg = itemSignList[0];
        } else if (fish.isCanGrownUp) {
            signImg = itemSignList[1];
        }
        if (signImg != null) {
            dropItem.gameObject.SetActive(true);
            dropItem.sprite = signImg;
        } else {
            dropItem.gameObject.SetActive(false);
        }
    }
}
