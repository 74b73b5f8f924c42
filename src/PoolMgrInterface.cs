/// <summary>
/// 音符对象池接口
/// </summary>
public interface PoolMgrInterface
{
    /// <summary>
    /// NoteController.Destroyself calls this after hiding the note's object.
    /// </summary>
    void ReturnNoteToPool(NoteControllerBase note);

    NoteControllerBase GetNoteFromPool(int GoType);
}
