/*
 * Fills the attribute panel from UserData. It sets a level label from passivity_total cast to int,
 * writes one label per passivityList entry and hides label slots beyond the list's length.
 * SetAttributeActive toggles the whole holder.
 */
using UnityEngine;

public class UIAttribute : MonoBehaviour
{
    public GameObject holder;
    public UILabel attributeLvLabel;
    public UILabel[] attributes;

    // Use this for initialization
    void Start()
    {
    }

    public void SetAttribute(UserData user)
    {
        int lv = (int)user.passivity_total;
        attributeLvLabel.text = "属性LV" + lv;
        for (int i = 0; i < attributes.Length; i++)
        {
            if (i < user.passivityList.Length)
            {
                attributes[i].gameObject.SetActive(true);
                attributes[i].text = user.passivityList[i];
            }
            else
            {
                attributes[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetAttributeActive(bool active)
    {
        holder.SetActive(active);
    }
}
