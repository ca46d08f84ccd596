using UnityEngine;

/// <summary>
/// The first-run hint, shown until the first move.
/// </summary>
public class TutorialScreen : MonoBehaviour
{
}
