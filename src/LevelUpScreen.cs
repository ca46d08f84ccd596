/*
 * Level-up banner. On each enable it plays a sound, shows the new level and its score multiplier,
 * increments DataManager.Range, and logs a Facebook app event if the SDK is initialized. After 2.5
 * seconds it notifies BoardManager and hides itself.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using TMPro;
using UnityEngine;

public class LevelUpScreen : MonoBehaviour
{
    public TextMeshProUGUI newLevelText;
    public TextMeshProUGUI infoText;
    public AudioSource audioSource;
    private void OnEnable()
    {
        audioSource.Play();
        newLevelText.text = DataManager.Level.ToString();
        infoText.text = "You will get " + DataManager.Level + "x score";
        DataManager.Range++;
        StartCoroutine(CloseScreenRoutine());
        
        if (FB.IsInitialized)
        {
            FB.LogAppEvent("Level_" + DataManager.Level, null, null);
        }
    }

    private IEnumerator CloseScreenRoutine()
    {
        yield return new WaitForSeconds(2.5f);
        BoardManager.Instance.OnLevelUp();
        gameObject.SetActive(false);
    }
}
