/// <summary>
/// Which way a finger moved along x (CustomFinger.GetTouchMoveDir).
/// </summary>
public enum TouchMoveDir
{
    left,
    right,
    idle,
}
