/*
 * Spins this object about its z axis at speed degrees per second, but only while the game state is
 * InLevel.
 */
using UnityEngine;

public class CircleRotate : MonoBehaviour
{
    public GameStatus gameStatus;
    public float speed = 10;
    Vector3 rotateAngle=Vector3.zero;

    // Update is called once per frame
    void Update()
    {
        if (gameStatus.gameState.Value == GameState.InLevel)
        {
            // Only z is written, so the other components stay 0.
            rotateAngle.z = speed * Time.deltaTime;
            transform.Rotate(rotateAngle);
        }
    }
}
