/*
 * Shows a multi-page tutorial summary. Show hides every other panel and opens page 0, the Next and
 * Last buttons move currentPage by one, and Close hides this panel and shows the others again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Febucci.UI;


/// <summary>
/// 教程汇总面板
/// </summary>
public class TutorialSumPanel : BasePanel
{
    public List<GameObject> pages = new List<GameObject>();
    public GameObject nextButton;
    public GameObject lastButton;
    public GameObject closeButton;

    int currentPage;
    
    public override void Show()
    {
        Singleton<UIManager>.Instance().HideAllPanel(this, this);
        base.Show();

        ShowPage(0);
    }

    /// <summary>
    /// Activates only the page at the given index and sets the arrows from its position: page 0
    /// hides Last, the final page hides Next, and any middle page shows both. With three pages,
    /// ShowPage(1) shows both buttons and hides pages 0 and 2.
    /// </summary>
    void ShowPage(int page)
    {
        currentPage = page;
        for (int i = 0; i < pages.Count; i++)
        {
            if(i == page)
            {
                pages[i].SetActive(true);
                if(i == 0)
                {
                    lastButton.SetActive(false);
                    nextButton.SetActive(true);
                }
                else if(i == pages.Count - 1)
                {
                    lastButton.SetActive(true);
                    nextButton.SetActive(false);
                }
                else
                {
                    lastButton.SetActive(true);
                    nextButton.SetActive(true);
                }
            }
            else
            {
                pages[i].SetActive(false);
            }
        }
    }

    void NextPage()
    {
        ShowPage(currentPage + 1);
    }

    void LastPage()
    {
        ShowPage(currentPage - 1);
    }

    /// <summary>
    /// Button names are matched as exact strings, and any other name does nothing.
    /// </summary>
    protected override void OnClick(string btnName)
    {
        if (btnName == "CloseButton")
        {
            Hide();
            Singleton<UIManager>.Instance().ShowAllPanel(this);
        }
        if(btnName == "NextButton")
        {
            NextPage();
        }
        if(btnName == "LastButton")
        {
            LastPage();
        }
    }
}
