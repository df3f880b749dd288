/*
 * Drives the bag and profile window. UpdateUserInfo fills the profile labels from
 * GameCenter.NowUser. UpdateItems mirrors the user's item list into a pool of UIItem slots that
 * grows when needed, and clicking a filled slot opens handleItem for that entry. The icon,
 * nickname, password and phone popups open and close by toggling their holder objects, and
 * CorrectInput enables their buttons based on input length. Password and phone actions start the
 * loading indicator and send requests through GameCenter, while CheckBindingPhoneResult,
 * SendPhoneCodeForBindResult and BindPhoneResult update the phone popup from the replies.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class WindowBag : MonoBehaviour {

	public UILabel					nickNameLabel;
	public UIProgressBar			expProgress;
	public UILabel					lvLabel;
	public UISprite					vipTag;
	public UILabel					idLabel;
	public UILabel					guidLabel;
	public UILabel					coinLabel;
	public UILabel					diamondLabel;
    public UIGrid                   grid;
    public List<UIItem>             items = new List<UIItem>(); 
    public UIScrollView             scrollView;
    public GameObject               noItemHolder;
	public GameObject				itemPrefab;
	public GameObject				changePassHolder;
	public UIInput					oldPassInput;
	public UIInput					newPassInput;
	public UIInput					newPassRepInput;
	public UISprite					userIcon;
	public UIInput					nameInputLabel;
    public UIHandleItem             handleItem;
    public GameObject               changeIconHolder;
	public GameObject				changeNameHolder;
	public UILabel					changeNameNoticLabel;

	public GameObject				bindPhoneHolder;
	public UIInput					bindPhoneInput;
	public UIInput					bindPhoneCaptchaInput;
	public UILabel					bindPhoneCodeLabel;
	public GameObject				checkBindWaitingHolder;
	public GameObject				notBindHolder;
	public GameObject				isBindHolder;
	public UILabel					bindPhoneNumberLabel;
	public UIButton					buttonBindPhone;
	public UIButton					buttonSendCode;

	public UIButton                 buttonChangeName;
    public UIToggle[]               userIcons;

    public UIEquipTorpedo           equipTorpedo;


    /// <summary>
    /// Avatar index read from the user or from the icon toggles; OnChangeUserIcon sends it as is.
    /// </summary>
    private int                     iconIndex;
    /// <summary>
    /// Seconds left in the resend countdown; 300 is the idle value, restored when the countdown
    /// ends or the bind popup closes.
    /// </summary>
    private int                     reSendTime = 300;
	/// <summary>
	/// Set by OpenChangePass or OpenChangeSecondPass and read by ChangePass to pick which password
	/// request to send.
	/// </summary>
	private bool					isChangeSecondPass;

	private void Start () {
		// Both bind buttons start disabled; CorrectInput enables them once the phone and code
		// fields are valid.
		buttonBindPhone.isEnabled = false;
		buttonSendCode.isEnabled = false;
	}

    private void Update () {

    }

	public void UpdateUserInfo () {
		UserData userData = GameCenter.NowUser;
        nickNameLabel.text = userData.userNickname;
		float exp = userData.exp;
		float maxExp = GameCenter.GetLevelMaxExp(userData.level);
		// Progress is the fraction of the current level's maximum; for example, 50 exp with a
		// maximum of 200 gives 0.25.
		expProgress.value = exp / maxExp;
        lvLabel.text = userData.level.ToString();
		vipTag.spriteName = "VIP"+ userData.vipLevel.ToString();
		idLabel.text = userData.puid;
		guidLabel.text = userData.gameid;
		coinLabel.text = userData.coin.ToString();
		diamondLabel.text = userData.diamond.ToString();
        iconIndex = userData.userAvatorId;
        // Avatar ids are zero-based while sprite names are numbered from one, so id 0 gives
        // "head-01". The number is appended as is, so id 9 gives "head-010".
        userIcon.spriteName = "head-0" + (iconIndex + 1).ToString();
        equipTorpedo.UpdateEquipTorpedo(userData.equipTorpedo);
	}

    public void UpdateItems () {
        updateItems(GameCenter.NowUser.itemList);
    }

    /// <summary>
    /// Handles three cases by list size. Up to 12 entries reuse the existing slots with only the
    /// first 12 visible. More entries that still fit show every slot. More entries than slots add
    /// new slots first. Slots past the end of the list are blanked and lose their click handler.
    /// </summary>
    private void updateItems (IdWithCount[] iwc) {
        if (iwc.Length <= 12) {
            for (int i = 0; i < items.Count; i++) {
                // Example: 5 entries and 20 slots leave slots 0–4 filled, slots 5–11 blank but
                // visible, and slots 12–19 hidden.
                items[i].gameObject.SetActive(i < 12);
                if (i < iwc.Length) {
                    items[i].UpdateItem(iwc[i]);
                    UIEventListener.Get(items[i].gameObject).onClick = clickItem;
                }
                else {
                    items[i].SetNullItem();
                    UIEventListener.Get(items[i].gameObject).onClick = null;
                }
                
            }

        } else {
            if (iwc.Length <= items.Count) {
                for (int i = 0; i < items.Count; i++) {
                    items[i].gameObject.SetActive(true);
                    if (i < iwc.Length) {
                        items[i].UpdateItem(iwc[i]);
                        UIEventListener.Get(items[i].gameObject).onClick = clickItem;
                    }
                    else {
                        items[i].SetNullItem();
                        UIEventListener.Get(items[i].gameObject).onClick = null;
                    }
                }
            }
            else {
                for (int i = 0; i < iwc.Length; i++) {
                    if (i >= items.Count) {
                        // New slots are parented under the grid with a reset transform so they
                        // line up with the existing ones; after this loop the pool holds exactly
                        // one slot per entry.
                        UIItem newItem = UnityEngine.Object.Instantiate(itemPrefab).GetComponent<UIItem>();
                        newItem.transform.parent = grid.transform;
                        newItem.transform.localEulerAngles = Vector3.zero;
                        newItem.transform.localPosition = Vector3.zero;
                        newItem.transform.localScale = Vector3.one;
                        items.Add(newItem);
                    }
                    items[i].gameObject.SetActive(true);
                    items[i].UpdateItem(iwc[i]);
                    UIEventListener.Get(items[i].gameObject).onClick = clickItem;
                }
            }      
            // When the detail panel is open, it is refreshed with the new entry for the same id.
            // If the user no longer owns any of that item, the panel is closed along with its give
            // and sell views.
            if (handleItem.gameObject.activeSelf) {
                IdWithCount nowIwc = handleItem.GetNowIwc();
                if (GameCenter.NowUser.GetItemCount(nowIwc.id) > 0) {
                    foreach (IdWithCount d in iwc) {
                        if (nowIwc.id == d.id) {
                            handleItem.SetNowIwc(d);
                        }
                    }
                }else {
                    handleItem.CloseGiveItem();
                    handleItem.CloseSaleItem();
                    closeHandleItem();
                }
            }
        }
        // Turns the grid component back on after the slots change.
        grid.enabled = true;
    }

    /// <summary>
    /// Opens the detail panel for the entry held by the clicked slot; only filled slots carry this
    /// handler.
    /// </summary>
    private void clickItem (GameObject go) {    
        handleItem.gameObject.SetActive(true);
        UIItem clickItem = go.GetComponent<UIItem>();
        handleItem.UpdateItemInfo(clickItem.GetSelfIwc());
    }

    public void CheckUserIcon () {
        // Takes the first selected icon toggle; if none is selected, iconIndex keeps its previous
        // value.
        for (int i = 0; i < userIcons.Length; i++) {
            if (userIcons[i].value) {
                iconIndex = i;
                break;
            }
        }
    }

    public void CorrectInput () {
        
		if (changeNameHolder.activeSelf) {
            // Each check runs only while its popup is shown; a nickname must be non-empty.
            buttonChangeName.isEnabled = nameInputLabel.value.Length > 0 ? true : false;
        }
		if (bindPhoneHolder.activeSelf) {
			// Sending a code needs exactly 11 characters in the phone field, and binding needs
			// that plus a non-empty code.
			buttonSendCode.isEnabled = bindPhoneInput.value.Length == 11 ? true : false;
			buttonBindPhone.isEnabled = (bindPhoneInput.value.Length == 11 && bindPhoneCaptchaInput.value.Length > 0) ? true : false;
		}
    }

    public void OnChangeUserIcon () {
        GameCenter.onUserUpdateUserInfo(iconIndex);
    }

    public void OnCahangeUserName () {
        GameCenter.onUserUpdateUserInfo(nameInputLabel.value);
    }

    public void openChangeIcon () {
        changeIconHolder.SetActive(true);
        // Preselects the user's current avatar, so userAvatorId must be a valid index into
        // userIcons.
        userIcons[GameCenter.NowUser.userAvatorId].value = true;
    }

	public void openChangeName () {
		changeNameHolder.SetActive(true);
		nameInputLabel.value = GameCenter.NowUser.userNickname;
		string resourceWord = string.Empty;
		// Cost ids other than these two leave the resource word empty.
		switch (GameCenter.ModifyNicknameCost.id) {
		case "COIN":
			resourceWord = "金币";
			break;
		case "DIAMOND":
			resourceWord = "钻石";
			break;
		default:
			break;
		}
		// The cost notice is shown only when changes after the first one cost something.
		changeNameNoticLabel.gameObject.SetActive(GameCenter.ModifyNicknameCost.count > 0);
		changeNameNoticLabel.text = "第一次修改免费，此后每次" + GameCenter.ModifyNicknameCost.count.ToString() + resourceWord;
	}

	public void openBindPhone () {
		bindPhoneHolder.SetActive(true);
		// The popup opens on its waiting view; CheckBindingPhoneResult later replaces it with the
		// bound or unbound view.
		GameCenter.onEvrotixUserGetPhoneBindStatus();
	}

    public void closeHandleItem () {
        handleItem.gameObject.SetActive(false);
    }

    public void closeChangeIcon () {
        changeIconHolder.SetActive(false);
    }

	public void closeChangeName () {
		changeNameHolder.SetActive(false);
	}


	public void closeBindPhone () {
		// Stops the resend countdown and restores every field, button and sub-view to the state
		// openBindPhone expects, so the next opening starts fresh.
		StopAllCoroutines();
		bindPhoneCodeLabel.text = "发送验证码";
		reSendTime = 300;
		bindPhoneInput.value = string.Empty;
		bindPhoneCaptchaInput.value = string.Empty;
		buttonBindPhone.isEnabled = false;
		buttonSendCode.isEnabled = false;
		checkBindWaitingHolder.SetActive(true);
		isBindHolder.SetActive(false);
		notBindHolder.SetActive(false);
		bindPhoneHolder.SetActive(false);
    }


	public void ChangePass () {
		// Checks run in this order and stop at the first failure with a warning. An old "abc" and
		// a new "abc" report the same-password message rather than the length one.
		if (oldPassInput.value == newPassInput.value) {
            registerWrongInfo("新密码不能与旧密码相同，请重新输入。");
			return;
		}
		if (oldPassInput.value.Length < 6) {
            registerWrongInfo("旧密码长度不足6位，请重新输入。");
			return;
		}
		if (newPassInput.value.Length < 6) {
            registerWrongInfo("新密码长度不足6位，请重新输入。");        
			return;
		}
		if (newPassInput.value != newPassRepInput.value) {
            registerWrongInfo("密码输入不一致，请重新输入。");         
			return;
		}
		
		// The loading indicator starts before the request, and the mode chosen when the popup
		// opened decides which request goes out.
		GameCenter.WINDOW.LoadingStart();
		if (!isChangeSecondPass) {
			GameCenter.onUserModifyLoginPassword(oldPassInput.value, newPassInput.value);
		} else {
			GameCenter.onUserModifySecondPassword(oldPassInput.value, newPassInput.value);
		}
	}

    private void registerWrongInfo (string text) {
        GameCenter.ALERT.CreatWarningBox(text ,null);
    }

    public void OpenChangePass () {
		// The login password popup opens only when GameCenter allows it; the second password popup
		// has no such check.
		if(GameCenter.IsUserCanModifyLoginPassword()) {
			isChangeSecondPass = false;
			changePassHolder.SetActive(true);
		}
	}
	public void OpenChangeSecondPass () {
		isChangeSecondPass = true;
		changePassHolder.SetActive(true);
	}

    public void CloseChangePass () {
        changePassHolder.SetActive(false);
        // Clearing the fields keeps a reopened popup from showing old passwords.
        oldPassInput.value = string.Empty;
        newPassInput.value = string.Empty;
        newPassRepInput.value = string.Empty;
    }

	public void OnEvroTixUserBindPhone () {
		GameCenter.WINDOW.LoadingStart();
		GameCenter.onEvroTixUserBindPhone(bindPhoneInput.value, bindPhoneCaptchaInput.value);
	}

	public void OnEvroTixUserSendPhoneCodeForBindingPhone () {
 		GameCenter.WINDOW.LoadingStart();
		GameCenter.onEvroTixUserSendPhoneCodeForBindPhone(bindPhoneInput.value);
    }

	public void CheckBindingPhoneResult (bool isBindinged,string phoneNumber) {
		checkBindWaitingHolder.SetActive(false);
		// Exactly one of the bound and unbound views is shown, and the number label is written
		// only when bound.
		isBindHolder.SetActive(isBindinged);
		notBindHolder.SetActive(!isBindinged);
		if (isBindinged) {
			bindPhoneNumberLabel.text = phoneNumber;
		}
	}

	public void SendPhoneCodeForBindResult () {
		// Starts the resend countdown and blocks the send button until it runs out.
		StartCoroutine(startTimer());
		buttonSendCode.isEnabled = false;
	}



	public void BindPhoneResult (bool bindResult) {
		GameCenter.WINDOW.LoadingEnd();
		// On success the binding status is fetched again to refresh the view; on failure only the
		// code field is cleared for another try.
		if (bindResult) {
			GameCenter.onEvrotixUserGetPhoneBindStatus();
		} else {
			bindPhoneCaptchaInput.value = string.Empty;
		}
	}

	private IEnumerator startTimer () {
		// Ticks once per second until reSendTime drops below zero; timesUpte does the decrement.
		while (reSendTime >= 0) {
			timesUpte();
			yield return new WaitForSeconds(1.0f);
		}
	}

	private void timesUpte () {
		// Starting from 300, the first tick shows 299 and later ticks count down to 0. The tick
		// that reaches -1 re-enables the send button, restores the label, stops the countdown and
		// resets the value to 300. While the popup is hidden the count still drops, but nothing on
		// screen changes.
		reSendTime--;
		if (bindPhoneHolder.activeSelf) {
			if (reSendTime >= 0) {
				bindPhoneCodeLabel.text = reSendTime.ToString() + "秒"; 
			} else {
				buttonSendCode.isEnabled = true;
				bindPhoneCodeLabel.text = "发送验证码";
				StopAllCoroutines();
				reSendTime = 300;
			}
		}
	}
}
