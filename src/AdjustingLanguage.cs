using UnityEngine;

public class AdjustingLanguage : MonoBehaviour
{
    public UISlicedSprite _uiSprite;

    // Use this for initialization
    void Start()
    {
        string language = Application.systemLanguage.ToString();

        // Compares the enum name. Every other language keeps the sprite set in the inspector.
        if (language == "Korean")
        {
            if (_uiSprite != null) _uiSprite.spriteName = "caution_kor";
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
