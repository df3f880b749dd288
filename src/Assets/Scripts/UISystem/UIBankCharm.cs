/*
 * Holds the charm exchange panel inside the bank. UpdateCharmView stores the charm balance,
 * redraws the coin, charm and remaining-dial labels, and clears both inputs. CorrectInput enables
 * exchange only for a whole amount from 1 to the stored charm, with a password of at least six
 * characters. Quick-set buttons fill the amount through quickSetCharm.
 */
using UnityEngine;

public class UIBankCharm : MonoBehaviour
{
    public GameObject holder;
    public UILabel leftCountLabel;
    public UIInput exchangeCharmInput;
    public UIInput passInput;
    public UILabel coinLabel;
    public UILabel charmLabel;
    public UIButton buttonExchange;
    public UIButton buttonExchange10;
    public UIButton buttonExchange50;
    public UIButton buttonExchange100;



    /// <summary>
    /// Upper bound for the exchange amount; only UpdateCharmView sets it.
    /// </summary>
    private int nowCharm;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ShowCharm()
    {
        holder.SetActive(true);
    }

    public void quickSetCharm(int charm)
    {
        exchangeCharmInput.value = charm.ToString();
    }

    public void UpdateCharmView(int bankCoin,int charm,int dailCount)
    {
        nowCharm = charm;
        coinLabel.text = bankCoin.ToString();
        charmLabel.text = nowCharm.ToString();
        leftCountLabel.text = dailCount.ToString();
        exchangeCharmInput.value = string.Empty;
        passInput.value=string.Empty;
        // Disabled because the inputs were just cleared.
        buttonExchange.isEnabled = false;
    }

    public void CorrectInput()
    {
        if (exchangeCharmInput.value.Length > 0 && exchangeCharmInput.value.Substring(0, 1) == "0")
        {
            exchangeCharmInput.value = string.Empty;
        }

        int charm;
        // With nowCharm 50, "60" stays disabled, while "50" with a six-character password enables
        // the button.
        buttonExchange.isEnabled =
            int.TryParse(exchangeCharmInput.value, out charm)
            && charm > 0
            && charm <= nowCharm
            && passInput.value.Length >= 6;
    }

}
