using System.IO;
using UnityEngine;

public static class Utility
{
    /// <summary>
    /// The file of that name under Application.persistentDataPath.
    /// </summary>
    public static string SavedDataPath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    /// <summary>
    /// True when the layer of the object collided with is in mask.
    /// </summary>
    public static bool CheckLayer(Collision2D col, LayerMask mask)
    {
        return (mask.value & (1 << col.gameObject.layer)) != 0;
    }
}
