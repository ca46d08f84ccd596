/*
 * Pause menu that resumes play, toggles sound or restarts the run. Sound state lives in
 * DataManager.SoundOn, where 1 means on, and is applied through AudioListener.volume with matching
 * icons from the skin store. Replay clears score, moves, progress and level, restarts the board,
 * saves an empty "Numbers" array and reloads the active scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseScreen : MonoBehaviour
{
    public Animator animator;
    public Button playButton;
    public Button soundButton;
    public Button replayButton;
    public Image soundImage;

    private void Start()
    {
        playButton.onClick.AddListener(Handle_PlayButton);
        soundButton.onClick.AddListener(Handle_SoundButton);
        replayButton.onClick.AddListener(Handle_ReplayButton);
        // Any stored value other than 1 is treated as sound off.
        if(DataManager.SoundOn != 1)
        {
            AudioListener.volume = 0;
            soundImage.sprite = GameManager.Instance.skinStore.SoundOff; 
        }
        else
        {
            AudioListener.volume = 1;
            soundImage.sprite = GameManager.Instance.skinStore.SoundOn;
        }
    }

    private void OnEnable()
    {
        animator.Play("paused_screen",-1,0f);
    }

    public void Handle_ReplayButton()
    {
        DataManager.Score = 0;
        DataManager.MoveCount = 0;
        DataManager.ProgressScore = 0;
        DataManager.Level = 1;
        BoardManager.Instance.Restart();
        int[] array = new int[0];
        PlayerPrefsX.SetIntArray("Numbers", array);
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
    }

    void Handle_SoundButton()
    {
        if (DataManager.SoundOn == 1)
        {
            DataManager.SoundOn = 0;
            AudioListener.volume = 0;
            soundImage.sprite = GameManager.Instance.skinStore.SoundOff;
        }
        else
        {
            DataManager.SoundOn = 1;
            AudioListener.volume = 1;
            soundImage.sprite = GameManager.Instance.skinStore.SoundOn;
        }
    }

    void Handle_PlayButton()
    {
        // Plays the closing animation; the coroutine then waits 0.5 seconds before deactivating,
        // so the animation can run first.
        animator.Play("paused_screen_closing",-1,0f);
        StartCoroutine(ClosePanel());
    }

    private IEnumerator ClosePanel()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }
}
