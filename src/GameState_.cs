using UnityEngine;

/// <summary>
/// The end of a run: the dead page, which stores the run's coins, or first the revive offer.
/// </summary>
public class GameState_
{
    public static void DeadEvent(int point)
    {
        Debug.Log("DeadEvent point:" + point.ToString());
        OpenPage_.op.OpenPage(PageType.DeadPage);
    }

    /// <summary>
    /// Opens the offer page one time in perChange_Reborn, so every time with 1.
    /// </summary>
    public static bool openASDrandom()
    {
        if (Random.Range(0, Game_Play.gp.perChange_Reborn) != 0) { return false; }

        OpenPage_.op.OpenPage(PageType.RebornPage);
        return true;
    }
}
