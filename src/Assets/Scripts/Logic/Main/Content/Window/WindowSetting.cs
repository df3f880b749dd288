/*
 * Sets the three sound switches from GameCenter's flags and forwards toggle changes to
 * SoundManager. It also opens and closes a book panel and applies a screen resolution picked from
 * a popup list. StringToAnyTypeArray splits a string on one character and converts each piece to
 * the requested type.
 */
using UnityEngine;
using System;

public class WindowSetting : MonoBehaviour
{
    public UIToggle musicTog;
    public UIToggle soundEffTog;
    public UIToggle soundBulletTog;

    public UIPopupList popList;
    public UIToggle fullScreenTog;

    public GameObject musicSwitch;
    public GameObject soundEffectSwitch;
    public GameObject soundBulletSwitch;
    
    public GameObject windowBook;

	// Use this for initialization
	void Start () 
    {
        // Each knob starts at x 60 when its sound is on and -60 when off, and its tween endpoints
        // are negated when off. For example, an off music switch has both from and to multiplied
        // by -1.
        musicSwitch.transform.localPosition = GameCenter.soundMusicOn ? new Vector3(60, 0, 0) : new Vector3(-60, 0, 0);
        musicSwitch.GetComponent<TweenPosition>().from *= (GameCenter.soundMusicOn ? 1 : -1);
        musicSwitch.GetComponent<TweenPosition>().to *= (GameCenter.soundMusicOn ? 1 : -1);

        soundEffectSwitch.transform.localPosition = GameCenter.soundEffectOn ? new Vector3(60, 0, 0) : new Vector3(-60, 0, 0);
        soundEffectSwitch.GetComponent<TweenPosition>().from *= (GameCenter.soundEffectOn ? 1 : -1);
        soundEffectSwitch.GetComponent<TweenPosition>().to *= (GameCenter.soundEffectOn ? 1 : -1);

        soundBulletSwitch.transform.localPosition = GameCenter.soundBulletOn ? new Vector3(60, 0, 0) : new Vector3(-60, 0, 0);
        soundBulletSwitch.GetComponent<TweenPosition>().from *= (GameCenter.soundBulletOn ? 1 : -1);
        soundBulletSwitch.GetComponent<TweenPosition>().to *= (GameCenter.soundBulletOn ? 1 : -1);

        //------------App端使用-----------------//
        //屏幕尺寸设置
        if (popList != null)
        {
            // The resolution list and full-screen toggle are shown only when they are assigned.
            popList.gameObject.SetActive(true);
        }

        //全屏开关设置
        if (fullScreenTog != null)
        {
            fullScreenTog.gameObject.SetActive(true);
        }
	}

    /// <summary>
    /// Passes the toggle state straight to SoundManager; the effect and bullet handlers below do
    /// the same for their sounds.
    /// </summary>
    public void SwitchMusicChange()
    {
        if (musicTog.value)
        {
            SoundManager.getInstance().SoundMusicSwitch(true);
        }
        else
        {
            SoundManager.getInstance().SoundMusicSwitch(false);
        }
    }

    public void SwitchSoundEffectChange()
    {
        if (soundEffTog.value)
        {
            SoundManager.getInstance().SoundEffectSwitch(true);
        }
        else
        {
            SoundManager.getInstance().SoundEffectSwitch(false);
        }
    }

    public void SwitchSoundBulletChange()
    {
        if (soundBulletTog.value)
        {
            SoundManager.getInstance().SoundBulletSwitch(true);
        }
        else
        {
            SoundManager.getInstance().SoundBulletSwitch(false);
        }    
    }

    public void CheckSoundSetting()
    {
        // Copies the stored sound flags back into the toggles.
        musicTog.value = GameCenter.soundMusicOn;
        soundEffTog.value = GameCenter.soundEffectOn;
        soundBulletTog.value = GameCenter.soundBulletOn;
    }

    //测试手册
    public void openWindowBook()
    {
        windowBook.SetActive(true);
    }
    public void closeWindowBook()
    {
        windowBook.SetActive(false);
    }

    //设置屏幕尺寸
    public void SetScreenResolution()
    {
        // The popList value is split on 'x', so "1280x720" gives {"1280","720"}, converted to
        // width and height for windowed mode. Full screen uses the display's current resolution
        // instead.
        string[] descs = StringToAnyTypeArray<string>(popList.value, 'x');

        if (fullScreenTog.value)
        {
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
        }
        else
        {
            Screen.SetResolution(Convert.ToInt32(descs[0]), Convert.ToInt32(descs[1]), false);
        }
    }

    /// <summary>
    /// Returns null for a null or empty string. Otherwise every piece is converted with
    /// Convert.ChangeType, which throws when a piece cannot become T.
    /// </summary>
    public static T[] StringToAnyTypeArray<T>(string str, char split)
    {
        if (string.IsNullOrEmpty(str))
        {
            return null;
        }

        string[] splitStrs = str.Split(split);

        T[] retStrings = new T[splitStrs.Length];

        for (int i = 0; i < splitStrs.Length; i++)
        {
            retStrings[i] = (T)Convert.ChangeType(splitStrs[i], typeof(T));
        }

        return retStrings;

    }

}
