/*
 * Delegate types for account-message callbacks, fight-state callbacks and asynchronous resource
 * loads. The load callbacks receive the loaded object plus three untyped parameters.
 */
using UnityEngine;

//账户消息的回调
public delegate void CreateUserHandler(object value);
public delegate void VerifyAccountHandler(bool isSuccess);
public delegate void AccountIsOnline();
public delegate void OnUpdateNameHandler();

//战斗状态的回调：0 先手（黑棋），1 后手（白棋）
public delegate void OnPlayTownDownHandler(int index);
public delegate void OnFightValueChangerHandler(bool isFight);

//资源异步加载完成的回调
public delegate void OnLoadFinishforUnInsAssetCallback(Object obj, object param1, object param2, object param3);
public delegate void OnLoadFinishforInsGameObjAssetCallBack(GameObject obj, object param1, object param2, object param3);
