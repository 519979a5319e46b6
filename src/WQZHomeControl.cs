using UnityEngine;

public class WQZHomeControl : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Opens the home panel when this scene object starts. Nothing runs per frame.
        Singleton<UIManagerTools>.Instance.OpenWZQHomePanel();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
