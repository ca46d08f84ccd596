/*
 * Drives the in-game HUD: level labels, score, high score, a percentage figure and a level
 * progress bar, plus pause and rank buttons. While enabled it listens to BoardManager.OnScore.
 * Each event adds points to DataManager, tweens the score text, may raise the level and trigger
 * the level-up screen, and retweens the bar.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameScreen : MonoBehaviour
{
    public Button pauseButton;
    public Button rankButton;
    public Image fillImage;
    public TextMeshProUGUI currentLevelText;
    public TextMeshProUGUI nextLevelText;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI highScoreText;
    public TextMeshProUGUI percentageText;
    public Animator animator;
    public Animator rankAnimator;
    
    private void Start()
    {
        pauseButton.onClick.AddListener(Handle_Pause);
        rankButton.onClick.AddListener(Handle_Rank);
    }
    
    void Handle_Rank()
    {
        rankAnimator.Play("rank_opening", -1, 0f);
    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so re-enabling the screen never stacks handlers.
        BoardManager.OnScore += UpdateScore;
        currentLevelText.text = DataManager.Level.ToString();
        nextLevelText.text = (DataManager.Level+1).ToString();
        SetHighScore();
        SetScore(DataManager.Score);
        // Tweens the bar over 0.3 seconds from its current fill to 0.09 + 0.41 × (ProgressScore /
        // LevelScores[Level]).
        DOTween.To(DoProgressBar, fillImage.fillAmount, DataManager.ProgressScore / BoardManager.Instance.boardData.LevelScores[DataManager.Level] * 0.41f + 0.09f, 0.3f);
    }

    private void OnDisable()
    {
        BoardManager.OnScore -= UpdateScore;
    }

    void Handle_Pause()
    {
        UIManager.Instance.OpenPauseScreen();
    }

    void UpdateScore(int _number, bool gameEnd)
    {
        // Each event is worth 2^_number times the level, so _number 3 at level 2 adds 16. Score
        // always grows, but ProgressScore only grows while the game hasn't ended.
        DataManager.Score += Mathf.Pow(2, _number) * DataManager.Level;
        if (!gameEnd)
        {
            DataManager.ProgressScore += Mathf.Pow(2, _number) * DataManager.Level;
        }
        DOTween.To(SetScore, DataManager.Score- Mathf.Pow(2,_number) * DataManager.Level, DataManager.Score, 0.2f);
        // The level rises when the cumulative Score reaches LevelScores[Level], and never after
        // the game has ended.
        if (DataManager.Score >= BoardManager.Instance.boardData.LevelScores[DataManager.Level] && !gameEnd)
        {
            DataManager.Level++;
            currentLevelText.text = DataManager.Level.ToString();
            nextLevelText.text = (DataManager.Level+1).ToString();
            UIManager.Instance.OpenLevelUpScreen();
            // After the increment, Level-1 is the level just finished, so that level's span leaves
            // ProgressScore. With LevelScores[1]=100 and LevelScores[2]=300, finishing level 2
            // subtracts 200.
            DataManager.ProgressScore -= BoardManager.Instance.boardData.LevelScores[DataManager.Level - 1] - BoardManager.Instance.boardData.LevelScores[DataManager.Level - 2] ;
        }
        if(DataManager.Score >= DataManager.HighScore)
        {
            DataManager.HighScore = DataManager.Score;
            SetHighScore();
        }
        // Same bar mapping with slightly different constants: a ratio of 0 fills 0.097 and a ratio
        // of 1 fills about 0.5.
        DOTween.To(DoProgressBar, fillImage.fillAmount, DataManager.ProgressScore/ BoardManager.Instance.boardData.LevelScores[DataManager.Level] * 0.4028f + 0.097f, 0.3f);
    }

    private void SetScore(float score)
    {
        // Suffix tests run smallest first, so the largest match wins: 2,500,000 shows "2.50M",
        // while exactly 1000 stays "1000" because the tests are strict.
        scoreText.text = score.ToString("F0");
        if(score > 1000f)
        {
            scoreText.text = (score / 1000f).ToString("F2") + "K";
        }
        if (score > 1000000f)
        {
            scoreText.text = (score / 1000000f).ToString("F2") + "M";
        }
        if (score > 1000000000f)
        {
            scoreText.text = (score / 1000000000f).ToString("F2") + "B";
        }
    }
    void SetHighScore()
    {
        highScoreText.text = DataManager.HighScore.ToString("F0");
        if (DataManager.HighScore > 1000f)
        {
            highScoreText.text = (DataManager.HighScore / 1000f).ToString("F2") + "K";
        }
        if (DataManager.HighScore > 1000000f)
        {
            highScoreText.text = (DataManager.HighScore / 1000000f).ToString("F2") + "M";
        }
        if (DataManager.HighScore > 1000000000f)
        {
            highScoreText.text = (DataManager.HighScore / 1000000000f).ToString("F2") + "B";
        }
        // Shows 100 minus the truncated HighScore*10000/5852156, floored at 1; a high score of 0
        // shows "%100".
        if ((100 - (int)(DataManager.HighScore*10000 / 5852156f)) >= 1)
        {
            percentageText.text = "%" +  (100 - (int)(DataManager.HighScore*10000 / 5852156f));
        }
        else
        {
            percentageText.text = "%1";
        }
        
    }
    void DoProgressBar(float amount)
    {
        fillImage.fillAmount = amount;
    }

    public void PlayReminderAnimation()
    {
        animator.Play("GameEnd");
    }

    public void StopReminderAnimation()
    {
        animator.Play("Idle");
    }
}
