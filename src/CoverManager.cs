/*
 * Scene singleton exposing the game status and a reactive camera speed starting at 1; Instance is
 * set in Awake.
 */
using UniRx;
using UnityEngine;
public class CoverManager : MonoBehaviour
{
    public static CoverManager Instance;
    public GameStatus gameStatus;

    public FloatReactiveProperty camSpeed = new FloatReactiveProperty(1);

    private void Awake()
    {
        Instance = this;
    }
}
