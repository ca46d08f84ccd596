using UnityEngine;

/// <summary>
/// The parent of the combo feedback.
/// </summary>
public class ComboScreen : MonoBehaviour
{
}
