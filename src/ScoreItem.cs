using System.Collections;
using TMPro;
using UnityEngine;

public class ScoreItem : MonoBehaviour
{
    public TextMeshProUGUI scoreText;
    public Animator animator;

    /// <summary>
    /// Shows the points of a merge of that value, counted as GameScreen.UpdateScore counts them.
    /// </summary>
    public void PlayScoreAnimation(int value)
    {
        scoreText.text = "+" + Mathf.Pow(2, value) * DataManager.Level;
        animator.Play("score_item", -1, 0f);
        StartCoroutine(ReturnRoutine());
    }

    private IEnumerator ReturnRoutine()
    {
        yield return new WaitForSeconds(1f);
        ScoreItemPool.Instance.ReturnItem(this);
    }
}
