using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out instances of a prefab, reusing the ones given back.
/// </summary>
public class ObjectPooler<T> where T : Component
{
    private readonly T _prefab;
    private readonly Stack<T> _kept = new Stack<T>();

    public ObjectPooler(T prefab)
    {
        _prefab = prefab;
    }

    public T Rent()
    {
        T item = _kept.Count > 0 ? _kept.Pop() : Object.Instantiate(_prefab);
        item.gameObject.SetActive(true);
        return item;
    }

    public void Return(T item)
    {
        item.gameObject.SetActive(false);
        _kept.Push(item);
    }
}
