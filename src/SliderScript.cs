/*
 * Shows a title and a value in two labels; ValueChange rewrites the value label with the given
 * number but leaves the value field as it was.
 */
using UnityEngine;
using TMPro;

public class SliderScript : MonoBehaviour
{
    public TextMeshProUGUI TitleText;
    public TextMeshProUGUI ValueText;
    public string title;
    public float value;
    // Start is called before the first frame update
    void Start()
    {
        TitleText.text = title;
        ValueText.text = value.ToString();
    }

    public void ValueChange(float val)
    {
        ValueText.text = val.ToString();
    }
}
