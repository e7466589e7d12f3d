using UnityEngine;
using UnityEngine.UI;

public class LTip : MonoBehaviour
{
    private Text m_Text;
    // Start is called before the first frame update
    void Start()
    {
        m_Text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame so the label shows only while the language is English, even after a
        // runtime switch.
        m_Text.enabled = GameManager.Instance.LanguageId == LanguageId.English;
    }
}
