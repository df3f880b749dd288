/*
 * Moves background objects with device tilt. Start records where each bgList target begins. Each
 * FixedUpdate passes the x and y acceleration through two filters and places each target at its
 * recorded spot plus distanceMax times the filtered value. A second set, formationBgList, can
 * stand in for the first: changeActivity shows one set and hides the other, and it runs on
 * ChangeBackground or when the testFormationChange inspector flag is set.
 */
using UnityEngine;
using System.Collections;
using Zalretec;

/* 描述: 節點重力背景
 * @ 控制 節點上的 背景物件 在  重力影響下 回傳
 *   
 * 使用方法: 
 * 1. 將此物件掛在 節點或Prefab上
 * 2. 將所有要被重力影響的背景物件塞入bg List內
 *    - 其他數值看 GravityBGInfo
 * 
 * Update: 2016/3/18
 * Version : 1.0
 */

public class GravityBacakgroundControl : MonoBehaviour {
    public bool keepAlive;
    LowPassFilter filterX;
    LowPassFilter filterY;
    public GravityBGInfo[] bgList;
    public bool isUseFormationBackground;
    public GravityBGInfo[] formationBgList;
    public bool isFormation;
    public bool testFormationChange;
    Vector3[] basePositions;


    void Awake() {

    }

    void Start ()
    {
        filterX = new LowPassFilter(0.2f);
        filterY = new LowPassFilter(0.2f);
        // basePositions lines up index by index with bgList and is filled only once, so bgList
        // must keep its length after Start.
        basePositions = new Vector3[bgList.Length];
        for (int i = 0; i < bgList.Length; i++) {
            basePositions[i] = bgList[i].target.transform.position;
        }
        if (isUseFormationBackground) {
            // Applies the starting isFormation state before the first frame.
            changeActivity();
        }
    }
    void Update() {
        // The flag is cleared at once, so setting it flips the background exactly once.
        if (testFormationChange) {
            testFormationChange = false;
            ChangeBackground(!isFormation);
        }
    }

    void FixedUpdate() {
        // Example: with distanceMax (2, 1), filtered x 0.5 and y -0.3, a target based at (0, 0, 5)
        // is placed at (1, -0.3, 5).
        float x = filterX.NextStep(Time.deltaTime, Input.acceleration.x);
        float y = filterY.NextStep(Time.deltaTime, Input.acceleration.y);
        if (bgList.Length > 0) {
            for (int i = 0; i < bgList.Length; i++) {
                GravityBGInfo bg = bgList[i];
                Vector3 place = basePositions[i];
                bg.target.transform.position =new Vector3( place.x + bg.distanceMax.x * x, place.y + bg.distanceMax.y * y,place.z);
            }
        }
    }


    public void ChangeBackground(bool toFormation) {
        isFormation = toFormation;
        changeActivity();
    }

    /// <summary>
    /// Calls callback after waitSeconds of scaled game time when run as a coroutine.
    /// </summary>
    IEnumerator delayJob(float waitSeconds, System.Action callback) {
        yield return new WaitForSeconds(waitSeconds);
        callback();
    }

    void changeActivity() {
        // With no formation set, a switch to formation does nothing, so the normal set stays
        // visible.
        if (isFormation && formationBgList.Length == 0) {
            return;
        }
        foreach (GravityBGInfo bg in bgList) {
            bg.target.SetActive(!isFormation);
        }
        if (formationBgList.Length > 0) {
            foreach (GravityBGInfo bg in formationBgList) {
                bg.target.SetActive(isFormation);
            }
        }
    }

}

[System.Serializable]
public class GravityBGInfo {
    public GameObject target;
    public float speedMax;
    /// <summary>
    /// Offset per axis at a filtered acceleration of 1; negative acceleration moves the other way.
    /// </summary>
    public Vector2 distanceMax;
}
