using UnityEngine;

/// <summary>
/// Lays the children of its transform evenly on a circle of Radius around it, in sibling order:
/// the first at the top, the rest counterclockwise. While enabled it keeps them there.
/// </summary>
public class RadialLayout : MonoBehaviour
{
    public float Radius;

    private void Update()
    {
        OnValueChanged();
    }

    public void OnValueChanged()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            float angle = (90f + 360f * i / transform.childCount) * Mathf.Deg2Rad;
            transform.GetChild(i).localPosition = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle)) * Radius;
        }
    }
}
