// Stand-in for the NGUI widgets the game sets: they hold the values, nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class UITexture : MonoBehaviour
{
    public float fillAmount = 1;
}
