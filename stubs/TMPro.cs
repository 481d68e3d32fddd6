// Stand-in for the TextMeshPro package: text components that hold their text, and an input field
// that shows its value followed by U+200B in its text component, as TextMeshPro does. Not the real package.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : MonoBehaviour
    {
        public TMP_Text textComponent;
        string m_text = "";

        public string text
        {
            get => m_text;
            set
            {
                m_text = value ?? "";
                if (textComponent != null) textComponent.text = m_text + "\u200B";
            }
        }
    }
}
