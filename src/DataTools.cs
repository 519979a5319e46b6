/// <summary>
/// Passes data setup on to WQZData.Instance.Init and holds no state of its own.
/// </summary>
public class DataTools : Singleton<DataTools>
{
    //初始化数据
    public void Init()
    {
        WQZData.Instance.Init();
    }
}
