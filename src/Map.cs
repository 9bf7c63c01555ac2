/*
 * Empty component that marks a map prefab; MainManager instantiates one after a scene load.
 */
using UnityEngine;
using UniRx;
public class Map : MonoBehaviour
{


}
