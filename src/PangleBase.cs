/*
 * Declares an SDK version constant and delegate types for SDK initialization and its result
 * callback.
 */
using UnityEngine;

public abstract class PangleBase {
    public const string PangleSdkVersion = "3.7.0.0";
    public delegate void InitializeSDK(PangleInitializeCallBack callback);
    public delegate void PangleInitializeCallBack(bool success, string message);
}
