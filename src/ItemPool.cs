/*
 * Pool of Item objects, published as Instance in Awake before Initialize configures it.
 */
using UnityEngine;

public class ItemPool : Pool<Item>
{

    static ItemPool instance;

    public ItemPool()
    {

    }

    public static ItemPool Instance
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
        // Vector3.one * 1000 gives (1000, 1000, 1000).
        SetInitialPosition(Vector3.one * 1000);
        Warm(30);
    }
}
