/*
 * Shows help topics as a paged list and fades the whole menu in and out. BringIn binds each topic
 * button in Groups to the help at the same index and builds a single top page that holds TopPage.
 * Pressing a topic stores it in mCurrentHelp and rebuilds the list with one page per entry after
 * the top page. Back or scrolling to page 0 clears the topic and goes back to the top-only list;
 * back with no topic open fades out and terminates.
 */
using UnityEngine;
using System.Collections;

public class Menu_Help : ELEZ_Menu
{
    public override void Terminate()
    {
        base.Terminate();
        // Fades alpha from 1 to 0 over 0.3 s, with iTween calling OnUpdateAlpha by name for each
        // value.
        Hashtable prm_table = iTween.Hash();
        prm_table.Add("from", 1.0f);
        prm_table.Add("to",   0.0f);
        prm_table.Add("time", 0.3f);
        prm_table.Add("easetype", iTween.EaseType.linear);
        prm_table.Add("onupdate","OnUpdateAlpha");
        iTween.ValueTo(this.gameObject,prm_table);
    }
    
    public override bool OnButtonPressed(ELEZ_ButtonAction iButton)
    {
        if(SceneManager.IsChangeScene()) return false;
        if(!IsEnable()) return false;
        // A topic press while a topic is already open is swallowed. Page 1 is the first page of
        // the new topic.
        if(iButton.IsParameter<Help>())
        {
            if(mCurrentHelp == null)
            {
                mCurrentHelp = iButton.GetParameter<Help>();
                MakePages();
                Pages.SetCurrentPage(1);
            }
            return true;
        }
        return base.OnButtonPressed(iButton);
    }
    
    protected override void OnBack()
    {
        if(mCurrentHelp != null)
        {
            mCurrentHelp = null;
            MakePages();
            Pages.SetCurrentPage(0);
        }
        else
        {
            Terminate();
        }
    }

    protected override void BringIn(GameObject resume_object)
    {
        base.BringIn(resume_object);
        mCurrentHelp = null;
        Help[] prm_helps = Helps.GetHelps();
        // Helps must hold at least Groups.Length entries, since each index is read directly.
        for(int i = 0;i < Groups.Length;i++)
        {
            Groups[i].SetParameter<Help>(prm_helps[i]);
            Groups[i].GetComponentInChildren<SpriteText>().Text = prm_helps[i].Name;
        }
        MakePages();
        Hashtable prm_table = iTween.Hash();
        prm_table.Add("from", 0.0f);
        prm_table.Add("to",   1.0f);
        prm_table.Add("time", 0.3f);
        prm_table.Add("easetype", iTween.EaseType.linear);
        prm_table.Add("onupdate","OnUpdateAlpha");
        iTween.ValueTo(this.gameObject,prm_table);
    }
    
    protected override void Start()
    {
        base.Start();
        OnUpdateAlpha(0.0f);
    }
    
    private void Update()
    {
        int prm_current = Pages.GetCurrentPage();
        // The dots count only topic pages, so page 1 maps to dot 0 and the top page to -1.
        Dots.SetIndex(prm_current - 1);
        if(!Pages.IsSampling() && prm_current == 0)
        {
            mCurrentHelp = null;
            MakePages();
        }
    }
    
    public void MakePages()
    {
        // TopPage is detached before the old pages are cleared, then reattached at the origin of
        // the new first page.
        TopPage.parent = null;
        Pages.ClearItems(true);
        UI_HelpPage prm_page;
        prm_page = UI_Manager.CreateUI<UI_HelpPage>("UI_HelpPage");
        Pages.AddItem(prm_page.GetComponent<UI_ScrollListItem>());
        prm_page.SetUp(null,0);
        TopPage.parent = prm_page.transform;
        TopPage.localPosition = Vector3.zero;
        // Paging is enabled only while a topic is open.
        Pages.SetEnabled(mCurrentHelp != null);
        if(mCurrentHelp == null)
        {
            Dots.SetUp(0);
        }
        else
        {
            for(int i = 0;i < mCurrentHelp.Pages.Length;i++)
            {
                prm_page = UI_Manager.CreateUI<UI_HelpPage>("UI_HelpPage");
                Pages.AddItem(prm_page.GetComponent<UI_ScrollListItem>());
                prm_page.SetUp(mCurrentHelp,i);
            }
            Dots.SetUp(Pages.GetItemCount() - 1);
        }
    }
    
    private void OnUpdateAlpha(float iAlpha)
    {
        UI_Color prm_col = GetComponent<UI_Color>();
        prm_col.SetAlpha(iAlpha);
    }
    
    public ELEZ_ButtonGroup[] Groups;
    public UI_PagingList Pages;
    public UI_PagingDots Dots;
    public Transform TopPage;
    private Help mCurrentHelp;
}
