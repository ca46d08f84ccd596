/*
 * Declares item kinds and a generic pool contract for creating, taking and returning items.
 */
using UnityEngine;

public enum ItemType
{
    NORMAL,BOMB
}

public interface IBasePoolInterface<T>
{
    T CreateItem();

    T GetItem();

    void ReturnItem(T item);
}
