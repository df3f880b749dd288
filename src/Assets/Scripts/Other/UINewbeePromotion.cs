/*
 * Shows the newbie promotion panel; opening it activates the holder and refreshes it, and a
 * refresh while hidden does nothing. A refresh sets the progress bar and fills seven sign-in rows
 * and seven mission rows from the manager's event lists.
 */
using UnityEngine;

public class UINewbeePromotion : MonoBehaviour {

    public GameObject holder;
    public GameObject buttonNewbeePromotion;//新手礼包入口按钮
    public GameObject onlyWXTip;//新手礼包入口按钮 Tip
    public UIProgressBar progress;
    public UISignItem[] signs;
    public UIMissionItem[] missions;
    public NewbeePromotionInterface newbeeInterface;

    // Use this for initialization
    void Start () {
    }

    public void UpdateNewbeePromotion() {
        if (!holder.activeSelf) {
            return;
        }
        float nowProgress = newbeeInterface.nowProgress;
        // Progress is read as a count out of 6, so a value of 3 fills half the bar.
        progress.value = nowProgress / 6;
        
        // signs, missions and both event lists must each hold at least seven entries, or the
        // indexing throws.
        for (int i=0; i<7; i++) {
            signs[i].UpdateSignItem(newbeeInterface.newbeePromotionManager.GetAllLoginEvent()[i]);
            missions[i].UpdateMissionItem(newbeeInterface.newbeePromotionManager.GetAllMissionEvent()[i]);
        }
    }

    public void ShowNewbeePromotion() {
        holder.SetActive(true);
        UpdateNewbeePromotion();
    }

    public void CloseNewbeePromotion() {
        holder.SetActive(false);
    }
}
