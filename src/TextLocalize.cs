using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the localized text of a key on the Text of the same object, from its start and each time it is shown.
/// </summary>
public class TextLocalize : MonoBehaviour
{
    public string key;

    private void Start()
    {
        OnLocalize();
    }

    private void OnEnable()
    {
        OnLocalize();
    }

    public void OnLocalize()
    {
        Text text = GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(key))
        {
            text.text = TextLocalization.Localize(key);
        }
    }
}
