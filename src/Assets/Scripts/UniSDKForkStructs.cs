/// <summary>
/// Plain payment-order records whose constructors fill every field, turning amounts into text where
/// needed.
/// </summary>
public struct AndroidTransWeChatAuthLocalPayInfo
{
    public string out_trade_no;
    public string body;
    public string total_fee;
    public string sign;
    public string return_url;

    public AndroidTransWeChatAuthLocalPayInfo(string payOrder, int rmb, int type, string signStr = null)
    {
        out_trade_no = payOrder;
        // total_fee is in hundredths, so rmb 6 becomes "600". With type 1 the body names 16000
        // coins per unit (6 gives 96000); any other type names 10 diamonds per unit.
        total_fee = (rmb * 100).ToString();
        body = type == 1 ? "金币"+(rmb * 16000).ToString(): "钻石"+ (rmb * 10).ToString();
        sign = signStr;
        return_url = null;
    }

    public AndroidTransWeChatAuthLocalPayInfo(string payOrder, int rmb, int coin, string url, string signStr)
    {
        out_trade_no = payOrder;
        total_fee = (rmb * 100).ToString();
        body = "金币" + coin.ToString(); 
        sign = signStr;
        return_url = url;
    }
}

/// <summary>
/// Unlike the record above, this keeps the amount as an int.
/// </summary>
public struct AndroidTDPayInfo
{
    public string account;
    public string orderid;
    public int amount;
    public string currency;
    public string payType;

    public AndroidTDPayInfo(string id, string order, int money, string curr, string type)
    {
        account = id;
        orderid = order;
        amount = money;
        currency = curr;
        payType = type;
    }
}
