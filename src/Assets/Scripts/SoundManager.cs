/*
 * Central audio player, kept across scene loads and reached through the instance set in Awake.
 * Background music plays on bgMusicSource. bgEffectSource carries looping overlays (PK waiting,
 * boss warning, PK result) that pause the music, and Update restarts the music in game scenes and
 * stops or resumes it around those overlays. One-shot effects go through NGUITools.PlaySound,
 * gated by isSoundEffectAble, and the switch methods mute sources and pass the choice to
 * GameCenter.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {
	
	
	/// <summary>
	/// Each Awake overwrites this, so getInstance returns the most recently awakened manager.
	/// </summary>
	private static SoundManager instance;
	
	public AudioSource bgMusicSource;
	
	public AudioSource bgEffectSource;
	
	public AudioSource fishDeadSource;
	
	public AudioSource soundBulletSource;
	
	public AudioSource jackpotBingoSource;
	

	//lobby
	public AudioClip lobbyBgm;//lobby
	public AudioClip pkWaiting;//pk waiting
	//game
	public AudioClip[] bgMusic;//game
	public AudioClip[] fire;
	public AudioClip coin;//金币收集效果
	public AudioClip largeFishDead;
	public AudioClip warning;//boss warning
	public AudioClip[] rage;//Rage  big  sound
	public AudioClip[] torpedo;//NUKE bullet
	public AudioClip launch;//背包效果
	public AudioClip launchback;//背包效果
	//PK
	public AudioClip[] pkSkillEffect;
	public AudioClip pkHeal;
	public AudioClip pkBeHit;
	//boss sound
	public AudioClip[] bossSoundEffect;
	public AudioClip pkWin;
	public AudioClip pkLose;
	public AudioClip pkJackpot;
	public AudioClip pkJackHanabi;
    public AudioClip pkJackpotReward;
    public AudioClip pkMVP;

    /// <summary>
    /// While a boss or PK-result clip plays, Update does not pick a new game track.
    /// </summary>
    bool isBossComing = false;//是否正在播放特殊音效
    bool isPKEnd = false;
    public bool isSoundEffectAble = true;
    Coroutine hanbiCoroutine;

    public static SoundManager getInstance()
	{
		return instance;
	}
	
	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	// Use this for initialization
	void Start () 
	{
		// The music and the overlay source follow the music setting; fish deaths and the jackpot
		// loop follow the effect setting.
		bgMusicSource.mute = !GameCenter.soundMusicOn;
		bgEffectSource.mute = !GameCenter.soundMusicOn;
		
		fishDeadSource.mute = !GameCenter.soundEffectOn;
		soundBulletSource.mute = !GameCenter.soundBulletOn;

        jackpotBingoSource.mute = !GameCenter.soundEffectOn;

        NGUITools.soundVolume = GameCenter.soundEffectOn ? 1 : 0;
    }
	
	// Update is called once per frame
	void Update () {
        // In a game scene with the music stopped and no boss or PK-end overlay, Update picks the
        // first track for PK scenes or a random one otherwise. Because PlayGameBGM turns looping
        // off, a new track is picked each time one ends.
        if (GameCenter.SystemMainState == SystemStatus.Game && !bgMusicSource.isPlaying && !isBossComing && !isPKEnd)
        {
            if (GameCenter.IsPKGameScene())
            {
                bgMusicSource.clip = bgMusic[0];
            }
            else
            {
                bgMusicSource.clip = bgMusic[Random.Range(0, bgMusic.Length)];
            }
            bgMusicSource.Play();
        }
        // An overlay playing on bgEffectSource silences the music, and the music resumes on the
        // first frame after the overlay stops.
        if (bgEffectSource.isPlaying)
        {
            if (bgMusicSource.isPlaying)
            {
                bgMusicSource.Stop();
            }
        }
        else
        {
            if (!bgMusicSource.isPlaying)
            {
                bgMusicSource.Play();
            }
        }
    }
	
	//Play Background Music
	public void PlayLobbyBGM()
	{
        PKWaitingEND();
        BossSoundEffectEnd();
        // Clears the PK-end flag so Update may start game music again.
        isPKEnd = false;
        bgMusicSource.loop = true;
		bgMusicSource.clip = lobbyBgm;
		bgMusicSource.Play();
	}
	
	public void PlayGameBGM()
	{
        PKWaitingEND();
        BossSoundEffectEnd();
        isPKEnd = false;
        bgMusicSource.loop = false;
		// Stopping leaves the choice of track to Update, which starts one on the next game-scene
		// frame.
		bgMusicSource.Stop();
	}
	
	public void SetBgMusicVolum( float volum)
	{
		// A volume of zero or less disables this component, which halts Update and its automatic
		// music restarts.
		if(volum <= 0)
		{
			this.enabled = false;
		}
		else
		{
			this.enabled = true;
		}
		
		bgMusicSource.volume = volum;
	}
	
	public void SetSoundEffectVolum (float volum)
	{
	}
	
	// Sound
	public void PlayCoinSound()
    {
        if (isSoundEffectAble)
        {
            NGUITools.PlaySound(coin);
        }
	}
	
	//  Bullet collision fish 目前没有发现使用
	public void PlayCollisionSound()
	{
	}
	
	//Fire Sound
	public void PlayFireSound(AudioClip fireSound)
	{
		if (GameCenter.soundBulletOn) 
		{
				soundBulletSource.clip = fireSound;
				soundBulletSource.Play ();
		}
	}

	//Play Large Fish Dead Sound
	public void PlayLargeFishDeadSound()
    {
        if (isSoundEffectAble)
        {
            NGUITools.PlaySound(largeFishDead);
        }
    }
	//Warning Sound
	public void PlayWarningSound()
    {
        if (isSoundEffectAble)
        {
            NGUITools.PlaySound(warning);
        }
    }
	//Rage Sound
	public void PlayRageSound()
    {
        if (isSoundEffectAble)
        {
            // Every rage clip is started at the same time.
            foreach (AudioClip clip in rage)
            {
                NGUITools.PlaySound(clip);
            }
        }
    }
	
	//E Nuke Sound
	public void PlayTorpedoSound()
    {
        if (isSoundEffectAble)
        {
            NGUITools.PlaySound(torpedo[0]);
        }
    }

    //Lobby Enter Game Scene Sound
    public void PlayGotoGameSceneSound()
    {
        if (isSoundEffectAble)
        {
            NGUITools.PlaySound(launch);
        }
    }

    public void SoundMusicSwitch(bool musicOn){
		bgMusicSource.mute = !musicOn;
		bgEffectSource.mute = !musicOn;
        jackpotBingoSource.mute = !musicOn;

        GameCenter.SetSoundMusic (musicOn);
	}
	
	public void SoundEffectSwitch(bool soundEffOn)
	{
		// NGUITools.soundVolume governs the one-shot effects played through NGUITools.PlaySound.
		NGUITools.soundVolume = soundEffOn ? 1 : 0;
		
		fishDeadSource.mute = !soundEffOn;

        GameCenter.SetSoundEffect (soundEffOn);
	}

    public void SoundBulletSwitch(bool soundBulletOn)
    {
        soundBulletSource.mute = !soundBulletOn;

        GameCenter.SetSoundBullet(soundBulletOn);
    }

    public void PlayFishDeadSoundEffect(AudioClip clip)
    {
        // A new fish-death clip is dropped while one is still playing, so overlapping deaths do
        // not cut each other off.
        if (!fishDeadSource.isPlaying)
        {
            fishDeadSource.clip = clip;
            fishDeadSource.Play();
        }
    }

    public void PlayPKSkillSoundEffect(int index)
    {
        // index must lie within pkSkillEffect; a null entry is skipped.
        if (pkSkillEffect[index] != null)
        {
            NGUITools.PlaySound(pkSkillEffect[index]);
        }
    }

    public void PlayPKWaitingBGM()
    {
        bgEffectSource.clip = pkWaiting;
        bgEffectSource.loop = true;
        bgEffectSource.Play();
    }

    public void PKWaitingEND()
    {
        bgEffectSource.loop = false;
        bgEffectSource.Stop();
    }

    public void PlayPKBeHitSoundEffect()
    {
        NGUITools.PlaySound(pkBeHit);
    }

    public void PlayPKHealSoundEffect()
    {
        NGUITools.PlaySound(pkHeal);
    }

    public void PlayBossComingSoundEffect(BossType type)
    {
        isBossComing = true;
        // The boss type's integer value indexes bossSoundEffect, and isBossComing stays set until
        // BossSoundEffectEnd.
        bgEffectSource.clip = bossSoundEffect[(int)type];
        bgEffectSource.loop = true;
        bgEffectSource.Play();
    }
    public void BossSoundEffectEnd()
    {
        isBossComing = false;
        bgEffectSource.loop = false;
        bgEffectSource.Stop();
    }

    public void PlayPkMVPSoundEffect()
    {
        NGUITools.PlaySound(pkMVP);
    }

    public void PlayPKGameResult(bool win)
    {
        // isPKEnd stays set until PlayLobbyBGM or PlayGameBGM runs, which keeps Update from
        // starting game music over the result loop.
        isPKEnd = true;
        bgEffectSource.clip = win ? pkWin : pkLose;
        bgEffectSource.loop = true;
        bgEffectSource.Play();
    }
    public void PlayJackPotBingoSoundEffect(bool _on)
    {
        if (_on)
        {
            jackpotBingoSource.Play();
        }
        else
        {
            jackpotBingoSource.Stop();
        }
    }
    public void PlayJackPotSoundEffect(bool needHanbi = true)
    {
        NGUITools.PlaySound(pkJackpot);
        if (needHanbi)
        {
            // The handle is kept so that StopPlayJackPotHanbiSoundEffect can end the bursts.
            hanbiCoroutine = StartCoroutine(PlayJackPotHanbi());
        }
    }
    IEnumerator PlayJackPotHanbi()
    {
        // The bound is an integer drawn again at each check (3 or 4), so the number of bursts
        // varies, and each burst waits 1 to 2 seconds first.
        for (var i = 0; i < Random.Range(3, 5); i++)
        {
            yield return new WaitForSeconds(Random.Range(1f, 2f));
            NGUITools.PlaySound(pkJackHanabi);
        }
    }
    public void StopPlayJackPotHanbiSoundEffect()
    {
        if (hanbiCoroutine != null)
        {
            StopCoroutine(hanbiCoroutine);
            hanbiCoroutine = null;
        }
    }
    public void PlayJackPotReward()
    {
        NGUITools.PlaySound(pkJackpotReward);
    }
}
