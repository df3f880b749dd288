using UnityEngine;

/// <summary>
/// Row in the storage list. SetCount only sets the text; the holder is shown separately.
/// </summary>
public class UIStorageItem : MonoBehaviour
{
    public UIToggle toggle;
    public UILabel titleLabel;
    public GameObject countHolder;
    public UILabel countLabel;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetCountActive(bool active)
    {
        countHolder.SetActive(active);
    }

    public void SetCount(string text)
    {
        countLabel.text = text;
    }
}
