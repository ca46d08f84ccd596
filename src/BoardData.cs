using UnityEngine;

/// <summary>
/// The board's settings. The asset ships with the code, so its data stands here.
/// </summary>
public class BoardData : ScriptableObject
{
    public int StartRange = 4;

    /// <summary>
    /// The total score that passes each level, indexed by level.
    /// </summary>
    public float[] LevelScores =
    {
        0, 100, 200, 400, 800, 1600, 3200, 6400, 12800, 25600, 51200, 102400, 204800, 409600,
        819200, 1638400, 3276800, 6553600, 13107200, 26214400, 52428800, 104857600, 209715200,
        419430400, 838860800, 1677721600, 3355443200, 6710886400, 13421772800, 26843545600,
        53687091200, 107374182400, 214748364800, 429496729600, 858993459200, 1717986918400,
        3435973836800, 6871947673600, 13743895347200, 27487790694400, 54975581388800
    };
}
