/// <summary>
/// Serializable payment-order fields; every one, pay_amt, goods_num and sign included, is a string,
/// so amounts keep their exact text.
/// </summary>
[System.Serializable]
public struct AndroidTransWeChatHeePayOrderInfo
{
    public string version;
    public string agent_id;
    public string agent_bill_id;
    public string agent_bill_time;
    public string pay_type;
    public string pay_amt;
    public string notify_url;
    public string return_url;
    public string user_ip;
    public string goods_name;
    public string goods_num;
    public string goods_note;
    public string remark;
    public string meta_option;
    public string sign;
}
