/*
 * Loads assets from AssetBundle files into two caches keyed by the path ChangePath resolves: one
 * for assets handed back as they are, one for GameObjects that are instantiated and parented. A
 * cache entry holds the bundle, a reference count and one record per handed-out object, each with
 * its scene-sweep flag. Synchronous loads, and coroutines started on the MonoBehaviour given to
 * Init, add a count and a record. The release methods find a record by reference; on the last
 * count they unload the bundle unless the other cache still holds it, then drop the key.
 * ReleaseAsset gathers its targets first and releases them through those same methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// 管理从AB包里面实例化出的对象
/// </summary>
public class ObjItem
{
    public GameObject mObj;
    /// <summary>
    /// True lets ReleaseAllLoadNewSceneCanDestroyAsset release the object; false keeps it until
    /// ReleaseAllResAsset.
    /// </summary>
    public bool isLoadNewSceneDestroy = false;
    /// <summary>
    /// 释放对象
    /// </summary>
    public void Release()
    {
        // Only drops the reference; destroying the clone is left to ReleaseInsGameObject.
        mObj = null;
        isLoadNewSceneDestroy= true;
    }
}
/// <summary>
/// 被实例化对象的AB包
/// </summary>
public class ResInstanceObjItem
{
    public AssetBundle mAssetBundle;
    /// <summary>
    /// Kept equal to mObjList.Count plus the async loads still pending: every load adds one count
    /// when it starts and one entry when it ends, and every release removes one of each.
    /// </summary>
    public int mABRefCount;
    public List<ObjItem> mObjList;
    public void Release()
    {
        // Does not unload the bundle; callers unload it first, unless the other cache shares it,
        // and then call this.
        mAssetBundle = null;
        mABRefCount = 0;
        mObjList.Clear();
        mObjList = null;
    }
}
/// <summary>
/// 管理从AB包里面实例化出的对象
/// </summary>
public class ObjUnInsItem
{
    /// <summary>
    /// The asset exactly as the bundle returned it, shared with the caller; releasing matches on
    /// this reference.
    /// </summary>
    public Object mTObj;
    public bool isLoadNewSceneDestroy = false;
    /// <summary>
    /// 释放对象
    /// </summary>
    public void Release()
    {
        mTObj = null;
        isLoadNewSceneDestroy = true;
    }
}
/// <summary>
/// 被实例化对象的AB包
/// </summary>
public class ResUnInsItem
{
    public AssetBundle mAssetBundle;
    /// <summary>
    /// When the entry behind the last count is released, the whole bundle is unloaded and its key
    /// removed. A pending async load holds a count, as in ResInstanceObjItem.
    /// </summary>
    public int mABRefCount;
    public List<ObjUnInsItem> mObjList;
    public void Release()
    {
        mAssetBundle = null;
        mABRefCount = 0;
        mObjList.Clear();
        mObjList = null;
    }
}
//用于管理GameObject方便释放资源时候遍历
public class ReleaseInsItem
{
    /// <summary>
    /// Path key and object of one record, gathered by ReleaseAsset before it releases anything.
    /// </summary>
    public string abPath;
    public GameObject obj;
}
//用于管理TObj方便释放资源时候遍历
public class ReleaseUnInsItem
{
    public string abPath;
    public Object obj;
}
/// <summary>
/// Bundles are cached by the path ChangePath returns. A bundle is opened once and shared by every
/// later load from that path, in either cache, and load and release must be given the same path.
/// </summary>
public class ResManager : Singleton<ResManager>
{
    //已经加载的被实例化对象的AB包集合
    private Dictionary<string, ResInstanceObjItem> allResInsGameObjctDic = new Dictionary<string, ResInstanceObjItem>();
    //已经加载的未被实例化对象的AB包集合
    private Dictionary<string, ResUnInsItem> allResUnInsObjDic = new Dictionary<string, ResUnInsItem>();
    /// <summary>
    /// Set by Init, where GameStartManager passes itself; every async load runs as a coroutine on
    /// it, so Init must come first.
    /// </summary>
    MonoBehaviour mono;
    public void Init(MonoBehaviour mMono)
    {
        mono = mMono;
        Debug.Log("资源加载管理器初始化完毕......");
    }
    #region 泛型方法TInsGameObjct

    #region AB加载资源,
    /// <summary>
    /// Loads one asset synchronously and counts it. For a cached path the stored bundle is reused;
    /// otherwise OpenBundle takes the instance cache's bundle or opens the file. Loading the same
    /// asset twice adds two records with the same reference and a count of 2, and it takes two
    /// releases to unload the bundle.
    /// </summary>
    public T ResLoadTforAsset<T>(string objName, string abPath, bool isLoadNewSceneDestroy) where T : Object
    {
        // Loads and releases both go through ChangePath, so callers must give each the same
        // unresolved path.
        abPath = ChangePath(abPath);
        T t;
        if (allResUnInsObjDic.ContainsKey(abPath))
        {
            if (allResUnInsObjDic[abPath].mAssetBundle == null)
            {
                Debug.LogError("请检查这个值为何为空,一般情况下不会出现空值,除非释放的时候出现错误释放");
                return null;
            }
            //从AB里面实例化一个GameObjct
            t = allResUnInsObjDic[abPath].mAssetBundle.LoadAsset<T>(objName);
            // An unknown name on a cached path changes neither the count nor the list.
            if (t == null)
            {
                Debug.LogError("AssetBundle加载出错,请检查对象名:" + objName);
                return null;
            }
            allResUnInsObjDic[abPath].mABRefCount++;
            ObjUnInsItem obj = new ObjUnInsItem();
            obj.mTObj = t;
            obj.isLoadNewSceneDestroy = isLoadNewSceneDestroy;
            allResUnInsObjDic[abPath].mObjList.Add(obj);
            Debug.Log("allResUnInsObjDic[abPath].mObjList: " + allResUnInsObjDic[abPath].mObjList.Count);
            Debug.Log(allResUnInsObjDic[abPath].mABRefCount);
            return t;
        }

        ResUnInsItem resUnInsItem = new ResUnInsItem();

        //从AB里面实例化一个GameObjct
        resUnInsItem.mAssetBundle = OpenBundle(abPath);
        if (resUnInsItem.mAssetBundle == null)
        {
            Debug.LogError("AssetBundle加载为空,请检查路径:" + abPath);
            return null;
        }
        T tempObj = resUnInsItem.mAssetBundle.LoadAsset<T>(objName);
        if (tempObj == null)
        {
            Debug.LogError("AssetBundle加载出错,请检查对象名:" + objName);
            // Unload(true) would also destroy clones the instance cache made from a shared bundle,
            // so a shared bundle stays open. A bundle opened just now is unloaded, since nothing
            // from it was cached.
            if (!allResInsGameObjctDic.ContainsKey(abPath))
                resUnInsItem.mAssetBundle.Unload(true);
            return null;
        }
        //计数
        resUnInsItem.mABRefCount++;
        //缓存
        resUnInsItem.mObjList = new List<ObjUnInsItem>();
        ObjUnInsItem obj1 = new ObjUnInsItem();
        obj1.mTObj = tempObj;
        obj1.isLoadNewSceneDestroy = isLoadNewSceneDestroy;
        resUnInsItem.mObjList.Add(obj1);
        // The key is added only after a successful load, so a failed first load leaves no entry
        // behind.
        allResUnInsObjDic.Add(abPath, resUnInsItem);
        Debug.Log("allResUnInsObjDic[abPath].mObjList: " + allResUnInsObjDic[abPath].mObjList.Count);
        Debug.Log(allResUnInsObjDic[abPath].mABRefCount);
        return tempObj;

    }
    /// <summary>
    /// Loads an asset without blocking and passes it to CallBack as the first argument, with the
    /// other three null. If the bundle won't open, the failure is logged and CallBack is not
    /// called; it is also not called when the asset is missing.
    /// </summary>
    public void AsyncResLoadUnInsAsset(string objName, string abPath, bool isLoadNewSceneDestroy,OnLoadFinishforUnInsAssetCallback CallBack)
    {
        abPath = ChangePath(abPath);
        //如果是再次加载那么就直接使用保存的对象
        if (allResUnInsObjDic.ContainsKey(abPath))
        {
            if (allResUnInsObjDic[abPath].mAssetBundle == null)
            {
                Debug.LogError("请检查这个值为何为空,一般情况下不会出现空值,除非释放的时候出现错误释放");
                return;
            }
            // The count and the record are added inside the coroutine, not before it starts.
            mono.StartCoroutine(AsyncIELoadUnInsAssetHaveData(objName, abPath, isLoadNewSceneDestroy, CallBack));
            return;
        }

        ResUnInsItem resUnInsItem = new ResUnInsItem();

        //从AB里面实例化一个GameObjct
        resUnInsItem.mAssetBundle = OpenBundle(abPath);
        if (resUnInsItem.mAssetBundle == null)
        {
            Debug.LogError("AssetBundle加载为空,请检查路径:" + abPath);
            return;
        }
        //异步
        mono.StartCoroutine(AsyncIELoadUnInsAsset(resUnInsItem, objName, abPath, isLoadNewSceneDestroy, CallBack));

    }

    //如果存在该AB包
    IEnumerator AsyncIELoadUnInsAssetHaveData(string objName, string abPath, bool isLoadNewSceneDestroy, OnLoadFinishforUnInsAssetCallback CallBack)
    {
        //从AB里面实例化一个GameObjct
        var request = allResUnInsObjDic[abPath].mAssetBundle.LoadAssetAsync<GameObject>(objName);
        //计数
        allResUnInsObjDic[abPath].mABRefCount++;
        // For example, one cached record plus this pending load gives a count of 2 with one
        // record, so releasing that record takes the count > 1 branch and leaves the bundle open
        // for this load.
        yield return request;
        // After the yield isDone is true, so the asset check decides; a null asset hands this
        // load's count back through ReleaseUnInsLoad.
        if (request.isDone && request.asset != null)
        {
            // CallBack runs before the reference is cached.
            CallBack(request.asset, null, null, null);
            Object temp = request.asset;
            if (temp == null)
            {
                Debug.LogError("AssetBundle加载出错,请检查对象名:" + objName);
                yield return null;
            }
            //缓存
            ObjUnInsItem obj = new ObjUnInsItem();
            obj.mTObj = temp;
            obj.isLoadNewSceneDestroy = isLoadNewSceneDestroy;
            allResUnInsObjDic[abPath].mObjList.Add(obj);
            Debug.Log("allResUnInsObjDic[abPath].mObjList: " + allResUnInsObjDic[abPath].mObjList.Count);
            Debug.Log(allResUnInsObjDic[abPath].mABRefCount);
        }
        else
        {
            ReleaseUnInsLoad(abPath);
        }
    }

    //如果不存在该AB包
    IEnumerator AsyncIELoadUnInsAsset(ResUnInsItem resUnIns, string objName, string abPath, bool isLoadNewSceneDestroy, OnLoadFinishforUnInsAssetCallback CallBack)
    {
        //从AB里面实例化一个GameObjct
        var request = resUnIns.mAssetBundle.LoadAssetAsync<GameObject>(objName);
        // Cached and counted while pending, so other loads share the open bundle and no release
        // unloads it.
        resUnIns.mABRefCount++;
        resUnIns.mObjList = new List<ObjUnInsItem>();
        // StartCoroutine runs this body up to the first yield at once. The key therefore exists
        // before AsyncResLoadUnInsAsset returns, and a second call for the same path in the same
        // frame takes the cached branch.
        allResUnInsObjDic.Add(abPath, resUnIns);
        yield return request;
        if (request.isDone && request.asset != null)
        {
            // As in the cached path, CallBack runs before the record is added.
            CallBack(request.asset, null, null, null);
            Object temp = request.asset;
            if (temp == null)
            {
                Debug.LogError("AssetBundle加载出错,请检查对象名:" + objName);
                yield return null;
            }
            //缓存
            ObjUnInsItem obj = new ObjUnInsItem();
            obj.mTObj = temp;
            obj.isLoadNewSceneDestroy = isLoadNewSceneDestroy;
            resUnIns.mObjList.Add(obj);
            Debug.Log("allResUnInsObjDic[abPath].mObjList: " + allResUnInsObjDic[abPath].mObjList.Count);
            Debug.Log(allResUnInsObjDic[abPath].mABRefCount);
        }
        else
        {
            ReleaseUnInsLoad(abPath);
        }
    }

    /// <summary>
    /// An async load that found nothing gives back its count. The last count unloads the bundle,
    /// unless the instance cache shares it, and removes its key.
    /// </summary>
    private void ReleaseUnInsLoad(string abPath)
    {
        // Prefix decrement: a count of 2 becomes 1 and the bundle stays; a count of 1 becomes 0
        // and the entry goes.
        if (--allResUnInsObjDic[abPath].mABRefCount > 0)
            return;
        if (!allResInsGameObjctDic.ContainsKey(abPath))
            allResUnInsObjDic[abPath].mAssetBundle.Unload(true);
        allResUnInsObjDic[abPath].Release();
        allResUnInsObjDic.Remove(abPath);
    }

    /// <summary>
    /// Drops one reference, matched by reference on the asset object (only among the entries
    /// flagged isLoadNewSceneDestroy when isOnlyLoadNewSceneDestroy). Returns false when the path
    /// is not cached or the object is not listed under it.
    /// </summary>
    public bool ReleaseUnInsAsset(string abPath, Object obj, bool isOnlyLoadNewSceneDestroy = false)
    {
        // objName is used only in the log lines.
        string objName = "";
        if (obj != null)
            objName = obj.name;
        abPath = ChangePath(abPath);
        if (allResUnInsObjDic.ContainsKey(abPath))
        {
            if (allResUnInsObjDic[abPath].mAssetBundle == null)
            {
                Debug.LogError("该资源AB包为空,请排查错误路径:" + abPath);
                return false;
            }


            //计数大于0 说明从该AB包里面加载了多个对象 释放这个对象
            if (allResUnInsObjDic[abPath].mABRefCount > 1)
            {
                // The count includes pending async loads, so this branch can drop a record even
                // when it is the only one listed.
                foreach (var item in allResUnInsObjDic[abPath].mObjList)
                {
                    // Records match by reference, so of two records for the same asset the first
                    // match is dropped; when isOnlyLoadNewSceneDestroy is set, unflagged records
                    // are skipped.
                    if (item.mTObj == obj && (item.isLoadNewSceneDestroy || !isOnlyLoadNewSceneDestroy))
                    {
                        item.Release();
                        allResUnInsObjDic[abPath].mABRefCount--;
                        // Removing from the list during the foreach is harmless only because the
                        // method returns straight after.
                        allResUnInsObjDic[abPath].mObjList.Remove(item);
                        Debug.Log("资源名:" + objName + " 释放成功,资源包还有引用暂未清空");
                        return true;
                    }
                }
                Debug.LogError("释放的对象Obj:" + objName + "没找到,释放失败");
                return false;
            }
            //否则将整个资源释放
            foreach (var item in allResUnInsObjDic[abPath].mObjList)
            {
                // With a count of 1 this record is the last reference, so the bundle goes with it.
                // Unload(true) also destroys every object loaded from the bundle, including assets
                // already handed out, so the unload is skipped while the instance cache shares the
                // bundle.
                if (item.mTObj == obj && (item.isLoadNewSceneDestroy || !isOnlyLoadNewSceneDestroy))
                {
                    item.Release();
                    //引用计数也递减
                    allResUnInsObjDic[abPath].mABRefCount--;
                    allResUnInsObjDic[abPath].mObjList.Remove(item);
                    //AB包资源释放
                    if (!allResInsGameObjctDic.ContainsKey(abPath))
                        allResUnInsObjDic[abPath].mAssetBundle.Unload(true);
                    allResUnInsObjDic[abPath].Release();
                    //AB包从资源缓存字段中移除
                    allResUnInsObjDic.Remove(abPath);
                    Debug.Log(" 释放成功,资源包已清空");
                    return true;
                }
            }
            Debug.LogError("释放的对象Obj:" + objName + "没找到,释放失败");
            return false;
        }
        else
        {
            Debug.LogError("释放资源失败,是否该资源已经被销毁,尝试销毁的资源路径:" + abPath + " 尝试销毁的资源名:" + objName);
            return false;
        }
    }
    #endregion
    #region
    /// <summary>
    /// Instantiates a prefab from the bundle under parentTF and records the clone, not the prefab,
    /// so a release must be given the returned object.
    /// </summary>
    public GameObject ResLoadInstanceGameObjct(string objName, string abPath, bool isLoadNewSceneDestroy, Transform parentTF)
    {
        abPath = ChangePath(abPath);
        if (allResInsGameObjctDic.ContainsKey(abPath))
        {
            if (allResInsGameObjctDic[abPath].mAssetBundle == null)
            {
                Debug.LogError("请检查这个值为何为空,一般情况下不会出现空值,除非释放的时候出现错误释放");
                return null;
            }
            //从AB里面实例化一个GameObjct
            GameObject tempObj = allResInsGameObjctDic[abPath].mAssetBundle.LoadAsset<GameObject>(objName);

            if (tempObj == null)
            {
                Debug.LogError("AssetBundle加载出错,请检查对象名:" + objName);
                return null;
            }
            GameObject obj = GameObject.Instantiate(tempObj);
            if (obj == null)
            {
                Debug.LogError("AssetBundle加载出错,请检查对象名和对象类型是否为GameObject:" + objName);
                return null;
            }
            // Assigning transform.parent keeps the clone's world position rather than its local
            // one.
            obj.transform.parent = parentTF;
            //计数
            allResInsGameObjctDic[abPath].mABRefCount++;
            //缓存
            ObjItem obj1 = new ObjItem();
            obj1.mObj = obj;
            obj1.isLoadNewSceneDestroy = isLoadNewSceneDestroy;
            allResInsGameObjctDic[abPath].mObjList.Add(obj1);
            return obj;
        }

        ResInstanceObjItem resInsObjItem = new ResInstanceObjItem();

        //从AB里面实例化一个GameObjct
        resInsObjItem.mAssetBundle = OpenBundle(abPath);
        if (resInsObjItem.mAssetBundle == null)
        {
            Debug.LogError("AssetBundle加载为空,请检查路径:" + abPath);
            resInsObjItem = null;
            return null;
        }
        GameObject tempObj1 = resInsObjItem.mAssetBundle.LoadAsset<GameObject>(objName);

        if (tempObj1 == null)
        {
            Debug.LogError("AssetBundle加载出错,请检查对象名:" + objName);
            // Same rule as the raw-asset load: a bundle the raw cache shares is left open.
            if (!allResUnInsObjDic.ContainsKey(abPath))
                resInsObjItem.mAssetBundle.Unload(true);
            resInsObjItem = null;
            return null;
        }
        GameObject obj2 = GameObject.Instantiate(tempObj1);
        if (obj2 == null)
        {
            Debug.LogError("AssetBundle加载出错,请检查对象名和对象类型是否为GameObject:" + objName);
            resInsObjItem = null;
            return null;
        }
        obj2.transform.parent = parentTF;
        //计数
        resInsObjItem.mABRefCount++;
        //缓存
        resInsObjItem.mObjList = new List<ObjItem>();
        ObjItem objItem = new ObjItem();
        objItem.mObj = obj2;
        objItem.isLoadNewSceneDestroy = isLoadNewSceneDestroy;
        resInsObjItem.mObjList.Add(objItem);
        // Only a fully successful first load creates the key, with count 1 and one record.
        allResInsGameObjctDic.Add(abPath, resInsObjItem);
        return obj2;
    }
    //异步加载物体
    public void AsyncResLoadInstanceGameObjct(string objName, string abPath, bool isLoadNewSceneDestroy, Transform parentTF, OnLoadFinishforInsGameObjAssetCallBack CallBack)
    {
        // The branch is chosen by the instance cache alone; a bundle held only by the raw cache
        // goes through AsyncLoadGameObjecAsset, where OpenBundle reuses it.
        abPath = ChangePath(abPath);
        //如果是再次加载那么就直接使用保存的对象
        if (allResInsGameObjctDic.ContainsKey(abPath))
        {
            mono.StartCoroutine(AsyncLoadGameObjecAssetHaveData(objName, abPath, isLoadNewSceneDestroy, parentTF, CallBack));
        }
        else
        {
            mono.StartCoroutine(AsyncLoadGameObjecAsset(objName, abPath, isLoadNewSceneDestroy, parentTF, CallBack));
        }
    }
    /// <summary>
    /// 如果存在资源包
    /// </summary>
    /// <param name="objName"></param>
    /// <param name="abPath"></param>
    /// <param name="parentTF"></param>
    /// <param name="CallBack"></param>
    /// <returns></returns>
    IEnumerator AsyncLoadGameObjecAssetHaveData(string objName, string abPath, bool isLoadNewSceneDestroy, Transform parentTF, OnLoadFinishforInsGameObjAssetCallBack CallBack)
    {
        if (allResInsGameObjctDic[abPath].mAssetBundle == null)
        {
            Debug.LogError("请检查这个值为何为空,一般情况下不会出现空值,除非释放的时候出现错误释放");
            yield break;
        }
        var request = allResInsGameObjctDic[abPath].mAssetBundle.LoadAssetAsync<GameObject>(objName);
        //计数
        allResInsGameObjctDic[abPath].mABRefCount++;
        // Counted before the yield, as in the raw path, so a release during the wait keeps the
        // bundle open.
        yield return request;
        if (request.isDone)
        {
            //回调函数
            GameObject tempObj = request.asset as GameObject;

            if (tempObj == null)
            {
                Debug.LogError("AssetBundle加载出错,请检查对象名:" + objName);
                // A failed load hands back its count; if that was the last count, the bundle and
                // the key go too.
                ReleaseInsLoad(abPath);
                yield break;
            }
            GameObject obj = GameObject.Instantiate(tempObj);
            if (obj == null)
            {
                Debug.LogError("AssetBundle加载出错,请检查对象名和对象类型是否为GameObject:" + objName);
                ReleaseInsLoad(abPath);
                yield break;
            }
            obj.transform.parent = parentTF;
            //缓存
            ObjItem obj1 = new ObjItem();
            obj1.mObj = obj;
            obj1.isLoadNewSceneDestroy = isLoadNewSceneDestroy;
            allResInsGameObjctDic[abPath].mObjList.Add(obj1);
            // Unlike the raw-asset loads, CallBack here runs after the record is cached, and it is
            // skipped on any failure.
            CallBack(obj, null, null, null);
        }
    }
    /// <summary>
    /// 如果不存在资源包
    /// </summary>
    /// <param name="objName"></param>
    /// <param name="abPath"></param>
    /// <param name="parentTF"></param>
    /// <param name="CallBack"></param>
    /// <returns></returns>
    IEnumerator AsyncLoadGameObjecAsset(string objName, string abPath, bool isLoadNewSceneDestroy, Transform parentTF, OnLoadFinishforInsGameObjAssetCallBack CallBack)
    {
        ResInstanceObjItem objRes = new ResInstanceObjItem();
        //从AB里面实例化一个GameObjct
        objRes.mAssetBundle = OpenBundle(abPath);
        if (objRes.mAssetBundle == null)
        {
            Debug.LogError("AssetBundle加载为空,请检查路径:" + abPath);
            objRes = null;
            yield break;
        }
        //依赖
        objRes.mAssetBundle.LoadAsset<GameObject>(objName);
        //异步
        var request = objRes.mAssetBundle.LoadAssetAsync<GameObject>(objName);
        // Cached and counted while pending, as in AsyncIELoadUnInsAsset.
        objRes.mABRefCount++;
        objRes.mObjList = new List<ObjItem>();
        // As in AsyncIELoadUnInsAsset, the key is in place before the caller's StartCoroutine
        // returns.
        allResInsGameObjctDic.Add(abPath, objRes);
        yield return request;
        if (request.isDone)
        {
            GameObject tempObj = request.asset as GameObject;

            if (tempObj == null)
            {
                Debug.LogError("AssetBundle加载出错,请检查对象名:" + objName);
                ReleaseInsLoad(abPath);
                objRes = null;
                yield break;
            }
            GameObject obj = GameObject.Instantiate(tempObj);
            if (obj == null)
            {
                Debug.LogError("AssetBundle加载出错,请检查对象名和对象类型是否为GameObject:" + objName);
                ReleaseInsLoad(abPath);
                objRes = null;
                yield break;
            }

            obj.transform.parent = parentTF;
            //缓存
            ObjItem obj2 = new ObjItem();
            obj2.mObj = obj;
            obj2.isLoadNewSceneDestroy = isLoadNewSceneDestroy;
            objRes.mObjList.Add(obj2);
            CallBack(obj, null, null, null);
        }
    }

    /// <summary>
    /// As ReleaseUnInsLoad, for the instance cache.
    /// </summary>
    private void ReleaseInsLoad(string abPath)
    {
        if (--allResInsGameObjctDic[abPath].mABRefCount > 0)
            return;
        if (!allResUnInsObjDic.ContainsKey(abPath))
            allResInsGameObjctDic[abPath].mAssetBundle.Unload(true);
        allResInsGameObjctDic[abPath].Release();
        allResInsGameObjctDic.Remove(abPath);
    }
    /// <summary>
    /// Destroys a clone made by the instance loads and drops its record. On the last count it also
    /// unloads the bundle unless the raw cache shares it. Returns false when the path is not cached
    /// or the clone is not listed.
    /// </summary>
    public bool ReleaseInsGameObject(string abPath, GameObject obj)
    {
        string objName = "";
        if (obj != null)
            objName = obj.name;
        abPath = ChangePath(abPath);
        if (allResInsGameObjctDic.ContainsKey(abPath))
        {
            if (allResInsGameObjctDic[abPath].mAssetBundle == null)
            {
                Debug.LogError("请检查这个值为何为空,一般情况下不会出现空值,除非释放的时候出现错误释放");
                return false;
            }

            //计数大于0 说明从该AB包里面加载了多个对象 释放这个对象
            if (allResInsGameObjctDic[abPath].mABRefCount > 1)
            {
                foreach (var item in allResInsGameObjctDic[abPath].mObjList)
                {
                    // Each clone is a distinct object, so it matches at most one record.
                    if (item.mObj == obj)
                    {
                        // Destroy takes effect at the end of the frame, while the record is
                        // removed straight away.
                        GameObject.Destroy(obj);
                        item.Release();
                        allResInsGameObjctDic[abPath].mABRefCount--;
                        allResInsGameObjctDic[abPath].mObjList.Remove(item);
                        Debug.Log("资源名:" + objName + " 释放成功,资源包还有引用暂未清空");
                        return true;
                    }
                }
                Debug.LogError("释放的对象Obj:" + objName + "没找到,释放失败");
                return false;
            }
            //否则将整个资源释放
            foreach (var item in allResInsGameObjctDic[abPath].mObjList)
            {
                if (item.mObj == obj)
                {
                    GameObject.Destroy(obj);
                    //引用计数也递减
                    allResInsGameObjctDic[abPath].mABRefCount--;
                    // The whole list is cleared rather than one item removed, since the entry
                    // itself is dropped next.
                    allResInsGameObjctDic[abPath].mObjList.Clear();
                    //AB包资源释放
                    if (!allResUnInsObjDic.ContainsKey(abPath))
                        allResInsGameObjctDic[abPath].mAssetBundle.Unload(true);
                    allResInsGameObjctDic[abPath].Release();
                    //AB包从资源缓存字段中移除
                    allResInsGameObjctDic.Remove(abPath);
                    Debug.Log("资源名:" + objName + " 释放成功,资源包已清空");
                    return true;
                }
            }
            Debug.LogError("释放的对象Obj:" + objName + "没找到,释放失败");
            return false;
        }
        else
        {
            Debug.LogError("释放资源失败,是否该资源已经被销毁,尝试销毁的资源路径:" + abPath + " 尝试销毁的资源名:" + objName);
            return false;
        }
    }
    #endregion
    #endregion

    /// <summary>
    /// 释放不是全局资源场景才加载和释放的资源
    /// </summary>
    public void ReleaseAllLoadNewSceneCanDestroyAsset()
    {
        // Releases only the records flagged isLoadNewSceneDestroy, raw assets first and clones
        // after.
        ReleaseAsset(false);
    }
    /// <summary>
    /// 释放所有已加载物体资源
    /// </summary>
    public void ReleaseAllResAsset()
    {
        // Releases every record whatever its flag; GameStartManager calls this when it is
        // destroyed.
        ReleaseAsset(true);
    }
    /// <summary>
    /// 是否销毁所有资源的公用方法
    /// </summary>
    /// <param name="isAllDestroy"></param>
    private void ReleaseAsset(bool isAllDestroy)
    {
        #region 释放不需要实例化的资源
        //临时List
        List<ReleaseUnInsItem> releaseListUnIns = new List<ReleaseUnInsItem>();
        // Targets are gathered first because each release removes list items and dictionary keys,
        // which would break these foreach loops.
        foreach (var item in allResUnInsObjDic.Keys)
        {
            foreach (var unInsItem in allResUnInsObjDic[item].mObjList)
            {
                // The non-short-circuit | gives the same result as || for these two bools.
                if (unInsItem.isLoadNewSceneDestroy | isAllDestroy)
                {
                    ReleaseUnInsItem tempReleaseUnIns = new ReleaseUnInsItem();
                    tempReleaseUnIns.abPath = item;
                    tempReleaseUnIns.obj = unInsItem.mTObj;
                    releaseListUnIns.Add(tempReleaseUnIns);
                }
            }
        }
        //批量释放
        foreach (var item in releaseListUnIns)
        {
            // Passing !isAllDestroy limits matching to flagged records during a scene sweep. For
            // one asset loaded once flagged and once unflagged, only the flagged record is
            // gathered, and the unflagged one that comes first in the list is skipped instead of
            // dropped.
            ReleaseUnInsAsset(item.abPath, item.obj, !isAllDestroy);
        }
        //释放临时缓存list
        releaseListUnIns.Clear();
        releaseListUnIns = null;
        #endregion
        #region 释放需要实例化资源
        //临时List
        List<ReleaseInsItem> releaseListIns = new List<ReleaseInsItem>();
        foreach (var item in allResInsGameObjctDic.Keys)
        {
            foreach (var insItem in allResInsGameObjctDic[item].mObjList)
            {
                if (insItem.isLoadNewSceneDestroy | isAllDestroy)
                {
                    ReleaseInsItem tempReleaseIns = new ReleaseInsItem();
                    tempReleaseIns.abPath = item;
                    tempReleaseIns.obj = insItem.mObj;
                    releaseListIns.Add(tempReleaseIns);
                }
            }
        }
        //批量释放
        foreach (var item in releaseListIns)
        {
            // No flag check is needed here: each clone is distinct, so the gathered record is the
            // one released.
            ReleaseInsGameObject(item.abPath, item.obj);
        }
        //释放临时缓存list
        releaseListIns.Clear();
        releaseListIns = null;
        #endregion
    }
    /// <summary>
    /// A bundle file opens only once, so a bundle that either cache already holds is shared.
    /// </summary>
    private AssetBundle OpenBundle(string abPath)
    {
        // A path held by both caches shares the bundle opened first, because the second entry got
        // it from here.
        if (allResUnInsObjDic.ContainsKey(abPath))
            return allResUnInsObjDic[abPath].mAssetBundle;
        if (allResInsGameObjctDic.ContainsKey(abPath))
            return allResInsGameObjctDic[abPath].mAssetBundle;
        // LoadFromFile returns null when the file can't be opened, and every caller checks for
        // that.
        return AssetBundle.LoadFromFile(abPath);
    }
    /// <summary>
    /// Resolves a path to its cache key. It strips the abStremingPath prefix to get the relative
    /// name, asks HotFixManager for a replacement, and keeps the original path when the reply is
    /// empty. For abStremingPath + "/ui/home" the query is "ui/home"; a non-empty reply becomes
    /// both the key and the file that is opened.
    /// </summary>
    private static string ChangePath(string abPath)
    {
        string disPath = abPath.Replace(PathEditor.abStremingPath + "/", "");
        string path = Singleton<HotFixManager>.Instance.GetPathByAssetIsHotfix(disPath);
        if (path != "")
        {
            abPath = path;
        }

        return abPath;
    }

}
