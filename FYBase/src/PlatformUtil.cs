/*
 * Sends a module name, a function name and JSON argument text to the native SDK and returns the
 * native reply as a string. CallFunc picks the iOS path on the iPhone player and the Android path
 * otherwise. Each path checks the platform again and returns an empty string on a mismatch, so
 * other platforms get an empty string. RegistModule and CallFunc_Init go through CallFunc and drop
 * the reply.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace FYBase
{
    /// <summary>
    /// 调用各平台原生SDK：Android经AndroidJavaClass调用原生桥接类的静态方法，iOS经DllImport("__Internal")，其他平台没有原生层，返回空串
    /// </summary>
    public static class PlatformUtil
    {
        private const string AndroidBridgeClass = "com.fy.sdk.FYSDKBridge";

        /// <summary>
        /// "__Internal" resolves the function from code linked into the iOS player itself.
        /// </summary>
        [DllImport("__Internal")]
        private static extern string FYSDKCallFunc(string moduleName, string funcName, string json);

        public static void CallFunc_Init(string moduleName, string funcName, FYSDKJsonData data)
        {
            CallFunc(moduleName, funcName, data);
        }

        public static string CallFunc(string moduleName, string funcName, FYSDKJsonData data)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return CallFunc_IOS(moduleName, funcName, data);
            }
            return CallFunc_Android(moduleName, funcName, data);
        }

        public static string CallFunc_Android(string moduleName, string funcName, FYSDKJsonData data)
        {
            if (Application.platform != RuntimePlatform.Android) return "";
            // A new class handle is made on each call.
            AndroidJavaClass bridge = new AndroidJavaClass(AndroidBridgeClass);
            return bridge.CallStatic<string>("callFunc", moduleName, funcName, ToJson(data));
        }

        public static string CallFunc_IOS(string moduleName, string funcName, FYSDKJsonData data)
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer) return "";
            return FYSDKCallFunc(moduleName, funcName, ToJson(data));
        }

        /// <summary>
        /// 把模块的桥接版本告诉该模块的原生层
        /// </summary>
        public static void RegistModule(string versionKey, string moduleName, string funcName, string version)
        {
            FYSDKJsonData data = new FYSDKJsonData();
            // E.g. versionKey "ver" and version "1.2" yield the argument {"ver":"1.2"}.
            data[versionKey] = version;
            CallFunc(moduleName, funcName, data);
        }

        private static string ToJson(FYSDKJsonData data)
        {
            // Null data is sent as an empty JSON object.
            return data == null ? "{}" : data.ToString();
        }
    }
}
