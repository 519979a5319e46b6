/*
 * Lets the player set the bg, fbx and btn volumes, toggle board coordinates, close this panel or
 * quit the app. OnAwake copies the saved volumes into the sliders and only then hooks the slider
 * listeners. Each slider change reads the stored record, replaces one field with a 0-100 int,
 * writes the record back and asks AudioManager to refresh. The coordinate flag is kept in static
 * QiPanData and is also passed to the running board when there is one. OnClose removes the slider
 * listeners.
 */
using UnityEngine;

/// <summary>
/// Settings: the three volumes (saved as 0-100 in AllMsgData), the board coordinates and quitting.
/// </summary>
public class SetWindow : Window
{
    private SetPanel setPanel;

    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        setPanel = MyGameObj.GetComponent<SetPanel>();

        AddButtonClickListener(setPanel.btnClose, OnCloseClick);
        AddButtonClickListener(setPanel.btnQuit, OnQuitClick);

        // The saved values are shown before the listeners are added, so showing them saves nothing.
        AllMsgData data = AllGameMsgManager.Instance.Read();
        // If Read gives nothing, the sliders keep the values set on the panel itself.
        if (data != null)
        {
            setPanel.bgSlider.value = data.BgValue / 100f;
            setPanel.fbxSlider.value = data.FbxValue / 100f;
            setPanel.btnSlider.value = data.BtnValue / 100f;
        }
        setPanel.bgSlider.onValueChanged.AddListener(OnBgSliderChange);
        setPanel.fbxSlider.onValueChanged.AddListener(OnFbxSliderChange);
        setPanel.btnSlider.onValueChanged.AddListener(OnBtnSliderChange);

        // SetIsOnWithoutNotify shows the current flag without firing OnZuoBiaoChange, which would
        // otherwise play a click and reapply the board.
        setPanel.zuoBiaoTog.SetIsOnWithoutNotify(QiPanData.isShowQiPanXiaBiao);
        AddToggleChanageListener(setPanel.zuoBiaoTog, OnZuoBiaoChange);
    }

    private void OnBgSliderChange(float value)
    {
        // Each handler reads the stored record again and changes only its own field, so the other
        // two volumes are written back as they are stored.
        AllMsgData data = AllGameMsgManager.Instance.Read();
        data.BgValue = GetIntValue(value);
        SaveMsgData(data);
    }

    private void OnFbxSliderChange(float value)
    {
        AllMsgData data = AllGameMsgManager.Instance.Read();
        data.FbxValue = GetIntValue(value);
        SaveMsgData(data);
    }

    private void OnBtnSliderChange(float value)
    {
        AllMsgData data = AllGameMsgManager.Instance.Read();
        data.BtnValue = GetIntValue(value);
        SaveMsgData(data);
    }

    private int GetIntValue(float value)
    {
        // Turns the 0..1 slider value into 0..100; for example, 0.456 gives 45.6, which rounds to
        // 46. Math.Round rounds halves to even, so 0.125 gives 12.5, which rounds to 12.
        return (int)System.Math.Round(value * 100);
    }

    //保存并立即应用音量
    private void SaveMsgData(AllMsgData data)
    {
        // The write comes first, so RefreshVolume runs only after the new value is stored.
        AllGameMsgManager.Instance.Write(data);
        MonoSingleton<AudioManager>.Instance.RefreshVolume();
    }

    //显示棋盘坐标
    private void OnZuoBiaoChange(bool isOn)
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        QiPanData.isShowQiPanXiaBiao = isOn;
        // 对局中才有棋盘
        if (WQZFightStart.Instance != null)
        {
            WQZFightStart.Instance.SetQiPan(isOn);
        }
    }

    private void OnQuitClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        Singleton<UserDataManager>.Instance.UserOffline();
        // UserOffline is called before Application.Quit; Unity ignores Quit in the Editor.
        Application.Quit();
    }

    private void OnCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        Singleton<UIManagerTools>.Instance.CloseSetPanel();
    }

    public override void OnClose()
    {
        base.OnClose();
        // Removes the three slider listeners added in OnAwake, so later slider moves no longer
        // save or refresh the volumes.
        setPanel.bgSlider.onValueChanged.RemoveListener(OnBgSliderChange);
        setPanel.fbxSlider.onValueChanged.RemoveListener(OnFbxSliderChange);
        setPanel.btnSlider.onValueChanged.RemoveListener(OnBtnSliderChange);
    }
}
