/*
 * Boots the game from one persistent object. Start first finds the UI root, window root, camera,
 * event system and the message and reconnect panels under its own transform. It then initializes
 * the data, network, resource, audio, UI, scene and chess-piece managers and shows either the
 * hotfix panel or the loading panel. Each frame it ticks the UI manager, ticks the hotfix panel
 * while isHotFix is set, and opens the chest panel once after ShowAD; each fixed step ticks the
 * network, gold and heartbeat managers. Static fields hold this instance and the panels, so static
 * methods can show timed messages through coroutines on it once Init has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public delegate void OnDestroyHandler();
public class GameStartManager : MonoSingleton<GameStartManager> {
  public GameObject hotPanel;
  public static GameObject GoPanel;
  public GameObject firstPanel;

  private static Text goTx;

  //父物体
  private GameObject gameRoot;

  /// <summary>
  /// Set to this instance in Init; DebugLog and the quit paths start their timers on it, so they
  /// need Init to have run first.
  /// </summary>
  private static MonoBehaviour mono;
  /// <summary>
  /// Called first in OnDestroy, before any manager is torn down.
  /// </summary>
  public static OnDestroyHandler onDestroyHandler;
  private bool isHotFix = false;
  private GameObject uiRoot;

  private RectTransform uiRootTF;
  private RectTransform uiWindTF;
  private Camera uiCamer;
  private EventSystem uiEvent;
  public static GameObject chongLianOBJ;
  public Text chonglianTX;
  /// <summary>
  /// Several ShowAD calls between two frames open the chest panel only once, because Update clears
  /// the flag before opening the panel.
  /// </summary>
  private static bool isShowAd;
  // The pending hides, stopped when the panel is shown again.
  private static Coroutine hideDebugCoroutine;
  private static Coroutine chongLianCoroutine;

  private void Start() {
    Init();
    InitScrAndData();
  }
  private void Update() {
    Singleton<UIManager>.Instance.OnUpdate();
    if (isHotFix)
    {
      MonoSingleton<HotfixPanel>.Instance.OnUpdate();
    }
    if (isShowAd)
    {
      isShowAd = false;
      Singleton<UIManagerTools>.Instance.OpenGetBaoXiangPanel();
    }
  }
  private void FixedUpdate() {
    MonoSingleton<NetMsgCenter>.Instance.OnFixedUpdate();
    GoldManager.Instance.OnFixedUpdate();
    HeartBeatManager.Instance.OnFixUpdate();
  }
  private void Init() {
    // Keeps this object and its children across scene loads, so the manager ticks in Update and
    // FixedUpdate carry on in every scene.
    DontDestroyOnLoad(this.gameObject);
    mono = this;

    //寻找父物体
    gameRoot = transform.Find("GameRoot").gameObject;
    if (gameRoot == null) {
      Debug.LogError("物体父级缺失");
    }
    //寻找UI父物体
    uiRoot = transform.Find("UIRoot").gameObject;
    if (uiRoot == null) {
      Debug.LogError("UI父级缺失");
    }

    //寻找UI父物体的位移方便坐标转换
    uiRootTF = uiRoot.GetComponent<RectTransform>();
    if (uiRootTF == null) {
      Debug.LogError("uiRootTF缺失");
    }
    //寻找CanvasRoot底下的WindRoot位移用于把窗体设置挂载到此节点下
    uiWindTF = uiRoot.transform.Find("WindRoot").GetComponent<RectTransform>();
    if (uiWindTF == null) {
      Debug.LogError("uiWindTF缺失");
    }
    //UI像机
    uiCamer = transform.Find("UICamer").GetComponent<Camera>();
    if (uiCamer == null) {
      Debug.LogError("uiCamer缺失");
    }
    //UI射线 用于管理页面 左键右键点击事件
    uiEvent = uiRoot.transform.Find("EventSystem").GetComponent<EventSystem>();
    if (uiEvent == null) {
      Debug.LogError("uiEvent缺失");
    }

    // These three lookups use fixed child paths and feed the static message panel and the
    // reconnect panel.
    GoPanel = transform.Find("UIRoot/WindRoot/Gobug").gameObject;
    chongLianOBJ = transform.Find("UIRoot/WindRoot/chongLianPanel").gameObject;
    goTx = transform.Find("UIRoot/WindRoot/Gobug/showTx").GetComponent<Text>();

  }

  /// <summary>
  /// 初始化各种管理器和一些数据
  /// </summary>
  private void InitScrAndData() {
    //初始化数据
    Singleton<DataTools>.Instance.Init();
    Singleton<DataAllManager>.Instance.Init(this);

    MonoSingleton<NetMsgCenter>.Instance.Init();
    Singleton<ResManager>.Instance.Init(this);
    MonoSingleton<AudioManager>.Instance.Init();
    // UIManager receives the nodes found in Init, which is why Start runs Init before this method.
    Singleton<UIManager>.Instance.Init(uiRootTF, uiWindTF, uiEvent, uiCamer);
    Singleton<GameSceneManager>.Instance.Init(this);
    MonoSingleton<AudioManager>.Instance.PlayHomeBg();
    
    Singleton<ChessPiecesManager>.Instance.Init();

    isHotFix = false;
    isShowAd = false;
    // The hotfix branch shows hotPanel and relies on Update to tick HotfixPanel;
    // StarGoGameHomePanel later hides the panel and clears the flag.
    if (isHotFix) {
      hotPanel.SetActive(true);
      MonoSingleton<HotfixPanel>.Instance.Init();
    } else {
      StarGoGameHomePanel();
    }
  }
  /// <summary>
  /// 开始跳转到游戏主页
  /// </summary>
  public void StarGoGameHomePanel() {
    hotPanel.SetActive(false);
    isHotFix = false;
    Singleton<UIManagerTools>.Instance.OpenLoading3sPanel();
  }
  private void OnDisable() {
    // Unity calls OnDisable before OnDestroy, so the offline message is sent while NetMsgCenter is
    // not yet disposed.
    MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.Login, Login.USER_OFFLINE, null);
  }
  private void OnDestroy() {
    if (onDestroyHandler != null) {
      onDestroyHandler();
    }
    MonoSingleton<AudioManager>.Instance.ClearAllAudio();
    Singleton<UIManager>.Instance.CloseAllWindow();
    Singleton<ResManager>.Instance.ReleaseAllResAsset();
    // Runs after ReleaseAllResAsset, so assets that are no longer referenced once the caches are
    // emptied get unloaded too.
    Resources.UnloadUnusedAssets();
    MonoSingleton<NetMsgCenter>.Instance.Dispose();
    Singleton<ChessPiecesManager>.Instance.Close();
  }
  /// <summary>
  /// 获取UI相机(主)
  /// </summary>
  /// <returns></returns>
  public Camera GetMainCamera() {
    return uiCamer;
  }

  public static void DebugLog(string str) {
    GoPanel.SetActive(true);
    // Moving the panel to the end of its parent's children draws it above the other windows under
    // WindRoot.
    GoPanel.transform.SetAsLastSibling();
    goTx.text = str;
    // Restarting the timer hides the panel 3 s after the latest message: messages at 0 s and 2 s
    // keep it visible until 5 s.
    if (hideDebugCoroutine != null) {
      mono.StopCoroutine(hideDebugCoroutine);
    }
    hideDebugCoroutine = mono.StartCoroutine(HideDebug());
  }
  static IEnumerator HideDebug() {
    yield return new WaitForSeconds(3);
    GoPanel.SetActive(false);
  }
  public void ShowChongLian(string showTx) {
    chongLianOBJ.SetActive(true);
    chongLianOBJ.transform.SetAsLastSibling();
    chonglianTX.text = showTx;
    // The panel hides itself 20 s after its last showing unless CloseChongLian runs first.
    if (chongLianCoroutine != null) {
      mono.StopCoroutine(chongLianCoroutine);
    }
    chongLianCoroutine = mono.StartCoroutine(HideChongLian());
  }
  public void CloseChongLian() {
    chongLianOBJ.SetActive(false);
    chonglianTX.text = "";
  }
  private static System.Collections.IEnumerator HideChongLian() {
      yield return new WaitForSeconds(20);
      chongLianOBJ.SetActive(false);
  }

  public void SetFirstPanel()
  {
     firstPanel.SetActive(true);
     firstPanel.transform.SetAsLastSibling();
  }

  public void QuitGame() {
    DebugLog("账号在别处登录,此设备将在3s后退出游戏。");
    // OnQuit waits 4 s, so the message panel hides at 3 s and the application quits about a second
    // later.
    mono.StartCoroutine(OnQuit());
  }
  public void LostGame() {
    DebugLog("与服务器断开连接,重连失败,3s后退出游戏。");
    mono.StartCoroutine(OnQuit());
  }

  public static void ShowAD() {
    isShowAd = true;
  }

  /// <summary>
  /// Disposes the network center before Application.Quit, which has no effect inside the editor.
  /// </summary>
  static IEnumerator OnQuit() {
    yield return new WaitForSeconds(4);
    MonoSingleton<NetMsgCenter>.Instance.Dispose();
    Application.Quit();

  }
}
