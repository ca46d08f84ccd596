/*
 * Pool of ScoreItem objects, published as Instance in Awake and configured in Initialize.
 */
using UnityEngine;

public class ScoreItemPool : Pool<ScoreItem>
{

    static ScoreItemPool instance;

    public ScoreItemPool()
    {

    }

    public static ScoreItemPool Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        Initialize();
    }

    void Initialize()
    {
        // Uses (2000, 2000, 2000), unlike the 1000 that the other pools use.
        SetInitialPosition(Vector3.one * 2000);
        Warm(10);
    }
}
