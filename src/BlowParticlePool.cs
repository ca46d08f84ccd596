/*
 * Pool of BlowParticle objects, reachable through a static Instance that Awake assigns.
 */
using UnityEngine;

public class BlowParticlePool : Pool<BlowParticle>
{

    static BlowParticlePool instance;

    public BlowParticlePool()
    {

    }

    public static BlowParticlePool Instance
    {
        get
        {
            // Null until Awake runs; with several instances, the last one awakened wins.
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
        Warm(15);
    }
}
