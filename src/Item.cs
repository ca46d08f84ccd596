using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bubble. It shows the skin's sprite for its value, tinted with the value's colour.
/// </summary>
public class Item : MonoBehaviour
{
    public int value;
    public int index;
    public ItemType itemType;
    public Animator animator;
    public Image image;

    /// <summary>
    /// A new ring bubble at that index.
    /// </summary>
    public void Initialize(int _index)
    {
        Load(_index, BoardManager.Instance.GetNumber());
    }

    /// <summary>
    /// Sets index and value without moving the bubble.
    /// </summary>
    public void Load(int _index, int _value)
    {
        index = _index;
        value = _value;
        UpdateImage();
    }

    /// <summary>
    /// Moves the bubble to the centre as its first child, so the current bubble, set last, draws
    /// over it.
    /// </summary>
    public void Load(int _value)
    {
        transform.SetParent(BoardManager.Instance.centerPoint);
        transform.localPosition = Vector3.zero;
        transform.SetAsFirstSibling();
        value = _value;
        UpdateImage();
    }

    public void Spawn()
    {
        Load(BoardManager.Instance.GetNumber());
    }

    /// <summary>
    /// The centre bubble joins the ring at that index, and the board is resolved.
    /// </summary>
    public void Place(int _index)
    {
        transform.SetParent(BoardManager.Instance.parent);
        transform.SetSiblingIndex(_index);
        BoardManager.Instance.boardItems.Insert(_index, this);
        BoardManager.Instance.UpdateIndexes();
    }

    /// <summary>
    /// After a merge the bubble takes the next number.
    /// </summary>
    public void UpdateItem()
    {
        value++;
        UpdateImage();
    }

    private void UpdateImage()
    {
        image.sprite = GameManager.Instance.skinStore.Numbers[value];
        image.color = GameManager.Instance.skinStore.NumberColors[value];
    }
}
