/*
 * Pool of Combo objects that Awake publishes as Instance, then sets up with start position (1000,
 * 1000, 1000) and a warm count of 10.
 */
using UnityEngine;

public class ComboPool : Pool<Combo>
{

    static ComboPool instance;

    public ComboPool()
    {

    }

    public static ComboPool Instance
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
        SetInitialPosition(Vector3.one * 1000);
        Warm(10);
    }
}
