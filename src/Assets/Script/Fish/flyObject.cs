/*
 * Plays one-shot fly-out animations on pooled objects: coins, diamonds, souls, missiles, UI
 * skills, scores and props. Each show method queues iTween or NGUI tweens on this object and names
 * a callback, which iTween sends as a message to this object when the last tween ends. The end
 * callbacks here, apart from popTweenEnd and fadeUpdate, go through putIntoPool. putIntoPool may
 * play an effect and a sound where the object stopped, then hands it back to a pool. Tween
 * positions are evaluated when the show method is called, so the object must already sit at its
 * start point.
 */
using UnityEngine;
using PathologicalGames;

public class flyObject : MonoBehaviour 
{
	/// <summary>
	/// Optional particle prefab spawned from ParticlePool where the object ends; null skips both
	/// the effect and the sound.
	/// </summary>
	public Transform endEffect;
    /// <summary>
    /// Played only as part of playEndEffect, so it is never heard when endEffect is null.
    /// </summary>
    public AudioClip endSoundEffect;
	
	/// <summary>
	/// Queues the whole timeline at once by delays. The object grows in from a tenth of its scale
	/// over 2*scaleTw and rises popHeight then falls back, one scaleTw each. It bounces 2.5 units
	/// up and down in 0.15s each way, then flies a curve to destPos from 2*scaleTw+0.35. Type 0
	/// ends in coinTweenEnd, any other type in diamondTweenEnd.
	/// </summary>
	public void showCoinTween(Vector3 destPos, float popHeight, float flySpeed, int deskIndex, int type)
	{
		// Seconds per pop phase grow with height: popHeight 30 gives 1s, so the flight starts at
		// 2.35s.
		float scaleTw = popHeight / 30f;
		// Flight time is this distance divided by flySpeed, so flySpeed must be nonzero.
		float distTw = Vector3.Distance(destPos, this.transform.position);
		Vector3 upVector = Vector3.up;

        iTween.ScaleFrom(this.gameObject,iTween.Hash("scale",Vector3.one / 10f, "time",2f * scaleTw, "easetype",iTween.EaseType.easeInOutSine));
        iTween.MoveTo(this.gameObject,iTween.Hash("position",this.transform.position + upVector * popHeight, "time",scaleTw, "easetype",iTween.EaseType.easeOutSine));
        // Returns to the position captured at call time, because every argument is evaluated
        // before any tween moves the object.
        iTween.MoveTo(this.gameObject,iTween.Hash("position",this.transform.position, "time",scaleTw, "delay",scaleTw, "easetype",iTween.EaseType.easeInSine));
        iTween.MoveTo(this.gameObject,iTween.Hash("position",this.transform.position + upVector * 2.5f, "time",0.15f, "delay",2f * scaleTw, "easetype",iTween.EaseType.easeOutSine));

        // Curve control point starts at the midpoint and is pulled 70% of the way toward destPos
        // on x; e.g. start x 0, dest x 10 gives mid 5 and control x 8.5.
        Vector3 pos = (this.transform.position + destPos) / 2f;
        if (type == 0)
        {
            // Only type 0 gets popTweenEnd, fired when the bounce lands, before the flight begins.
            iTween.MoveTo(this.gameObject,iTween.Hash("position",this.transform.position, "time",0.15f, "delay",2f * scaleTw + 0.15f, 
                                                      "easetype",iTween.EaseType.easeInSine,
                                                      "oncomplete","popTweenEnd"));
            pos += 0.7f * Vector3.right * (destPos.x - pos.x);
        }
        else
        {
            iTween.MoveTo(this.gameObject,iTween.Hash("position",this.transform.position, "time",0.15f, "delay",2f* scaleTw + 0.15f, 
                                                      "easetype",iTween.EaseType.easeInSine));
            pos += 0.7f * Vector3.right * (destPos.x - pos.x);
        }
		
		// Bends the curve by 70% of the remaining y gap, downward for deskIndex above 1 and upward
		// otherwise; e.g. start y 0, dest y 10 gives mid 5, gap 5, control y 8.5 or 1.5.
		float absOffset = Mathf.Abs(destPos.y - pos.y);
		pos += 0.7f * Vector3.up * (deskIndex > 1 ? -absOffset : absOffset);
        // The path runs start, control point, destPos; deskIndex is forwarded to the end callback.
        iTween.MoveTo(this.gameObject,iTween.Hash("position",destPos, "time",distTw / flySpeed, 
                                                  "delay",2f * scaleTw + 0.35f, "path",new Vector3[]{this.transform.position,pos,destPos}, 
                                                  "easetype",iTween.EaseType.easeInSine,
                                                  "oncomplete",type==0 ? "coinTweenEnd" : "diamondTweenEnd", "oncompleteparams" , deskIndex));
	}
	
	/// <summary>
	/// Same curve as showCoinTween but shorter: grow and rise take popHeight/50 seconds with no
	/// fall or bounce. The flight starts after a fixed 0.35s whatever popHeight is, so it can begin
	/// before the rise ends. plus is handed to soulTweenEnd.
	/// </summary>
	public void showPKSoulTween(Vector3 destPos, float popHeight, float flySpeed, int deskIndex, bool plus, int hp)
	{
		float scaleTw = popHeight / 50f;
		float distTw = Vector3.Distance(destPos, this.transform.position);
		Vector3 upVector = Vector3.up;
		
		iTween.ScaleFrom(this.gameObject,iTween.Hash("scale",Vector3.one / 10f, "time",1f * scaleTw, "easetype",iTween.EaseType.easeInOutSine));
        iTween.MoveTo(this.gameObject,iTween.Hash("position",this.transform.position + upVector * popHeight, "time",scaleTw, "easetype",iTween.EaseType.easeOutSine));

		Vector3 pos = (this.transform.position + destPos) / 2f;
		pos += 0.7f * Vector3.right * (destPos.x - pos.x);
		
		float absOffset = Mathf.Abs(destPos.y - pos.y);
		pos += 0.7f * Vector3.up * (deskIndex > 1 ? -absOffset : absOffset);
        // The path's first point is the call-time position, not the risen one.
        iTween.MoveTo(this.gameObject,iTween.Hash("position",destPos, "time",distTw / flySpeed, 
                                                  "delay",0f * scaleTw + 0.35f, "path",new Vector3[]{this.transform.position,pos,destPos}, 
                                                  "easetype",iTween.EaseType.easeInSine,
                                                  "oncomplete","soulTweenEnd", "oncompleteparams" , plus));
	}

	/// <summary>
	/// Same timing and curve as showPKSoulTween; it finishes by sending missileTweenEnd with no
	/// parameter.
	/// </summary>
	public void showPKMissileTween(Vector3 destPos, float popHeight, float flySpeed, int deskIndex)
	{
        float scaleTw = popHeight / 50f;
		float distTw = Vector3.Distance(destPos, this.transform.position);
		Vector3 upVector = Vector3.up;
		
		iTween.ScaleFrom(this.gameObject,iTween.Hash("scale",Vector3.one / 10f, "time",1f * scaleTw, "easetype",iTween.EaseType.easeInOutSine));
        iTween.MoveTo(this.gameObject, iTween.Hash("position", this.transform.position + upVector * popHeight, "time", scaleTw, "easetype", iTween.EaseType.easeOutSine));
		
		Vector3 pos = (this.transform.position + destPos) / 2f;
		pos += 0.7f * Vector3.right * (destPos.x - pos.x);
		
		float absOffset = Mathf.Abs(destPos.y - pos.y);
		pos += 0.7f * Vector3.up * (deskIndex > 1 ? -absOffset : absOffset);
        iTween.MoveTo(this.gameObject,iTween.Hash("position",destPos, "time",distTw / flySpeed, 
                                                  "delay",0f * scaleTw + 0.35f, "path",new Vector3[]{this.transform.position,pos,destPos}, 
                                                  "easetype",iTween.EaseType.easeInSine,
                                                  "oncomplete","missileTweenEnd"));
	}

	/// <summary>
	/// Distance is measured from localPosition, so destPos is in the parent's space, and NGUI's
	/// TweenPosition moves the object in a straight line. popHeight only sets the grow-in time.
	/// </summary>
	public void showUIPKSkillTween(Vector3 destPos, float popHeight, float flySpeed, int deskIndex)
	{
		float scaleTw = popHeight / 50f;
		float distTw = Vector3.Distance(destPos, this.transform.localPosition);
		Vector3 upVector = Vector3.up;
		
		iTween.ScaleFrom(this.gameObject,iTween.Hash("scale",Vector3.one / 10f, "time",1f * scaleTw, "easetype",iTween.EaseType.easeInOutSine));

        TweenPosition.Begin(this.gameObject, distTw / flySpeed, destPos);
        // Completion comes from a timer 0.1s after the move's duration, not from a tween callback.
        this.Invoke("skillScreenEffectTweenEnd", distTw / flySpeed + 0.1f);
	}

	/// <summary>
	/// The label scales in over 0.7s, then after a 1.5s delay fadeUpdate drives its alpha from 1 to
	/// 0 over 0.7s; a tk2dTextMesh on this object is needed.
	/// </summary>
	public void showScoreTween(Vector3 destPos)
	{
        iTween.ScaleFrom(this.gameObject,iTween.Hash("scale",Vector3.one / 10f, "time",0.7f, "easetype",iTween.EaseType.easeInOutSine));
        iTween.ValueTo(this.gameObject,iTween.Hash("from",1, "to",0, "time",0.7f, "delay",1.5f, 
                                                   "onupdate","fadeUpdate", "onupdatetarget", this.gameObject, 
                                                   "oncomplete","fadeEnd"));
	}

    /// <summary>
    /// Listed ids are multiplied to three times their scale and keep that size. Any other id, null
    /// included, doubles and then halves from 1s while flying. The move to destPos starts at 1s,
    /// lasts 0.5s and passes id to propTweenEnd.
    /// </summary>
    public void showPropTween(Vector3 destPos, string id = null)
    {
        if(id == "TICKET_PK_ENTRY" || id == "TICKET_PK_FRAG" || id == "VOUCHER" || id == "FRY_E" || id == "FRY_F" || id == "FRY_G")
            iTween.ScaleBy(this.gameObject,iTween.Hash("amount",Vector3.one * 3f, "time",0.5f, "easetype",iTween.EaseType.easeInOutSine));
        else
        {
            iTween.ScaleBy(this.gameObject,iTween.Hash("amount",Vector3.one * 2f, "time",0.5f, "easetype",iTween.EaseType.easeInOutSine));
            // Halving after doubling brings back the scale the object had when the call was made.
            iTween.ScaleBy(this.gameObject,iTween.Hash("amount",Vector3.one / 2f, "time",0.5f, "delay",1f, "easetype",iTween.EaseType.easeInOutSine));
        }
        
        iTween.MoveTo(this.gameObject,iTween.Hash("position",destPos, "time",0.5f, "delay",1, 
                                                  "easetype",iTween.EaseType.easeInSine,
                                                  "oncomplete",  "propTweenEnd", "oncompleteparams" , id));
    }
    
    /// <summary>
    /// Stops the frame animation and shows the coin4 sprite for the flight; needs
    /// tk2dSpriteAnimator and tk2dSprite on this object.
    /// </summary>
    void popTweenEnd()
    {
        ((Transform)this.transform).GetComponent<tk2dSpriteAnimator>().Stop();
        ((Transform)this.transform).GetComponent<tk2dSprite>().SetSprite("coin4");
    }
    
    void coinTweenEnd(int deskIndex)
    {
        // The sprite is reset after pooling so a reused coin shows coin1 instead of the coin4 set
        // by popTweenEnd.
        putIntoPool();
        ((Transform)this.transform).GetComponent<tk2dSprite>().SetSprite("coin1");
    }

	void diamondTweenEnd(int deskIndex)
	{
		putIntoPool();
	}

    void propTweenEnd(string id)
    {
        putIntoPool();
    }
    
    void soulTweenEnd(bool plus)
    {
        putIntoPool();
    }
    
    void skillScreenEffectTweenEnd()
    {
        // UI objects go back to UIPool rather than AnimationPool.
        putIntoPool(SystemPoolType.UIPool);
    }

    void fadeEnd()
    {
        // fadeUpdate leaves alpha at 0, so it is restored before pooling or a reused label would
        // stay invisible.
        tk2dTextMesh textMesh = this.GetComponent<tk2dTextMesh>();
        this.GetComponent<tk2dTextMesh>().color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 1);
        putIntoPool();
    }
    
    void fadeUpdate(float value)
    {
        // value runs from 1 down to 0; only alpha changes, RGB is kept.
        tk2dTextMesh textMesh = this.GetComponent<tk2dTextMesh>();
        this.GetComponent<tk2dTextMesh>().color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, value);
    }
    
    void putIntoPool()
    {
        // The effect is spawned before the object is returned, so it uses the object's final
        // position.
        if(endEffect != null)
        {
            playEndEffect();
        }
        
        GameCenter.PutIntoPool(SystemPoolType.AnimationPool, this.transform);
    }
    
    void putIntoPool(SystemPoolType type)
    {
        if(endEffect != null)
        {
            playEndEffect();
        }
        
        GameCenter.PutIntoPool(type, this.transform);
    }
    
    void playEndEffect()
    {
        if(endSoundEffect != null)
        {
            NGUITools.PlaySound(endSoundEffect);
        }

        // The spawned prefab needs a ParticleSystem and a UIParticle in its hierarchy, or the
        // calls below throw.
        Transform effect = PoolManager.Pools["ParticlePool"].Spawn(endEffect);
        effect.position = transform.position;
        effect.GetComponentInChildren<ParticleSystem>().Play();
        effect.GetComponentInChildren<UIParticle>().waitPlayEnd();
    }
}
