/*
 * A component with scene and worker methods whose bodies are empty.
 */
using UnityEngine;

public class Superman_V2 : MonoBehaviour
{
    public void EnterScense() {
    }

    public void StartWorker(int brickCount, int brickDisTime) {
    }

    public void ExitScense() {

    }
}
