/*
 * On awake, this window reads the saved ranking through RankManager. It instantiates one "item"
 * object per entry from the rankitem bundle path under uiItemParent and gives each its rank.
 * Created entries are kept in allItem, so the close button can release each one before asking
 * UIManagerTools to close the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankListWindow : Window
{
    private RankListPanel listPanel;
    private List<GameObject> allItem;
    private string abPath;
    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        abPath = Application.streamingAssetsPath + "/GameRes/rankitem";
        listPanel = MyGameObj.GetComponent<RankListPanel>();

        AddButtonClickListener(listPanel.btnClose, Close);

        allItem = new List<GameObject>();
        LoadItem();
    }

    private void LoadItem()
    {
        RankDataDic data = RankManager.Instance.Read();
        // A null result or an empty list creates no entries.
        if (data!=null)
        {
            if (data.rankingUserDatas.Count>0)
            {
                for (int i=0;i< data.rankingUserDatas.Count;i++)
                {
                    GameObject obj = Singleton<ResManager>.Instance.ResLoadInstanceGameObjct("item", abPath,true, listPanel.uiItemParent);
                    if (obj !=null)
                    {
                      RankItem rankItem = obj.GetComponent<RankItem>();
                        if (rankItem !=null)
                        {
                            // i is zero-based, so the first entry shows rank 1.
                            rankItem.Init(i+1, data.rankingUserDatas[i]);
                            allItem.Add(obj);
                        }
                    }
                }
            }
        }
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    private void Close()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        for (int i = 0; i < allItem.Count; i++)
        {
            Singleton<ResManager>.Instance.ReleaseInsGameObject(abPath, allItem[i]);
        }

        Singleton<UIManagerTools>.Instance.CloseRankListPanel();
    }
    public override void OnUpdate()
    {
        base.OnUpdate();
    }
}
