using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Items are made from the prefab under the pool at its initial position, handed out active and
/// taken back inactive for reuse.
/// </summary>
public class Pool<T> : MonoBehaviour, IBasePoolInterface<T> where T : Component
{
    public T prefab;
    private readonly List<T> idleItems = new List<T>();
    private Vector3 initialPosition;

    public void SetInitialPosition(Vector3 position)
    {
        initialPosition = position;
    }

    public void Warm(int count)
    {
        for (int i = 0; i < count; i++)
        {
            ReturnItem(CreateItem());
        }
    }

    public T CreateItem()
    {
        return Instantiate(prefab, initialPosition, Quaternion.identity, transform);
    }

    /// <summary>
    /// Makes a new item when none is idle.
    /// </summary>
    public T GetItem()
    {
        T item;
        if (idleItems.Count > 0)
        {
            item = idleItems[idleItems.Count - 1];
            idleItems.RemoveAt(idleItems.Count - 1);
        }
        else
        {
            item = CreateItem();
        }
        item.gameObject.SetActive(true);
        return item;
    }

    public void ReturnItem(T item)
    {
        item.gameObject.SetActive(false);
        item.transform.SetParent(transform);
        item.transform.position = initialPosition;
        idleItems.Add(item);
    }
}
