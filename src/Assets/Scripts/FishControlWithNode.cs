/*
 * Moves one pooled fish between the nodes of a FishPoolNodeSet and animates its scale. Start puts
 * the fish on a first node and starts two timers that reschedule themselves: one may pause the
 * fish and one may speed it up. Each frame, Update either picks a new node or steers toward the
 * current one. A new target is taken when the fish comes within distanceWatch or when a 5–10
 * second timer fires, whichever comes first. Speed, damping and stage sizes come from the
 * PoolFishShowInfo given to setShowInfo, which must be called before the timers fire or a stage is
 * applied.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using System;

public class FishControlWithNode : MonoBehaviour
{

    public FishPoolNodeSet nodeSet;

    public float FishDamping = 3.0f;
    public float FishSpeed = 5.0f;
    public float distanceWatch = 0.5f;

    Vector3 nowTarget;
    bool needTarget = true;

    public PoolFishMotionType motionType;

    /// <summary>
    /// Frame counts for a size change: frames below x overshoot toward the new size, frames below y
    /// settle back, and the next frame snaps to the exact size; z is not read.
    /// </summary>
    Vector3 sizeChangeCount = new Vector3(20f, 25f, 30f);
    int changeSizeCount = 0;
    Vector3 sizeTarget;
    bool isOnChangeSize = false;
    /// <summary>
    /// In each of these three vectors x holds the default value, y the Lazy value and z the Active
    /// value. Duration is the seconds between stop checks, Ratio is the roll a fish must beat to
    /// stop, and Length is the seconds a stop lasts.
    /// </summary>
    Vector3 motionStopDuration = new Vector3(30f, 10f, 60f);
    Vector3 motionStopRatio = new Vector3(0.5f, 0.3f, 0.7f);
    Vector3 motionStopLength = new Vector3(2f, 10f, 1f);

    public PoolFishShowInfo showInfo;

    propObject po;

    Vector3 lastPosition;

    /// <summary>
    /// Kept so findTarget can cancel the pending retarget timer before starting a new one.
    /// </summary>
    Coroutine getNewNodeCoroutine;


    void Start()
    {
        findTarget();
        // Places the fish on its first node at once instead of swimming there.
        transform.position = nowTarget;	
        StartCoroutine(corCheckMotion(UnityEngine.Random.Range(3f, 10f)));
        StartCoroutine(corCheckSpeedUp(UnityEngine.Random.Range(3f, 10f)));

    }

    void Update()
    {
        if (needTarget)
            findTarget();
        else
            followPath();

        if (isOnChangeSize)
            onChangeSize();
    }

    public void setShowInfo(PoolFishShowInfo fishInfo)
    {
        showInfo = fishInfo;

        motionType = fishInfo.motionType;
        FishSpeed = fishInfo.speed;
        FishDamping = fishInfo.dampingValue;
        distanceWatch = fishInfo.distanceWatch;
    }

    public void setLocalScale(PoolFishStage s)
    {
        float scale = getLocalScale(s);
        transform.localScale = new Vector3(scale, scale, scale);
    }

    public void changeLocalScale(PoolFishStage s)
    {
        float scale = getLocalScale(s);
        // Only x is compared because scale is always set uniformly here.
        if (scale != transform.localScale.x)
            onActionChangeSize(scale);
    }

    float getLocalScale(PoolFishStage s)
    {
        float scale = transform.localScale.x;
        switch (s)
        {
            case PoolFishStage.Baby: scale = showInfo.sizeOnBaby; break;
            case PoolFishStage.Adult: scale = showInfo.sizeOnAdult; break;
            case PoolFishStage.Old: scale = showInfo.sizeOnOld; break;
        }
        return scale;
    }

    void onCheckStop()
    {
        float ratio = motionStopRatio.x;
        float duration = motionStopDuration.x;
        float length = motionStopLength.x;

        switch (motionType)
        {
            case PoolFishMotionType.Lazy:
                ratio = motionStopRatio.y;
                duration = motionStopDuration.y;
                length = motionStopLength.y;
                break;
            case PoolFishMotionType.Active:
                ratio = motionStopRatio.z;
                duration = motionStopDuration.z;
                length = motionStopLength.z;
                break;
        }

        // A fish stops only on a roll above ratio, so the chance to stop is 1 − ratio: 50% by
        // default, 70% for Lazy and 30% for Active.
        if (UnityEngine.Random.Range(0f, 1f) > ratio)
        {
            FishSpeed = 0;
            StartCoroutine(corResumeMotion(UnityEngine.Random.Range(length * 0.7f, length * 1.5f)));
        }

        // Rescheduled whether or not the fish stopped, so the check keeps repeating; for example,
        // Lazy fish check every 7 to 15 seconds.
        StartCoroutine(corCheckMotion(UnityEngine.Random.Range(duration * 0.7f, duration * 1.5f)));
    }

    void onCheckSpeedup()
    {
        // If the fish is not Active when this fires, nothing is rescheduled and speed-ups stop for
        // good.
        if (motionType == PoolFishMotionType.Active)
        {
            // Multiplies the current speed, so if a stop has set it to 0 this has no effect until
            // corResumeMotion restores showInfo.speed.
            FishSpeed *= UnityEngine.Random.Range(1.5f, 3f);
            StartCoroutine(corResumeMotion(UnityEngine.Random.Range(3.5f, 7.5f)));
            StartCoroutine(corCheckSpeedUp(UnityEngine.Random.Range(7f, 15f)));
        }
    }

    IEnumerator corResumeMotion(float time)
    {
        yield return new WaitForSeconds(time);
        // Restores the base speed from showInfo, ending whichever stop or speed-up is running at
        // that moment.
        FishSpeed = showInfo.speed;
    }

    IEnumerator corCheckMotion(float time)
    {
        yield return new WaitForSeconds(time);
        onCheckStop();
    }

    IEnumerator corCheckSpeedUp(float time)
    {
        yield return new WaitForSeconds(time);
        onCheckSpeedup();
    }

    IEnumerator corCheckNeedTarget(float time)
    {
        yield return new WaitForSeconds(time);
        needTarget = true;
    }

    void onChangeSize()
    {
        // Worked example from scale 1 to 2: the x steps add 0.075 for 20 frames, reaching 2.5. The
        // y steps subtract 0.025 for 5 frames, reaching 2.375. The last branch then snaps to 2.
        if (changeSizeCount < sizeChangeCount.x)
        {
            transform.localScale += new Vector3(sizeTarget.x, sizeTarget.x, sizeTarget.x);
        }
        else if (changeSizeCount < sizeChangeCount.y)
        {
            transform.localScale += new Vector3(sizeTarget.y, sizeTarget.y, sizeTarget.y);
        }
        else
        {
            transform.localScale = new Vector3(sizeTarget.z, sizeTarget.z, sizeTarget.z);
            isOnChangeSize = false;
        }

        changeSizeCount += 1;
    }

    void onActionChangeSize(float newSize)
    {
        changeSizeCount = 0;
        float scaleRange = newSize - transform.localScale.x;
        // The overshoot spreads 150% of the change over sizeChangeCount.x frames. The settle step
        // uses the same divisor but lasts only y − x = 5 frames, so it takes back 12.5% of the
        // change before the snap.
        sizeTarget.x = scaleRange * 1.5f / sizeChangeCount.x;
        sizeTarget.y = -scaleRange * 0.5f / sizeChangeCount.x;
        sizeTarget.z = newSize;
        isOnChangeSize = true;
    }

    void followPath()
    {
        if (nowTarget - transform.position != Vector3.zero)
        {
            Quaternion rotation = Quaternion.LookRotation(nowTarget - transform.position);
            // In about one frame in five the turn rate is multiplied by 2 to 5, giving occasional
            // sharp turns.
            float damping = (UnityEngine.Random.Range(0f, 1f) > 0.8f) ? FishDamping * UnityEngine.Random.Range(2.0f, 5.0f) : FishDamping;
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
        }
        // Distance is measured before this frame's move, so arrival is noticed at most one frame
        // late.
        float distance = Vector3.Distance(transform.position, nowTarget);
        // The fish moves along its facing, not straight at the target, so it swims in arcs while
        // turning.
        transform.position += FishSpeed * transform.forward * Time.deltaTime;
        if (distance < distanceWatch)
        {
            needTarget = true;
        }
    }

    void findTarget()
    {

        if (getNewNodeCoroutine != null)
            StopCoroutine(getNewNodeCoroutine);

        nowTarget = nodeSet.getOneNode().transform.position;
        needTarget = false;
        // Forces a retarget after 5–10 seconds even if the node is never reached.
        getNewNodeCoroutine = StartCoroutine(corCheckNeedTarget(UnityEngine.Random.Range(5f, 10f)));
    }
}
