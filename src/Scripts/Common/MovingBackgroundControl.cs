/*
 * Builds scrolling backgrounds under three child holders (normal, formation and wave) and moves
 * the visible set each frame. It also animates a switch between the normal and formation sets.
 * Start creates the holders before setupBackground, so each MovingBackground can be parented to
 * one. ChangeBackground drops the incoming holder to y -60 and the wave holder to -52, then shows
 * all three. A coroutine raises them together until the incoming holder reaches y 0; then both
 * holders return to the origin and only the chosen one stays active. Formation and wave
 * backgrounds are built only in Game scenes.
 */
using UnityEngine;
using System.Collections;

public class MovingBackgroundControl : MonoBehaviour {
    public MovingBackgroundInfo[] backgroundList;
    public MovingBackgroundInfo[] formationBackgroundList;
    public MovingBackgroundInfo waveBg;
    public bool isFormation;
    MovingBackground[] movingList;
    MovingBackground[] formationList;
    MovingBackground waveList;
    GameObject normalHolder, formationHolder, waveHolder;
    bool onChangingBackground = false;
    public bool changeBG;
    /// <summary>
    /// Units per frame, not per second: the climb from -60 takes 120 frames, so its length in time
    /// depends on frame rate.
    /// </summary>
    float changeBackgroundSpeed = 0.5f;

	void Awake () {
	
	}
	
	void Start () {
        normalHolder = new GameObject("NormalBG");
        normalHolder.transform.parent = this.transform;
        formationHolder = new GameObject("FormationBG");
        formationHolder.transform.parent = this.transform;
        waveHolder = new GameObject("WaveBG");
        waveHolder.transform.parent = this.transform;
        setupBackground();
        setHolderActive();
	}
	
	void Update () {
        if (changeBG) {
            ChangeBackground(!isFormation);
            changeBG = false;
        }

        if (onChangingBackground) {
            // While switching, both sets and the wave scroll, so the outgoing set keeps moving as
            // it slides away. These lists exist only when setupBackground ran in a Game scene.
            foreach (MovingBackground fbg in formationList) {
                fbg.move();
            }
            foreach (MovingBackground bg in movingList) {
                bg.move();
            }
            waveList.move();
        } else {
            MovingBackground[] bgList = (isFormation) ? formationList : movingList;
            foreach (MovingBackground bg in bgList) {
                bg.move();
            }
        }
	}

    void setHolderActive() {
        normalHolder.SetActive(!isFormation);
        formationHolder.SetActive(isFormation);
        waveHolder.SetActive(false);
    }

    public void ChangeBackground(bool toFormation) {
        onChangingBackground = true;
        if (toFormation) {
            // Only the incoming holder is moved down. All three rise by the same step, so the
            // outgoing set slides up out of view.
            formationHolder.transform.position = new Vector3(0, -60, 0);
        } else {
            normalHolder.transform.position = new Vector3(0, -60, 0);
        }
        // The wave starts 8 units above the incoming holder and keeps that gap while they rise.
        waveHolder.transform.position = new Vector3(0, -52, 0);
        normalHolder.SetActive(true);
        formationHolder.SetActive(true);
        waveHolder.SetActive(true);
        StartCoroutine(onChangeBackground(toFormation));
    }

    IEnumerator onChangeBackground(bool toFormation) {
        // Only the incoming holder's y is checked; the loop ends in the frame it reaches 0.
        while (toFormation ? formationHolder.transform.position.y < 0 : normalHolder.transform.position.y < 0) {
            float speed = toFormation ? changeBackgroundSpeed : changeBackgroundSpeed;
            normalHolder.transform.Translate(new Vector3(0f, speed));
            formationHolder.transform.Translate(new Vector3(0f, speed));
            waveHolder.transform.Translate(new Vector3(0f, speed));
            yield return null;
        }
        onChangingBackground = false;
        // The wave holder is not reset here; setHolderActive hides it, and the next
        // ChangeBackground moves it again.
        normalHolder.transform.position = Vector3.zero;
        formationHolder.transform.position = Vector3.zero;
        isFormation = toFormation;
        setHolderActive();
    }

    void setupBackground() {
        movingList = new MovingBackground[backgroundList.Length];
        for (int i = 0; i < backgroundList.Length; i++) {
            MovingBackground bg = new MovingBackground(backgroundList[i]);
            bg.init(transform);
            // A background with no id stays in the list but is marked not enabled.
            if (bg.id == null) bg.enable = false;
            movingList[i] = bg;
            bg.setParent(normalHolder.transform);
        }
        // Outside Game scenes, formationList and waveList stay null.
        if (GameCenter.NowSceneType == SystemSceneType.Game) {
            formationList = new MovingBackground[formationBackgroundList.Length];
            for (int i = 0; i < formationBackgroundList.Length; i++) {
                MovingBackground fbg = new MovingBackground(formationBackgroundList[i]);
                fbg.init(transform);
                if (fbg.id == null) fbg.enable = false;
                formationList[i] = fbg;
                fbg.setParent(formationHolder.transform);
            }
            waveList = new MovingBackground(waveBg);
            waveList.init(transform);
            waveList.setParent(waveHolder.transform);
        }
    }
}
