/*
 * Sets up the PvP window from two game-data entries, one for the PK game and one for the grand
 * match. Their times and rule text are filled in Awake, and the class opens or closes the two
 * sub-panels. The ResultFor methods open and fill a panel only when it is not already active, so
 * repeated answers are ignored while it is showing.
 */
using UnityEngine;

public class WindowPVP : MonoBehaviour
{
    public UIPKGame pkGame;
    public UIPVPGrand pvpgrand;

    public UILabel[] pkGameTimeLabels;
    public UILabel pvpGrandTimeLabel;

    public UILabel ruleFastLabel;
    public UILabel ruleGrandLabel;

    private PvpGameInfo fInfo;
    private PvpGameInfo gInfo;
	// Use this for initialization
	void Awake () 
    {


        // fInfo comes from sign-up entry 6 and gInfo from entry 5; each maps to its game info
        // through gameInfoId.
        fInfo = GameCenter.GD.GetPvpGameInfo (GameCenter.GD.GetPvpSignUpInfo (6).gameInfoId);
        gInfo = GameCenter.GD.GetPvpGameInfo (GameCenter.GD.GetPvpSignUpInfo (5).gameInfoId);


		// One label per time entry, so fInfo.time needs at least as many entries as there are
		// labels.
		for(int i = 0;i < pkGameTimeLabels.Length;i++)
		{
            pkGameTimeLabels[i].text = fInfo.time[i];
		}

        // The rule text stores line breaks as "@n", which are turned into real newlines here.
        string ruleText = fInfo.rule.Replace("@n","\n");
		ruleFastLabel.text = ruleText;

        pvpGrandTimeLabel.text = gInfo.time[0];
        string grandRuleText = gInfo.rule.Replace("@n", "\n");
        ruleGrandLabel.text = grandRuleText;
	}
	
	void Start () 
    {
	
	}

    void Update()
    {
    }

    public void OpenPKGame()
    {
        pkGame.gameObject.SetActive(true);
        // The panel scales up from a tenth of its size over 0.3 seconds with an overshoot ease.
        iTween.ScaleFrom(pkGame.gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }

    /// <summary>
    /// Opens with no animation and no ticket data, setting the times and game index 11 directly.
    /// </summary>
    public void OpenPKGameWithoutEffect()
    {
        pkGame.gameObject.SetActive(true);
        pkGame.SetPVPOpenTime(fInfo.time);
        pkGame.SetPKGameInfo(11);
    }

    public void ClosePKGame()
    {
        pkGame.gameObject.SetActive(false);
    }

    public void GetPvpGrandInfo()
    {
        GameCenter.GetPvpGrandInfo();
    }

    public void ResultForPVPGrandInfo(PvpGrandQueryInfo info)
    {
        if (!pvpgrand.gameObject.activeSelf)
        {
            OpenPVPGrand();
            pvpgrand.UpdatePVPGrandInfo(info);
        }
    }

    public void GetPKTicketInfo()
    {
        GameCenter.CheckPKTicketInfo();
    }

    /// <summary>
    /// Tickets, open times and the game index are applied only when the panel was closed before
    /// this answer arrived.
    /// </summary>
    public void ResultForPKTicketInfo(PKTicketInfo[] infos, int index)
    {
        if (!pkGame.gameObject.activeSelf)
        {
            OpenPKGame();
            pkGame.SetPKTicketInfos(infos);
            pkGame.SetPVPOpenTime(fInfo.time);
            pkGame.SetPKGameInfo(index);
        }
    }

    public void OpenPVPGrand()
    {
        pvpgrand.gameObject.SetActive(true);
        iTween.ScaleFrom(pvpgrand.gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        // The grand match uses only the first time entry of gInfo.
        pvpgrand.SetPVPOpenTime(gInfo.time[0]);
    }

    public void OpenPVPGrandWithoutEffect()
    {
        pvpgrand.gameObject.SetActive(true);
        pvpgrand.SetPVPOpenTime(gInfo.time[0]);
    }

    public void ClosePVPGrand()
    {
        pvpgrand.gameObject.SetActive(false);
    }
}
