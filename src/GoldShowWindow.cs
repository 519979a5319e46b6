/*
 * On awake, this window writes "+" and GoldManager's current gold count into its panel text, so a
 * count of 50 reads +50. It then plays a sound through AudioManager; its other overrides only call
 * the base class.
 */
using UnityEngine;

public class GoldShowWindow : Window
{
    private GoldShowPanel showPanel;
    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        showPanel = MyGameObj.GetComponent<GoldShowPanel>();

        Debug.Log("open");

        showPanel.showTx.text = "+"  + GoldManager.Instance.GetGoldCount().ToString();

        MonoSingleton<AudioManager>.Instance.PlayJinBiFbx();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    public override void OnHide()
    {
        base.OnHide();
      
      
    }


    public override void OnUpdate()
    {
        base.OnUpdate();
    }
}
