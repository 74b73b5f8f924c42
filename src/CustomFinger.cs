/*
 * Holds one tracked touch: its id, start and latest screen positions, phase, accumulated time and
 * whether an event has already been fired for it.
 */
using UnityEngine;

/// <summary>
/// 自定义的用户触击手指
/// </summary>
public class CustomFinger
{
    public int id;
    public Vector2 InitPosition;
    public Vector2 CurrentPosition;
    public TouchPhase touchPhase;//触点位相,判断用户手指类型，是开始 Began 、移动 Moved 、静止 Stationary 还是结束( Cancel | End)
    private TouchMoveDir TouchMoveDir;
    public bool isDispatch;
    public float deltaTime;

    public TouchPhase GetTouchPhase() {
        return touchPhase;
    }

    /// <summary>
    /// Only the sign of the horizontal offset counts, so a purely vertical move reports idle.
    /// </summary>
    public TouchMoveDir GetTouchMoveDir()
    {
        Vector2 offset = CurrentPosition - InitPosition;
        if (offset.x > 0)
        {
            TouchMoveDir = TouchMoveDir.right;
        }
        else if (offset.x < 0)
        {
            TouchMoveDir = TouchMoveDir.left;
        }
        else
        {
            TouchMoveDir = TouchMoveDir.idle;
        }
        return TouchMoveDir;
    }

    public float GetMoveDistance()
    {
        return (CurrentPosition - InitPosition).magnitude;
    }
}
