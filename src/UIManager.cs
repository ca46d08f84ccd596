/*
 * Holds the scene's screen objects and shows each one by activating its GameObject, with static
 * access through Instance; on start it shows the tutorial when the player has not finished it,
 * then the game screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    private static UIManager instance;
    public static UIManager Instance { get { return instance; } }

    public GameScreen gameScreen;
    public ReviveScreen reviveScreen;
    public LevelUpScreen levelUpScreen;
    public PauseScreen pauseScreen;
    public EndGameScreen endGameScreen;
    public ComboScreen comboScreen;
    public TutorialScreen tutorialScreen;
    public ShuffleScreen shuffleScreen;

    private void Awake()
    {
        // Each Awake overwrites the static reference, so the most recent UIManager to wake becomes
        // Instance.
        instance = this;
    }

    void Start()
    {
        if (!DataManager.TutorialCompleted)
            tutorialScreen.gameObject.SetActive(true);
        OpenGameScreen();
    }

    void Handle_Restart()
    {
        // Reloading the active scene by its own build index restarts the level from the scene's
        // initial state.
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
    }

    public void OpenGameScreen()
    {
        // The Open methods only activate their screen and never hide another, so several screens
        // can be shown at once.
        gameScreen.gameObject.SetActive(true);
    }

    public void OpenReviveScreen()
    {
        reviveScreen.gameObject.SetActive(true);
    }

    public void OpenLevelUpScreen()
    {
        levelUpScreen.gameObject.SetActive(true);
    }

    public void OpenPauseScreen()
    {
        pauseScreen.gameObject.SetActive(true);
    }

    public void OpenEndGameScreen()
    {
        endGameScreen.gameObject.SetActive(true);
    }

    public void OpenShuffleScreen()
    {
        shuffleScreen.gameObject.SetActive(true);
    }
}
