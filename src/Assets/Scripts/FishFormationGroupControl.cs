/*
 * Builds a fish formation that rides a spline and plays scheduled pauses along it.
 * InitFishFormation destroys earlier holders and makes sure a splineMove follows the given
 * PathManager. It then creates one holder object per FishFormationGroup and fills it with fish
 * obtained through the FormationControlGetFish delegate, choosing ids and positions from the
 * group's array and range types. Update counts travel time and pauses or resumes the spline
 * according to delayList. AllFishList maps each fish's key to its FishControl so onRemove can
 * detach fish. CleanUp either removes the fish or destroys the holders, then deactivates the
 * object.
 */
using SWS;
using System.Collections.Generic;
using UnityEngine;

public class FishFormationGroupControl : MonoBehaviour
{
    public bool onTestFormation = true;

    public FishFormationGroup[] groupList;

    public PathManager path;

    public float speed;

    public float rotateSpeed;

    bool hasDelayAtTime = true;
    /// <summary>
    /// Each entry is x = seconds of travel before a pause and y = seconds the pause lasts; entries
    /// are played in order.
    /// </summary>
    public Vector2[] delayList;
    public FishFormationGroupDirection direction;

    /// <summary>
    /// Index into delayList of the next pause, or −1 once every pause has been played.
    /// </summary>
    int nowDelayAtTimeIndex;
    float nowDelayAtTimeCount;
    bool pathPaused;

    splineMove spmove;
    Dictionary<string, FishControl> AllFishList;

    List<Transform> holderList;

    bool isInit;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The counter also runs while paused. For example, with delayList {(5, 2)} the path pauses
        // once the count passes 5 and resumes once it passes 7. Subtracting y then brings the
        // count back to about 5, so later x values measure travel time only.
        if (isInit && hasDelayAtTime && nowDelayAtTimeIndex >= 0)
        {
            nowDelayAtTimeCount += Time.deltaTime;
            if (nowDelayAtTimeCount > delayList[nowDelayAtTimeIndex].x)
            {
                if (pathPaused)
                {
                    if (nowDelayAtTimeCount > (delayList[nowDelayAtTimeIndex].x + delayList[nowDelayAtTimeIndex].y))
                    {
                        spmove.Resume();
                        pathPaused = false;
                        nowDelayAtTimeCount -= delayList[nowDelayAtTimeIndex].y;
                        // After the last entry the index becomes −1, which disables this block
                        // until InitFishFormation or CleanUp set it back to 0.
                        if (nowDelayAtTimeIndex + 1 == delayList.Length)
                            nowDelayAtTimeIndex = -1;
                        else
                            nowDelayAtTimeIndex++;
                    }
                }
                else
                {
                    pathPaused = true;
                    spmove.Pause(0f);
                }
            }
        }
    }

    public void InitFishFormation(FormationControlGetFish _getFishTransform, int itemSign, bool reverse, bool onTest)
    {
        onTestFormation = onTest;
        AllFishList = new Dictionary<string, FishControl>();

        // Destroys the holders of a previous formation so a repeated call does not stack groups.
        if (holderList != null && holderList.Count > 0)
        {
            foreach (var holder in holderList)
            {
                if (holder != null)
                {
                    Destroy(holder.gameObject);
                }
            }
        }
        holderList = new List<Transform>();

        spmove = this.gameObject.GetComponent<splineMove>();
        if (spmove == null)
            spmove = this.gameObject.AddComponent<splineMove>();
        spmove.pathContainer = path;
        spmove.speed = speed;

        foreach (var g in groupList)
        {
            GameObject t = new GameObject("GroupHolder");
            t.transform.parent = this.transform;
            holderList.Add(t.transform);
            for (int i = 0; i < g.fishCount; i++)
            {
                string fishId;
                // Alternate gives A, B, A, B. CenterAlternate uses A when i % 4 is 0 or 3, giving
                // A, B, B, A, A, B, B, A. Ordered cycles through every id. Alternate and
                // CenterAlternate need at least two ids in fishIdList.
                switch (g.arrayType)
                {
                    case FishFormationGroupArrayType.Single: fishId = g.fishIdList[0]; break;
                    case FishFormationGroupArrayType.Alternate: fishId = (i % 2 == 0) ? g.fishIdList[0] : g.fishIdList[1]; break;
                    case FishFormationGroupArrayType.CenterAlternate: fishId = (i % 4 == 0 || i % 4 == 3) ? g.fishIdList[0] : g.fishIdList[1]; break;
                    case FishFormationGroupArrayType.Ordered: fishId = g.fishIdList[i % g.fishIdList.Length]; break;
                    default: fishId = g.fishIdList[0]; break;
                }
                string fry;
                // The delegate returns the fish and its key through fry, and receives onRemove so
                // the fish can report its removal back to this formation.
                Transform newFish = _getFishTransform(fishId, itemSign, out fry, onRemove);
                newFish.transform.parent = t.transform;
                FishControl fish = newFish.GetComponent<FishControl>();
                // Dictionary.Add throws if the delegate returns the same key twice.
                AllFishList.Add(fry, fish);
                switch (direction)
                {
                    // ToTop and ToBottom roll the fish ±90° about z, and reverse swaps the signs;
                    // ToLeft and ToRight keep its rotation.
                    case FishFormationGroupDirection.ToTop: newFish.transform.localEulerAngles = (reverse) ? new Vector3(0f, 0f, 90f) : new Vector3(0f, 0f, -90f); break;
                    case FishFormationGroupDirection.ToBottom: newFish.transform.localEulerAngles = (reverse) ? new Vector3(0f, 0f, -90f) : new Vector3(0f, 0f, 90f); break;
                    case FishFormationGroupDirection.ToLeft: break;
                    case FishFormationGroupDirection.ToRight: break;
                }
                // The fish's own spline mover is removed so it moves only with its holder.
                if (newFish.GetComponent<splineMove>())
                {
                    Destroy(newFish.GetComponent<splineMove>());
                }

                switch (g.rangeType)
                {
                    case FishFormationGroupRangeType.SingleLine:
                        // SingleLine fans out from the centre, alternating up and down: i = 1 sits
                        // at +d, 2 at −d, 3 at +2d and 4 at −2d.
                        if (i == 0)
                            newFish.transform.localPosition = new Vector3(0f, 0f, 0f);
                        else
                            if (i % 2 == 0)
                            newFish.transform.localPosition = new Vector3(0f, -(i / 2) * g.fishDistance, 0f);
                        else
                            newFish.transform.localPosition = new Vector3(0f, (i / 2 + 1) * g.fishDistance, 0f);
                        break;
                    case FishFormationGroupRangeType.Circle:
                        // Circle spreads fish evenly on a ring of radius fishDistance in the local
                        // y–z plane; for example, 4 fish sit at 0°, 90°, 180° and 270°.
                        float angle = (360f / g.fishCount * i * Mathf.Deg2Rad);
                        newFish.transform.localPosition = new Vector3(0f, g.fishDistance * Mathf.Cos(angle), g.fishDistance * Mathf.Sin(angle));
                        break;
                    case FishFormationGroupRangeType.Cruise:
                        // Cruise places each fish fishDistance behind the previous one along −z.
                        newFish.transform.localPosition = new Vector3(0f, 0f, -i * g.fishDistance); break;
                }
            }
        }

        nowDelayAtTimeIndex = 0;
        // The schedule is reset before the move starts, so the first pause is measured from the
        // start of the path.
        hasDelayAtTime = (delayList.Length > 0) ? true : false;
        spmove.StartMove();
        isInit = true;
    }

    public void ReachedEnd()
    {
        foreach (Transform t in holderList)
        {
            Destroy(t.gameObject);
        }
    }

    void onRemove(string fishId)
    {
        if (AllFishList.ContainsKey(fishId))
        {
            FishControl fish = AllFishList[fishId];
            // Reparents the fish under the FishPool pool so that destroying the holders later does
            // not destroy it.
            fish.transform.parent = PathologicalGames.PoolManager.Pools["FishPool"].transform;
            AllFishList.Remove(fishId);
        }
    }

    public void CleanUp()
    {
        if (!onTestFormation)
        {
            // Values are copied first so AllFishList is not being enumerated while OnRemove runs.
            // A dictionary changed during foreach throws, which matters if OnRemove leads back to
            // onRemove.
            List<FishControl> removeList = new List<FishControl>();
            foreach (KeyValuePair<string, FishControl> pair in AllFishList)
            {
                FishControl fish = pair.Value;
                removeList.Add(fish);
            }
            foreach (FishControl fish in removeList)
            {
                fish.OnRemove();
            }
        }
        else
        {
            foreach (Transform t in holderList)
            {
                Destroy(t.gameObject);
            }
        }
        // Position, rotation and schedule are reset so a later InitFishFormation can reuse this
        // object.
        isInit = false;
        spmove.Stop();
        this.transform.localPosition = Vector3.zero;
        this.transform.localEulerAngles = Vector3.zero;
        nowDelayAtTimeIndex = 0;
        nowDelayAtTimeCount = 0f;
        this.gameObject.SetActive(false);
    }
}
