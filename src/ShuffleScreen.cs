/*
 * Notice that hides itself two seconds after each time it is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShuffleScreen : MonoBehaviour
{
    private void OnEnable()
    {
        StartCoroutine(ClosePanel());
    }

    private IEnumerator ClosePanel()
    {
        yield return new WaitForSeconds(2f);
        gameObject.SetActive(false);
    }
}
