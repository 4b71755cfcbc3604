using UnityEngine;

public enum PageType { MenuPage, PausePage, DeadPage, RebornPage }

/// <summary>
/// Keeps one page open at a time over the play HUD; pages holds one object for each PageType, in
/// its order. The menu page opens with the scene.
/// </summary>
public class OpenPage_ : MonoBehaviour
{
    public static OpenPage_ op;
    public GameObject[] pages;
    public GameObject playPage;
    public GameObject page;

    void Start()
    {
        op = this;
        OpenPage(PageType.MenuPage);
    }

    public void OpenPage(PageType type)
    {
        ClosePage();
        page = pages[(int)type];
        page.SetActive(true);
    }

    public void ClosePage()
    {
        if (page != null) { page.SetActive(false); }
        page = null;
    }

    public void OpenPlayPage()
    {
        playPage.SetActive(true);
    }
}
