/*
 * Shows the finger object only while the game state is Tutorial, following state changes until
 * this object is destroyed.
 */
using UniRx;
using UnityEngine;

public class TutorialFinger : MonoBehaviour
{
    public GameStatus gameStatus;
    public GameObject finger;
    void Start()
    {
        gameStatus.gameState.Select(s => s == GameState.Tutorial).Subscribe(b => { finger.SetActive(b); }).AddTo(this);
    }
}
