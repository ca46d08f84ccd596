using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BlowParticle : MonoBehaviour
{
    public Image image;

    /// <summary>
    /// The burst at that position in that number's colour; it goes back to the pool once played.
    /// </summary>
    public void PlayParticle(Vector3 position, int value)
    {
        transform.position = position;
        image.color = GameManager.Instance.skinStore.NumberColors[value];
        StartCoroutine(ReturnRoutine());
    }

    private IEnumerator ReturnRoutine()
    {
        yield return new WaitForSeconds(0.5f);
        BlowParticlePool.Instance.ReturnItem(this);
    }
}
