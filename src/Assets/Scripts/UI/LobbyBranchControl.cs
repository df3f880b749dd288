/*
 * Turns the assigned event box button on or off, as the caller asks.
 */
using UnityEngine;

/// <summary>
/// 大厅里按版本开关的部分 : 活动宝箱按钮
/// </summary>
public class LobbyBranchControl : MonoBehaviour {

    public GameObject eventBoxButton;

    public void SetEventBoxActive (bool active) {
        eventBoxButton.SetActive(active);
    }
}
