/*
 * Holds a PvP grand ranking snapshot: the player's own score and rank, the fee, the open state,
 * the week champion and three daily leaders.
 */
using UnityEngine;

[System.Serializable]
public struct PvpGrandQueryInfo
{
    public int selfScore;

    public int selfIndex;

    public int signUpFee;

    public bool isOpen;

    public string weekChampName;

    public int weekChampScore;

    public int month;

    public int day;

    public string[] dayNameList;

    public int[] dayScoreList;

    public PvpGrandQueryInfo(int _sScore, int _sIndex, int _sFee, int _open, string _wName, int _wScore, int _month, int _day, string[] _dNameList, int[] _dScoreList)
    {
        this.selfScore = _sScore;
        this.selfIndex = _sIndex;
        this.signUpFee = _sFee;
        this.isOpen = _open == 1;
        // The server sends the text "NULL" for an empty slot, and it is stored as null.
        this.weekChampName = _wName == "NULL" ? null : _wName;
        this.weekChampScore = _wScore;
        this.month = _month;
        this.day = _day;

        // Exactly three daily names are copied, so the input needs at least three; the score array
        // is kept by reference.
        this.dayNameList = new string[3];
        for (int i = 0; i < 3; i++)
        {
            this.dayNameList[i] = _dNameList[i] == "NULL" ? null : _dNameList[i];
        }

        this.dayScoreList = _dScoreList;
    }
}
