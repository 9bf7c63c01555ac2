using UnityEngine;

/// <summary>
/// Car prefab that a CarCfg skin refers to.
/// </summary>
public class Ballid : MonoBehaviour
{
}
