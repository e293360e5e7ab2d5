/*
 * Holds shared settings as statics. Both sound balance factors are 1.0, so multiplying by them
 * leaves volumes unchanged, and the version type starts as the free version.
 */
using UnityEngine;

public class StaticSet : MonoBehaviour
{
    public static readonly float soundBalanceForStageSelect = 1.0f;
    public static readonly float soundBalanceForIngame = 1.0f;

    public static VERSION_TYPE versionType = VERSION_TYPE.FREE_VERSION;
}
