/*
 * Revive prompt with a countdown: the coroutine shows 5 down to 0, one second apart, and
 * deactivates the panel a second after 0. Both buttons stop the coroutines and hide the panel at
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ReviveScreen : MonoBehaviour
{
    public Button reviveButton;
    public Button closeButton;
    public TextMeshProUGUI countdownText;

    private void Start()
    {
        reviveButton.onClick.AddListener(Handle_Revive);
        closeButton.onClick.AddListener(Handle_Close);
        StartCoroutine(ReviveRoutine());
    }

    void OnEnable()
    {
        // Each enable starts a fresh countdown from 5.
        StartCoroutine(ReviveRoutine());
    }

    void Handle_Close()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    void Handle_Revive()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    private IEnumerator ReviveRoutine()
    {
        // Six text updates cover 5, 4, 3, 2, 1 and 0, so the panel stays up for six seconds unless
        // a button closes it.
        int i = 5;
        countdownText.text = i.ToString();
        yield return new WaitForSeconds(1f);
        i--;
        countdownText.text = i.ToString();
        yield return new WaitForSeconds(1f);
        i--;
        countdownText.text = i.ToString();
        yield return new WaitForSeconds(1f);
        i--;
        countdownText.text = i.ToString();
        yield return new WaitForSeconds(1f);
        i--;
        countdownText.text = i.ToString();
        yield return new WaitForSeconds(1f);
        i--;
        countdownText.text = i.ToString();
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }
}
