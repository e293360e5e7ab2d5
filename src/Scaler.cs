using UnityEngine;

public class Scaler : MonoBehaviour
{
    void Awake()
    {
        // 1920 / 1080 ≈ 1.778 is the reference height-to-width ratio.
        var defaultHeightWidthRatio = (1920.0f) / (1080.0f); // the default height / width ratio you used b4 changing resolution
        var currentHeightWidthRatio = (float)Screen.height / (float)Screen.width; // the current resolution

        // For example, a 1080 × 2160 portrait screen gives 2.0, so heightFix ≈ 0.889 shrinks the
        // object; at 1080 × 1920 it is 1.
        var heightFix = defaultHeightWidthRatio / currentHeightWidthRatio;

        transform.localScale = new Vector3(transform.localScale.x * heightFix, transform.localScale.y * heightFix, transform.localScale.z);
    }
}
