using System.Collections;
using TMPro;
using UnityEngine;

public class Combo : MonoBehaviour
{
    public TextMeshProUGUI feedbackText;
    public Animator animator;

    /// <summary>
    /// Praise for a ring cleared down to one bubble.
    /// </summary>
    public void PlayFeedback(Transform parent)
    {
        Play(parent, "Perfect!");
    }

    public void PlayComboFeedback(Transform parent, int count)
    {
        Play(parent, "Combo x" + count);
    }

    private void Play(Transform parent, string text)
    {
        transform.SetParent(parent);
        transform.localPosition = Vector3.zero;
        feedbackText.text = text;
        animator.Play("combo", -1, 0f);
        StartCoroutine(ReturnRoutine());
    }

    private IEnumerator ReturnRoutine()
    {
        yield return new WaitForSeconds(1f);
        ComboPool.Instance.ReturnItem(this);
    }
}
