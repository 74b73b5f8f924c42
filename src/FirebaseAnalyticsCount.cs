/// <summary>
/// Counts sent with analytics events.
/// </summary>
public class FirebaseAnalyticsCount
{
    /// <summary>
    /// Created on first GetInstance call.
    /// </summary>
    private static FirebaseAnalyticsCount Instance;

    public int Analytics_Skip_Count;

    /// <summary>
    /// Later calls return the same instance, so every caller shares one Analytics_Skip_Count.
    /// </summary>
    public static FirebaseAnalyticsCount GetInstance()
    {
        if (Instance == null)
        {
            Instance = new FirebaseAnalyticsCount();
        }
        return Instance;
    }
}
