using System;
using UnityEngine;
using System.Collections;

public class UIBank : PostOfficeClient
{
    public UILabel userNameLabel;
	public UISprite userIcon;
	public UISprite vipTag;
	public UILabel coinLabel;
	public UILabel bankCoinLabel;

	public UILabel bankCoinInDepositViewLabel;
	public UILabel bankCoinInWithDrawalViewLabel;

	public UIToggle depositTog;
	public UIToggle withdrawalTog;
    public UIToggle charmTog;

	public UIInput depositCoinInput;
	public UIInput withdrawalSecondPassInput;
	public UIInput withdrawalCoinInput;

	public UIButton buttonDeposit;
	public UIButton buttonWithdrawal;

	public GameObject passHolder;
	public UIInput passwordInput;
	public UIInput passwordInputRepeat;
	public UIButton buttonChangePass;

    public UIBankCharm bankCharm;

    public UITurnTable turnTable;

    PostOffice POST;

    int selfCoin;
    int selfBankCoin;
    int selfCharm;
    int selfDialCount;

    string selfDialTarget;
    int selfDialResult;
    string selfDialResultId;
    // Use this for initialization
    void Start()
    {
        POST = GameCenter.POST;
        POST.RegistPostOfficeClient("safe_coin_in", this);
        POST.RegistPostOfficeClient("safe_coin_out", this);
        POST.RegistPostOfficeClient("safe_pwd_state", this);
        POST.RegistPostOfficeClient("safe_coin_query", this);
        POST.RegistPostOfficeClient("safe_pwd_modify", this);
        POST.RegistPostOfficeClient("charm_dial", this);
        GameCenter.UIBANK = this;

		UserData user = GameCenter.NowUser;
        userNameLabel.text = user.userNickname;
		vipTag.spriteName = "VIP"+user.vipLevel;
		userIcon.spriteName = "head-0" + (user.userAvatorId+1);

		buttonDeposit.isEnabled = false;
		buttonWithdrawal.isEnabled = false;
		buttonChangePass.isEnabled = false;

		onUserCheckPassword();
    }

    public override void onMessage(string typeId, Hashtable msg)
    {
        switch (typeId)
        {
            case "safe_coin_in":
                onMsgBankDeposit(msg);
                break;
            case "safe_coin_out":
                onMsgBankDraw(msg);
                break;
            case "safe_pwd_state":
                onMsgBankCheckPassStatus(msg);
                break;
            case "safe_coin_query":
                onMsgBankQuery(msg);
                break;
            case "safe_pwd_modify":
                onMsgBankQuickModifyPass(msg);
                break;
            case "charm_dial":
                onMsgBankCharmDial(msg);
                break;
        }
    }

    private void onMsgBankOperation(string result, NetMessageType messageType)
    {
        Hashtable data = (Hashtable)MiniJSON.jsonDecode(result);
        int code = Convert.ToInt32(data["code"]);
        if(code == 0)
        {
            selfCoin = Convert.ToInt32(((Hashtable)data["data"])["score"]);
            selfBankCoin = Convert.ToInt32(((Hashtable)data["data"])["insurescore"]);
            string info = (string)((Hashtable)data["data"])["errordescribe"];
            SetUserAssets();
            GameCenter.UserOnErrorRespones(messageType, info);
        }
        else
        {
            onMsgBankServerError();
        }
    }

    void onMsgBankServerError()
    {
        GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_OperateBankServerError"), onUserLeaveBank, GameCenter.DD.GetText("T_Warning"), "确定");
    }

    void onUserCheckPassword()
    {
        POST.MsgOut(NetMessageType.BankCheckPassStatus);
    }

    void onUserLeaveBank()
    {
        POST.MsgOut(NetMessageType.BankLeave);
    }

    void onUserForceChangeBankPassword(string password)
    {
        POST.MsgOut(NetMessageType.BankQuickModifyPass, password);
    }

    void onUserBankDeposit(int coin)
    {
        POST.MsgOut(NetMessageType.BankDeposit, coin);
    }

    void onUserBankDraw(int coin, string password)
    {
        POST.MsgOut(NetMessageType.BankDraw, coin, password);
    }

    void onUserQueryBank()
    {
        POST.MsgOut(NetMessageType.BankQuery);
    }

    void onUserChramDail(int charm,string password)
    {
        GameCenter.WINDOW.LoadingStart();
        POST.MsgOut(NetMessageType.BankCharmDial, charm, password);
    }

    void onUserForceChangeBankPassword()
    {
        GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("S_BankSameSecondPass"), ShowSecondPassChange, GameCenter.DD.GetText("T_NormalAlert"), GameCenter.DD.GetText("B_ChangeSecondPass"), GameCenter.DD.GetText("B_LeaveBank"), onUserLeaveBank);
    }

    void onMsgBankCheckPassStatus(Hashtable msg)
    {
       string result = PostOfficeWorker.getHashtableValue(msg, "result");
        Debug.Log("onMsgBankCheckPassStatus Result: " + result);
        Hashtable data = (Hashtable)MiniJSON.jsonDecode(result);
        int code = Convert.ToInt32(data["code"]);
        if (code == 0)
        {
            int checkCode = Convert.ToInt32(data["data"]);
            if (checkCode == 1)
            {
                onUserForceChangeBankPassword();
            }
            else
            {
                onUserQueryBank();
            }
        }
        else
        {
            onMsgBankServerError();
        }
    }

    void onMsgBankDeposit(Hashtable msg)
    {
        string result = PostOfficeWorker.getHashtableValue(msg, "result");
        onMsgBankOperation(result, NetMessageType.BankDeposit);
    }

    void onMsgBankDraw(Hashtable msg)
    {
        string result = PostOfficeWorker.getHashtableValue(msg, "result");
        onMsgBankOperation(result, NetMessageType.BankDraw);
    }

    void onMsgBankQuery(Hashtable msg)
    {
        selfCharm = int.Parse(PostOfficeWorker.getHashtableValue(msg, "charm", "0"));
        selfDialCount = int.Parse(PostOfficeWorker.getHashtableValue(msg, "charm_dial_count", "0"));

        string result = PostOfficeWorker.getHashtableValue(msg, "result");
        Hashtable data = (Hashtable)MiniJSON.jsonDecode(result);
        int code = Convert.ToInt32(data["code"]);

        if (code == 0)
        {
            selfCoin = Convert.ToInt32(((Hashtable)data["data"])["score"]);
            selfBankCoin = Convert.ToInt32(((Hashtable)data["data"])["insurescore"]);
            GameCenter.WINDOW.LoadingEnd();
            SetUserAssets();
        }
        else
        {
            onMsgBankServerError();
        }
    }

    void onMsgBankQuickModifyPass(Hashtable msg)
    {
        string result = PostOfficeWorker.getHashtableValue(msg, "result");
        Debug.Log("onMsgBankQuickModifyPass Result: " + result);
        Hashtable data = (Hashtable)MiniJSON.jsonDecode(result);
        int code = Convert.ToInt32(data["code"]);
        if (code == 0)
        {
            string tip = (string)data["data"];
            if (string.IsNullOrEmpty(tip))
            {
                tip = GameCenter.DD.GetText("S_BankChangePassSuccess");
            }
            GameCenter.ALERT.CreatWarningBox(tip, onUserQueryBank, GameCenter.DD.GetText("T_NormalAlert"), "确定");
            GameCenter.NowUser.secondPwdState = true;
        }
        else
        {
            onMsgBankServerError();
        }
    }

    void onMsgBankCharmDial(Hashtable msg)
    {
        int state = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status" , "1"));
        if (state == 0)
        {
            selfDialTarget = PostOfficeWorker.getHashtableValue(msg, "dial_id");
            selfDialResult= int.Parse(PostOfficeWorker.getHashtableValue(msg, "count", "0"));
            selfDialResultId = PostOfficeWorker.getHashtableValue(msg, "item_id");

            turnTable.startTurn(selfDialTarget, new IdWithCount(selfDialResultId,selfDialResult),onUserQueryBank);
        }
        else
        {
            GameCenter.WINDOW.LoadingEnd();
            bankCharm.passInput.value = string.Empty;
            string description = PostOfficeWorker.getHashtableValue(msg, "desc");

            GameCenter.UserOnErrorRespones(NetMessageType.BankCharmDial, description);
        }
    }

    void SetUserAssets()
    {
        coinLabel.text = selfCoin.ToString();
        bankCoinLabel.text = selfBankCoin.ToString();
        bankCoinInDepositViewLabel.text = selfBankCoin.ToString();
        bankCoinInWithDrawalViewLabel.text = selfBankCoin.ToString();
        bankCharm.UpdateCharmView(selfBankCoin, selfCharm, selfDialCount);
    }

    public void SetUserAssets(int _coin,int _bankCoin)
    {
        coinLabel.text = _coin.ToString();
        bankCoinLabel.text = _bankCoin.ToString();
        bankCoinInDepositViewLabel.text = _bankCoin.ToString();
        bankCoinInWithDrawalViewLabel.text = _bankCoin.ToString();
    }

	public void ShowSecondPassChange()
	{
		passHolder.SetActive (true);
	}

	private void closeChangeSecondPass()
	{
		passHolder.SetActive (false);
		passwordInput.value = string.Empty;
		passwordInputRepeat.value = string.Empty;
	}

    public void ShowCharm()
    {
        if(!bankCharm.holder.activeSelf&& charmTog.value)
        {
           
                bankCharm.ShowCharm();
           
        }
    }


    public void CorrectInput()
	{
		if (depositCoinInput.value.Length > 0 && depositCoinInput.value.Substring(0, 1) == "0")
         {
            depositCoinInput.value = string.Empty;
        }
		if (withdrawalCoinInput.value.Length > 0 && withdrawalCoinInput.value.Substring(0, 1) == "0")
        {
			withdrawalCoinInput.value = string.Empty;
		}


		int depositCoin, withdrawalCoin;
		buttonDeposit.isEnabled = (int.TryParse(depositCoinInput.value, out depositCoin) && depositCoin >= 1000);
		buttonWithdrawal.isEnabled = (int.TryParse(withdrawalCoinInput.value, out withdrawalCoin) && withdrawalCoin >= 1000 && withdrawalSecondPassInput.value.Length >= 6);

		buttonChangePass.isEnabled = (passwordInput.value.Length > 5 && passwordInputRepeat.value.Length > 5);
	}

	public void OnUserChangeSecondPass()
	{
		if (passwordInput.value.Length < 6) {
			registerWrongInfo("信息错误，密码长度不足6位！");
		} else if (passwordInput.value != passwordInputRepeat.value) {
			registerWrongInfo("信息错误，新密码输入不一致！");
		} else {
			onUserForceChangeBankPassword(passwordInput.value);
			closeChangeSecondPass();
		}
	}

	public void OnUserBankDeposit()
	{
        GameCenter.WINDOW.LoadingStart();
		onUserBankDeposit(int.Parse(depositCoinInput.value));
		depositCoinInput.value = string.Empty;
		buttonDeposit.isEnabled = false;
	}

	public void OnUserBankDraw()
	{
        GameCenter.WINDOW.LoadingStart();
		onUserBankDraw(int.Parse(withdrawalCoinInput.value), withdrawalSecondPassInput.value);
		withdrawalCoinInput.value = string.Empty;
		withdrawalSecondPassInput.value = string.Empty;
		buttonWithdrawal.isEnabled = false;
	}

    public void onUserClickChramDail()
    {
        onUserChramDail(int.Parse(bankCharm.exchangeCharmInput.value), bankCharm.passInput.value);
    }

    public void fastCharmDail10()
    {
        bankCharm.quickSetCharm(10);
    }

    public void fastCharmDail50()
    {
        bankCharm.quickSetCharm(50);
    }

    public void fastCharmDail100()
    {
        bankCharm.quickSetCharm(100);
    }

    void registerWrongInfo(string text)
	{
		GameCenter.ALERT.CreatWarningBox (text, null, "提示", "确定");
	}

	public void ExitBank()
	{
		onUserLeaveBank ();
	}
}
