using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The close button quits the application. The listener is removed on destroy.
/// </summary>
public class FirstPanelManager : MonoBehaviour
{
    public Button btnClose;

    // Start is called before the first frame update
    void Start()
    {
        if (btnClose!=null)
        {
            btnClose.onClick.AddListener(OnClose);
        }
    }


    private void OnClose()
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }


    // Update is called once per frame
    void Update()
    {
        
    }


    private void OnDestroy()
    {
        if (btnClose!=null)
        {
            btnClose.onClick.RemoveAllListeners();
        }
    }

}
