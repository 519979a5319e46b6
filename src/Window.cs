/*
 * Base class for UI windows. Subclasses override the lifecycle hooks, register button and toggle
 * handlers through the helper methods, and rely on OnClose to remove those handlers and forget the
 * controls. OnAwake expects MyGameObj to be set and to have a RectTransform, which it resets to
 * unit scale, zero rotation and the origin position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class Window
{
    protected List<Button> mAllButton = new List<Button>();
    protected List<Toggle> mAllToggle = new List<Toggle>();
    public string objName;
    public string MyWindowName { set; get; }
    public Transform MyTransform { set; get; }
    public GameObject MyGameObj { set; get; }

    public virtual void OnAwake(params object[] parms) {
        SetInitSize(MyGameObj.GetComponent<RectTransform>());
    }

    public virtual void OnShow(params object[] parms) {
        
    }

    public virtual void OnUpdate() {
        
    }

    /// <summary>
    /// Overrides must call base.OnClose, as HomeWindow and LoadingWindow do, or the registered
    /// listeners stay attached.
    /// </summary>
    public virtual void OnClose() {
        RemoveAllButtonListener();
        RemoveAllToggleListener();
        mAllButton.Clear();
        mAllToggle.Clear();
    }

    public virtual void OnHide() {
        
    }

    public virtual void OnSendMessage(string name,UIMsgID msgID,params object[] paraList) {
        
    }

    //移除button所有事件
    public void RemoveAllButtonListener() {
        foreach (Button button in mAllButton) {
            // RemoveAllListeners clears only listeners added from script, not those set up in the
            // Inspector.
            button.onClick.RemoveAllListeners();
        }
    }

    //移除toggle所有事件
    public void RemoveAllToggleListener() {
        foreach (Toggle toggle in mAllToggle) {
            toggle.onValueChanged.RemoveAllListeners();
        }
    }
    
    
    public void AddButtonClickListener(Button btn, UnityEngine.Events.UnityAction action)
    {
        if (btn != null)
        {
            // A button is tracked only once, but a listener is added on every call, so registering
            // the same action twice makes it run twice per click.
            if (!mAllButton.Contains(btn))
            {
                mAllButton.Add(btn);
            }
            btn.onClick.AddListener(action);
        }
    }

    public void AddToggleChanageListener(Toggle toggle, UnityEngine.Events.UnityAction<bool> action)
    {
        if (toggle != null)
        {
            if (!mAllToggle.Contains(toggle))
            {
                mAllToggle.Add(toggle);
            }
            toggle.onValueChanged.AddListener(action);
        }
    }
    
    /// <summary>
    /// Returns null and leaves the image unchanged when the image is null or loading fails.
    /// Otherwise it swaps in the loaded sprite and, if requested, resizes the image to the sprite's
    /// native size.
    /// </summary>
    public Sprite ChangeImgSprite(string  name,string path,Image image,bool isLoadNewSceneDestroy,bool isSetNativeSize=false) {
        if (image==null) {
            return null;
        }

        Sprite sprite =
            Singleton<ResManager>.Instance.ResLoadTforAsset<Sprite>(name, path, isLoadNewSceneDestroy);
        if (sprite==null) {
            Debug.Log("图片加载失败,图片名:"+name);
            return null;
        }
        
        if (image.sprite!=null) {
            image.sprite = null;
        }

        image.sprite = sprite;

        if (isSetNativeSize) {
            image.SetNativeSize();
        }

        return sprite;
    }
    
    private void SetInitSize(RectTransform rectTransform)
    {
        rectTransform.localScale = new Vector3(1,1,1);
        rectTransform.localRotation = Quaternion.Euler(0,0,0);
        rectTransform.localPosition = new Vector3(0,0,0);
    }
}
