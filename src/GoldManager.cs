/*
 * Queues positive gold amounts in arrival order and drives a display panel. The panel opens when
 * the queue has items and closes after three seconds of accumulated frame time. GetGoldCount hands
 * the amounts out oldest first.
 */
using System.Collections.Generic;
using UnityEngine;

//金币管理
public class GoldManager {
    private static GoldManager instance;
    public static GoldManager Instance {
        get {
            if (instance==null) {
                instance = new GoldManager();
            }

            return instance;
        }
    }

    public GoldManager() {
        goldLists = new List<int>();
        isShowFinish = false;
    }

    private List<int> goldLists;//保存每次加金币的数量

    private bool isShowFinish;//是否显示完成
    private float showInterval;//显示的间隔时间


    private void AddList(int goldCount) {
        if (goldCount<=0) {//如果是金币数量是0，或者小于0的就不显示了
            return;
        }
        goldLists.Add(goldCount);//增加金币数量
    }

    

    //设置金币的显示界面
    public void AddGoldShowPanel(int goldCount) {
        AddList(goldCount);
    }

    /// <summary>
    /// Removes and returns the oldest amount, or returns 0 when the queue is empty; for example,
    /// after adding 50 and then 20, successive calls return 50, 20, 0.
    /// </summary>
    public int GetGoldCount() {
        if (goldLists.Count>0) {
            int goldCount = goldLists[0];
            goldLists.RemoveAt(0);
            return goldCount;
        }
        return 0;
    }

    /// <summary>
    /// When goldTwo is above zero, only goldTwo is shown, with a unit suffix, and goldOne is
    /// ignored; otherwise goldOne is shown as a plain number.
    /// </summary>
    public string GetGoldStrByUserData(Protocol.Dto.AccountDto.UserDataDto dataDto) {

        if (dataDto.goldTwo>0) {
            return dataDto.goldTwo.ToString()+"亿";
        }

        return dataDto.goldOne.ToString();
    }

    /// <summary>
    /// The panel opens only while isShowFinish is false, so it opens once per cycle. showInterval
    /// then grows by Time.deltaTime until it reaches 3, resets, and closes the panel, which lets a
    /// later queued amount reopen it.
    /// </summary>
    public void OnFixedUpdate() {
        if (goldLists!=null && goldLists.Count>0 && isShowFinish==false) {
            Singleton<UIManagerTools>.Instance.OpenGoldShowPanel();
            isShowFinish = true;
        }


        if (isShowFinish) {
            showInterval += Time.deltaTime;
            if (showInterval>=3) {
                showInterval = 0;
                Singleton<UIManagerTools>.Instance.CloseGoldShowPanel();
                isShowFinish = false;
            }
        }
    }
}
