using UnityEngine;

/// <summary>
/// The revive offer page; Gui_._CheangeTextDeal turns its labels into the deal bonus.
/// </summary>
public class _SpecialAds : MonoBehaviour
{
    public UILabel _uiLabelHead;
    public UILabel _uiLabelData;
}
