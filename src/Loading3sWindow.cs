/*
 * Window that raises its slider by 0.36 per second. When the value reaches 1, it opens the next
 * panel and closes itself. With a slider starting at 0, this takes 1 / 0.36 ≈ 2.8 seconds.
 * Clearing isLoading stops the advance so LoadingFinish runs once per pass.
 */
using UnityEngine;

public class Loading3sWindow : Window
{
    private Loading3sPanel loading3SPanel;
    private float speed = 0.36f;
    private bool isLoading = true;
    private bool isUsedFuncALogin = true;
    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        loading3SPanel = MyGameObj.GetComponent<Loading3sPanel>();
        isLoading = true;
        if (!isUsedFuncALogin)
        {
            Singleton<LoginManager>.Instance.Start();
        }
    }


    public override void OnUpdate()
    {
        base.OnUpdate();
        if (isLoading)
        {
            loading3SPanel.mySlider.value += Time.deltaTime * speed;
            if (loading3SPanel.mySlider.value>=1f)
            {
                isLoading = false;
                LoadingFinish();
            }
        }
    }


    public void LoadingFinish()
    {
        // true opens the login panel; false means LoginManager was started on awake, and the home
        // panel opens directly.
        if (isUsedFuncALogin)
        {
            Singleton<UIManagerTools>.Instance.OpenWZQLoginPanel();
            Singleton<UIManagerTools>.Instance.CloseLoading3sPanel();
        }
        else
        {
            Singleton<UIManagerTools>.Instance.OpenWZQHomePanel();
            Singleton<UIManagerTools>.Instance.CloseLoading3sPanel();
        }
       
    }
   public override void OnClose()
    {
        base.OnClose();
    }

}
