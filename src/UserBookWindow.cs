/*
 * Wires only the close button, which plays the close sound and asks UIManagerTools to close the
 * panel.
 */
using UnityEngine;

public class UserBookWindow : Window
{
    private UserBookPanel panel;

    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        panel = MyGameObj.GetComponent<UserBookPanel>();
        AddButtonClickListener(panel.btnClose, OnCloseClick);
    }

    private void OnCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        Singleton<UIManagerTools>.Instance.CloseUserBookPanel();
    }
}
