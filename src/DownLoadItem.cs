/*
 * Abstract base for one download job. The constructor derives the file name, extension and target
 * path from the URL and save directory. Subclasses supply the download coroutine, progress, sizes
 * and cleanup. Length and start-state fields are protected so subclasses can update them, while
 * read-only properties expose them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 下载任务抽象基类
/// </summary>
public abstract class DownLoadItem
{
    protected string mUrl;
    protected string mSavePath;
    protected string mFileNameWithOutExt;
    protected string mFileExt;
    protected string mFileFullName;
    protected string mSaveFilePath;
    protected long mFileLength;//下载文件的总长度
    protected long mCurrentLength;//已经下载长度
    protected bool mIsStartDownLoad;

    /// <summary>
    /// 下载的Url地址
    /// </summary>
    public string Url
    {
        get { return mUrl;}
    }
    /// <summary>
    /// 保存路径
    /// </summary>
    public string SavePath
    {
        get { return mSavePath;}
    }
    /// <summary>
    /// 无后缀的文件名
    /// </summary>
    public string FileNameWithOutExt
    {
        get { return mFileNameWithOutExt;}
    }
    /// <summary>
    /// 文件后缀名
    /// </summary>
    public string FileExt
    {
        get { return mFileExt;}
    }
    /// <summary>
    /// 带后缀的文件名
    /// </summary>
    public string FileFullName
    {
        get { return mFileFullName; }
    }
    /// <summary>
    /// 文件保存全路径
    /// </summary>
    public string SaveFilePath
    {
        get { return mSaveFilePath; }
    }
    /// <summary>
    /// 文件大小
    /// </summary>
    public long FileLength
    {
        get { return mFileLength;}
    }
    /// <summary>
    /// 当前已下载大小
    /// </summary>
    public long CurrentLength
    {
        get { return mCurrentLength; }
    }

    /// <summary>
    /// False from construction until a subclass sets mIsStartDownLoad.
    /// </summary>
    public bool IsStartDownLoad
    {
        get { return mIsStartDownLoad; }
    }

    /// <summary>
    /// 获取下载进度(0-1)
    /// </summary>
    /// <returns></returns>
    public abstract float GetProcess();

    /// <summary>
    /// 下载长度(MB)
    /// </summary>
    /// <returns></returns>
    public abstract long GetCurLength();

    /// <summary>
    /// 文件长度(MB)
    /// </summary>
    /// <returns></returns>
    public abstract long GetLength();
    
    /// <summary>
    /// 销毁
    /// </summary>
    public abstract void OnDestroy();

    public DownLoadItem(string url,string path)
    {
        mUrl = url;
        mSavePath = path;
        mIsStartDownLoad = false;
        // Names come from the URL, not the save path: for "res/pack.zip" the name is "pack", the
        // extension ".zip" and the full name "pack.zip".
        mFileNameWithOutExt = Path.GetFileNameWithoutExtension(mUrl);
        mFileExt = Path.GetExtension(mUrl);
        mFileFullName = string.Format("{0}{1}", mFileNameWithOutExt, mFileExt);
        // Joined with a forward slash, so with path "Cache" the file goes to "Cache/pack.zip"; a
        // trailing separator on path would be doubled.
        mSaveFilePath = string.Format("{0}/{1}{2}", mSavePath, mFileNameWithOutExt, mFileExt);

    }

    /// <summary>
    /// 开始下载
    /// </summary>
    /// <returns></returns>
    public virtual IEnumerator DownLoad(Action callBack)
    {
        // The base version yields once and never invokes callBack; subclasses override it to do
        // the transfer.
        yield return null;
    }
}
