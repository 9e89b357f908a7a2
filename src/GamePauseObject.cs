/*
 * Counts enabled instances in a static counter that all instances share, and on each enable or
 * disable calls SetPause with true only when the count is zero.
 */
using UnityEngine;

public class GamePauseObject : MonoBehaviour
{
    static int activeObjectsCount = 0;

    void OnEnable()
    {
        activeObjectsCount++;
        PauseUpdate();
    }

    void OnDisable()
    {
        activeObjectsCount--;
        PauseUpdate();
    }

    void PauseUpdate()
    {
        if (UIServer.main != null)
        {
            UIServer.main.SetPause(activeObjectsCount == 0);
        }
    }
}
