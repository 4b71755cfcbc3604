using UnityEngine;

/// <summary>
/// The end page: shows the run's score and coins whenever it opens, and adds to "mycoin" the coins
/// not stored yet, so whichever path opens it the run's coins are stored once.
/// </summary>
public class _DeadPage : MonoBehaviour
{
    public UILabel _uiLabelPoint;
    public UILabel _uiLabelCoin;
    int coinSaved;

    void OnEnable()
    {
        setBonus();
    }

    /// <summary>
    /// Gui_ calls it again after adding the deal bonus to COIN.
    /// </summary>
    public void setBonus()
    {
        _uiLabelPoint.text = Game_Play.gp.point.ToString("#,##0");
        _uiLabelCoin.text = Game_Play.COIN.ToString("#,##0");

        Game_Play.savecoin(Game_Play.COIN - coinSaved);
        coinSaved = Game_Play.COIN;
    }
}
