using UnityEngine;

/// <summary>
/// A thrown note: flies from the throw point to its side's punch point, landing at
/// accurateBeatTime on the song's clock. Unjudged past deadlineTime it is missed; once judged it
/// flies off (accurate) or falls (other hits), then goes back to the pool.
/// </summary>
public class NoteController : NoteControllerBase
{
    /// <summary>
    /// Seconds a judged note takes to fly off or fall.
    /// </summary>
    private const float GoneTime = 0.5f;

    private Vector3 judgedFrom;
    private Vector3 judgedTo;
    private float judgedAt;

    public override void PopulateInitialValues(bool defaultPunchPosition = true)
    {
        float side = ThrowDirection == "left" ? 1 : -1;
        NoteEachStagePos = new Vector3[]
        {
            new Vector3(ThrowPosX, ThrowPosY, ThrowPosZ),
            new Vector3(DefaultPunchPosX * side, DefaultPunchPosY, DefaultPunchPosZ),
        };
        transform.position = NoteEachStagePos[0];
        isHit = false;
    }

    void Update()
    {
        if (isHit)
        {
            float gone = (Time.time - judgedAt) / GoneTime;
            transform.position = Vector3.Lerp(judgedFrom, judgedTo, gone);
            if (gone >= 1)
            {
                Destroyself();
            }
            return;
        }

        float now = gameController.getCurrentPlayTime();
        transform.position = Vector3.Lerp(NoteEachStagePos[0], NoteEachStagePos[1], (now - CreatTime) / TotalflyingTime);
        if (now > deadlineTime)
        {
            gameController.JudgeNote(this, 5);
            Destroyself();
        }
    }

    public override void ChangeToAccuratePunch()
    {
        Judged(SwipeHidePosition);
    }

    public override void ChangeToNoneAccuratePunch()
    {
        Judged(MissFallPos);
    }

    void Judged(Vector3 target)
    {
        isHit = true;
        judgedFrom = transform.position;
        judgedTo = target;
        judgedAt = Time.time;
    }

    public override void Destroyself()
    {
        gameObject.SetActive(false);
        PoolMgr.Instance().ReturnNoteToPool(this);
        gameController.noteList.Remove(this);
    }
}
