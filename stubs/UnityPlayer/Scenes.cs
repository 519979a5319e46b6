// The start (stand-in for the Unity player): the scenes, built in code as the editor would have saved them.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

internal static class Scenes
{
    internal const string Boot = "GameStartScene";

    internal static void Register()
    {
        EngineHost.RegisterScene(Boot, BuildBoot);
        EngineHost.RegisterScene("WZQHomeScene", BuildHome);
        EngineHost.RegisterScene("WZQFightScene", BuildFight);
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    private static void BuildBoot()
    {
        GameObject root = new GameObject("GameStartManager");
        Child(root, "GameRoot");
        Child(root, "UICamer").AddComponent<Camera>();
        GameObject uiRoot = Child(root, "UIRoot");
        GameObject windRoot = Child(uiRoot, "WindRoot");
        GameObject gobug = Child(windRoot, "Gobug");
        gobug.SetActive(false);
        Child(gobug, "showTx").AddComponent<Text>();
        GameObject chongLian = Child(windRoot, "chongLianPanel");
        chongLian.SetActive(false);
        Text chonglianTX = Child(chongLian, "chonglianTX").AddComponent<Text>();
        Child(uiRoot, "EventSystem").AddComponent<EventSystem>();
        GameObject hotPanel = Child(windRoot, "hotPanel");
        GameObject firstPanel = Child(windRoot, "firstPanel");
        firstPanel.SetActive(false);
        Button btnClose = Child(firstPanel, "btnClose").AddComponent<Button>();
        firstPanel.AddComponent<FirstPanelManager>().btnClose = btnClose;

        GameStartManager manager = root.AddComponent<GameStartManager>();
        manager.hotPanel = hotPanel;
        manager.firstPanel = firstPanel;
        manager.chonglianTX = chonglianTX;
        Object.DontDestroyOnLoad(root);
    }

    private static void BuildHome()
    {
        new GameObject("WQZHomeControl").AddComponent<WQZHomeControl>();
    }

    private static void BuildFight()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        GameObject root = new GameObject("WQZFightStart");
        GameObject biao = Child(root, "biao");
        GameObject dian = Child(root, "dian");
        GameObject qiPan1 = Child(root, "qiPan1");
        GameObject qiPan2 = Child(root, "qiPan2");
        var dianList = new System.Collections.Generic.List<GameObject>();
        for (int i = 0; i < 5; i++)
        {
            // The five winning marks stay hidden until a win shows them.
            dianList.Add(Child(root, "dianList" + i));
            dianList[i].SetActive(false);
        }
        WQZFightStart start = root.AddComponent<WQZFightStart>();
        start.biao = biao;
        start.dian = dian;
        start.qiPan1 = qiPan1;
        start.qiPan2 = qiPan2;
        start.dianList = dianList;
    }
}
