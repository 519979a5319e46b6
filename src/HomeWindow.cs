/*
 * Binds the home panel's start button to an empty handler; the base OnClose removes that listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeWindow : Window{
    private HomePanel homePanel;
    
    public override void OnAwake(params object[] parms) {
        base.OnAwake(parms);
        homePanel = MyGameObj.GetComponent<HomePanel>();
        AddButtonClickListener(homePanel.btnStart,OnStartClick);
    }

    private void OnStartClick() {
        
    }

    public override void OnUpdate() {
        base.OnUpdate();
    }

    public override void OnClose() {
        base.OnClose();
    }
}
