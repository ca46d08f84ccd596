/*
 * Sets app-wide state on start: a 60 fps target with vSync off, since Unity only honours
 * targetFrameRate when vSyncCount is 0; Facebook SDK init or activation; and global volume from
 * the saved sound setting. It raises OnSaveGame when the app is paused or quits, which
 * BoardManager handles by saving the board.
 */
using System;
using Facebook.Unity;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public SkinStore skinStore;
    private static GameManager instance;
    public static GameManager Instance { get { return instance; } }

    public static event Action OnSaveGame;

    private void Start()
    {
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;

        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, null);
        }
        else
        {
            FB.ActivateApp();
        }

        if (DataManager.SoundOn != 1)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }

    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }




    private void Awake()
    {
        instance = this;
    }

    private void OnApplicationPause(bool pause)
    {
        // Only the pause, not the resume, triggers a save.
        if (pause)
        {
            if(OnSaveGame != null)
            {
                OnSaveGame();
            }
        }
    }

    private void OnApplicationQuit()
    {
        if(OnSaveGame != null)
        {
            OnSaveGame();
        }
    }


}
