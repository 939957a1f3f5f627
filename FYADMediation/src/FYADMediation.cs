/*
 * Connects Unity game code to a native ad mediation layer in both directions. Outgoing calls go
 * through FYADMediationBridge.Instance, whose first access creates the FYADMediation
 * implementation and a persistent GameObject carrying FYADMediationBridgeCallback. Each outgoing
 * method packs its arguments into an FYSDKJsonData object and passes it, with a module name and a
 * function name, to PlatformUtil. Results come back as JSON strings to the receiver's methods,
 * which read status, message and placement_id and route each status code to one delegate of the
 * callback holder the game stored on the instance. Holders must be assigned before events arrive,
 * or those events are dropped.
 */
using System;
using FYBase;
using UnityEngine;

namespace FYADMediation
{
    /// <summary>
    /// Holds the two delegates for the init result. The receiver invokes success on status 210101
    /// and failure on 210102, and either delegate may be null, in which case that outcome is
    /// ignored.
    /// </summary>
    public class FYAMInitCallback
    {
        /// <summary>
        /// Invoked with a CommonInfo holding only status and message; init results carry no
        /// placement.
        /// </summary>
        internal Action<CommonInfo> FYAMResponsInitSuccess;
        internal Action<CommonInfo> FYAMResponsInitFailure;
        
        public FYAMInitCallback(Action<CommonInfo> responsInitSuccess, Action<CommonInfo> responsInitFailure)
        {
            this.FYAMResponsInitSuccess = responsInitSuccess;
            this.FYAMResponsInitFailure = responsInitFailure;
        }
    }
    /// <summary>
    /// Delegates for rewarded-ad events. The constructor takes successCallback first and
    /// showCallback second, unlike the banner and interstitial holders where showCallback comes
    /// first, so positional arguments do not line up the same way across the three types.
    /// </summary>
    public class FYAMRewardCallback
    {
        /// <summary>
        /// In declaration order these fields match statuses 210201 through 210207 in the receiver.
        /// Any of them may be null, and a null one is skipped.
        /// </summary>
        internal Action<FYAMResponInfo> successCallback;
        internal Action<FYAMResponInfo> showFailureCallback;
        internal Action<FYAMResponInfo> clickCallback;
        internal Action<FYAMResponInfo> closeCallback;
        internal Action<FYAMResponInfo> showCallback;
        internal Action<FYAMResponInfo> loadFailureCallback;
        internal Action<FYAMResponInfo> loadSuccessCallback;
        public FYAMRewardCallback(Action<FYAMResponInfo> successCallback, Action<FYAMResponInfo> showCallback, Action<FYAMResponInfo> showFailureCallback, Action<FYAMResponInfo> clickCallback, Action<FYAMResponInfo> closeCallback, Action<FYAMResponInfo> loadFailureCallback, Action<FYAMResponInfo> loadSuccessCallback)
        {
            this.successCallback = successCallback;
            this.showCallback = showCallback;
            this.showFailureCallback = showFailureCallback;
            this.clickCallback = clickCallback;
            this.closeCallback = closeCallback;
            this.loadFailureCallback = loadFailureCallback;
            this.loadSuccessCallback = loadSuccessCallback;
        }
    }
    /// <summary>
    /// Delegates for banner events. Status 210301 reaches showCallback, and 210302 to 210306 go to
    /// showFailure, click, close, loadFailure and loadSuccess in that order.
    /// </summary>
    public class FYAMBannerCallback
    {
        internal Action<FYAMResponInfo> showFailureCallback;
        internal Action<FYAMResponInfo> clickCallback;
        internal Action<FYAMResponInfo> closeCallback;
        internal Action<FYAMResponInfo> showCallback;
        internal Action<FYAMResponInfo> loadFailureCallback;
        internal Action<FYAMResponInfo> loadSuccessCallback;
        public FYAMBannerCallback(Action<FYAMResponInfo> showCallback, Action<FYAMResponInfo> showFailureCallback, Action<FYAMResponInfo> clickCallback, Action<FYAMResponInfo> closeCallback, Action<FYAMResponInfo> loadFailureCallback, Action<FYAMResponInfo> loadSuccessCallback)
        {
            this.showCallback = showCallback;
            this.showFailureCallback = showFailureCallback;
            this.clickCallback = clickCallback;
            this.closeCallback = closeCallback;
            this.loadFailureCallback = loadFailureCallback;
            this.loadSuccessCallback = loadSuccessCallback;
        }
    }
    /// <summary>
    /// Same shape as the banner holder, mapped to statuses 210401 to 210406 in the same order,
    /// starting with showCallback.
    /// </summary>
    public class FYAMInterstitialCallback
    {
        internal Action<FYAMResponInfo> showFailureCallback;
        internal Action<FYAMResponInfo> clickCallback;
        internal Action<FYAMResponInfo> closeCallback;
        internal Action<FYAMResponInfo> showCallback;
        internal Action<FYAMResponInfo> loadFailureCallback;
        internal Action<FYAMResponInfo> loadSuccessCallback;
        public FYAMInterstitialCallback(Action<FYAMResponInfo> showCallback, Action<FYAMResponInfo> showFailureCallback, Action<FYAMResponInfo> clickCallback, Action<FYAMResponInfo> closeCallback, Action<FYAMResponInfo> loadFailureCallback, Action<FYAMResponInfo> loadSuccessCallback)
        {
            this.showCallback = showCallback;
            this.showFailureCallback = showFailureCallback;
            this.clickCallback = clickCallback;
            this.closeCallback = closeCallback;
            this.loadFailureCallback = loadFailureCallback;
            this.loadSuccessCallback = loadSuccessCallback;
        }
    }

    public static class FYADMediationBridge
    {
        private static IFYADMediation instance = null;
        public static IFYADMediation Instance
        {
            get
            {
                // This runs only on the first access. It builds the implementation and the
                // receiver GameObject together, so a target for incoming events exists as soon as
                // any outgoing call can be made. DontDestroyOnLoad keeps the receiver alive across
                // scene loads; without it, a scene change would destroy it and later events would
                // have nowhere to land. Because this uses Unity's GameObject API, the first access
                // belongs on the main thread.
                if (instance == null)
                {
                    instance = new FYADMediation();
                    // Unity's native-to-managed messaging addresses a GameObject by name and a
                    // method by name. Renaming this object or the receiver's methods would break
                    // any such delivery.
                    GameObject FYADMediationBridgeCallbackGO = new GameObject("FYADMediationBridgeCallback");
                    GameObject.DontDestroyOnLoad(FYADMediationBridgeCallbackGO);
                    FYADMediationBridgeCallbackGO.AddComponent<FYADMediationBridgeCallback>();
                }
                return instance;
            }
        }
    }

    /// <summary>
    /// Receives event payloads as JSON strings. Each handler parses the whole payload first and
    /// then checks whether the matching holder is set. If the holder is null, the event is dropped
    /// without a log. If the holder is set but the status is unrecognised, the handler only logs a
    /// warning.
    /// </summary>
    class FYADMediationBridgeCallback : MonoBehaviour
    {
        void FYAMInitCallback(string infoJson)
        {
            // Status and message are read as strings and compared exactly. Only 210101 and 210102
            // reach a delegate.
            FYSDKJsonData responJson = FYSDKJsonMapper.ToObject(infoJson);
            string status = responJson["status"].ToString();
            string message = responJson["message"].ToString();
            if (FYADMediationBridge.Instance.FYAMInitCallback != null)
            {
                if ("210101".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMInitCallback.FYAMResponsInitSuccess?.Invoke(new CommonInfo() { status = status, message = message });
                }
                else if("210102".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMInitCallback.FYAMResponsInitFailure?.Invoke(new CommonInfo() { status = status, message = message });
                }
                else
                {
                    Debug.LogWarning("FYADMediation FYAMInitCallback 暂无此回调类型 status:" + status);
                }
            }
        }

        void FYAMRewardCallback(string infoJson)
        {
            FYSDKJsonData responJson = FYSDKJsonMapper.ToObject(infoJson);
            string status = responJson["status"].ToString();
            string message = responJson["message"].ToString();
            // Reward, banner and interstitial payloads also carry a data object. Its placement_id
            // is copied into the response, so one delegate can tell placements apart. The same
            // FYAMResponInfo value is passed to whichever branch matches.
            FYSDKJsonData data = responJson["data"];
            FYAMResponInfo responInfo = new FYAMResponInfo()
            {
                status = status,
                message = message,
                placementId = data["placement_id"].ToString()
            };
            if (FYADMediationBridge.Instance.FYAMRewardCallback != null)
            {
                // Equals is called on the literal, so a null status simply matches nothing and
                // ends in the warning branch. For example, status "210204" fails the first three
                // tests and invokes closeCallback.
                if ("210201".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMRewardCallback.successCallback?.Invoke(responInfo);
                }
                else if ("210202".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMRewardCallback.showFailureCallback?.Invoke(responInfo);
                }
                else if ("210203".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMRewardCallback.clickCallback?.Invoke(responInfo);
                }
                else if ("210204".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMRewardCallback.closeCallback?.Invoke(responInfo);
                }
                else if ("210205".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMRewardCallback.showCallback?.Invoke(responInfo);
                }
                else if ("210206".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMRewardCallback.loadFailureCallback?.Invoke(responInfo);
                }
                else if ("210207".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMRewardCallback.loadSuccessCallback?.Invoke(responInfo);
                }
                else
                {
                    // Any code outside 210201 to 210207, such as 210208, ends here.
                    Debug.LogWarning("FYADMediation FYAMRewardCallback 暂无此回调类型 status:" + status);
                }
            }
        }

        void FYAMBannerCallback(string infoJson)
        {
            FYSDKJsonData responJson = FYSDKJsonMapper.ToObject(infoJson);
            string status = responJson["status"].ToString();
            string message = responJson["message"].ToString();
            FYSDKJsonData data = responJson["data"];
            FYAMResponInfo responInfo = new FYAMResponInfo()
            {
                status = status,
                message = message,
                placementId = data["placement_id"].ToString()
            };
            // Parsing is the same as in the reward handler. Codes here run 210301 to 210306 with
            // no success code, matching the banner holder, which has no successCallback.
            if (FYADMediationBridge.Instance.FYAMBannerCallback != null)
            {
                if ("210301".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMBannerCallback.showCallback?.Invoke(responInfo);
                }
                else if ("210302".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMBannerCallback.showFailureCallback?.Invoke(responInfo);
                }
                else if ("210303".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMBannerCallback.clickCallback?.Invoke(responInfo);
                }
                else if ("210304".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMBannerCallback.closeCallback?.Invoke(responInfo);
                }
                else if ("210305".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMBannerCallback.loadFailureCallback?.Invoke(responInfo);
                }
                else if ("210306".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMBannerCallback.loadSuccessCallback?.Invoke(responInfo);
                }
                else
                {
                    Debug.LogWarning("FYADMediation FYAMBannerCallback 暂无此回调类型 status:" + status);
                }
            }
        }

        void FYAMInterstitialCallback(string infoJson)
        {
            FYSDKJsonData responJson = FYSDKJsonMapper.ToObject(infoJson);
            string status = responJson["status"].ToString();
            string message = responJson["message"].ToString();
            FYSDKJsonData data = responJson["data"];
            FYAMResponInfo responInfo = new FYAMResponInfo()
            {
                status = status,
                message = message,
                placementId = data["placement_id"].ToString()
            };
            // For example, status 210405 invokes loadFailureCallback and 210406 invokes
            // loadSuccessCallback.
            if (FYADMediationBridge.Instance.FYAMInterstitialCallback != null)
            {
                if ("210401".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMInterstitialCallback.showCallback?.Invoke(responInfo);
                }
                else if ("210402".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMInterstitialCallback.showFailureCallback?.Invoke(responInfo);
                }
                else if ("210403".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMInterstitialCallback.clickCallback?.Invoke(responInfo);
                }
                else if ("210404".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMInterstitialCallback.closeCallback?.Invoke(responInfo);
                }
                else if ("210405".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMInterstitialCallback.loadFailureCallback?.Invoke(responInfo);
                }
                else if ("210406".Equals(status))
                {
                    FYADMediationBridge.Instance.FYAMInterstitialCallback.loadSuccessCallback?.Invoke(responInfo);
                }
                else
                {
                    Debug.LogWarning("FYADMediation FYAMInterstitialCallback 暂无此回调类型 status:" + status);
                }
            }
        }
    }


    /// <summary>
    /// Implements the interface explicitly, so its members are reachable only through an
    /// IFYADMediation reference such as FYADMediationBridge.Instance. The four callback properties
    /// are plain storage that the receiver reads on every event.
    /// </summary>
    class FYADMediation : IFYADMediation
    {
        FYAMInitCallback IFYADMediation.FYAMInitCallback { get; set; }
        FYAMRewardCallback IFYADMediation.FYAMRewardCallback { get; set; }
        FYAMBannerCallback IFYADMediation.FYAMBannerCallback { get; set; }
        FYAMInterstitialCallback IFYADMediation.FYAMInterstitialCallback { get; set; }

        /// <summary>
        /// Sends the game version under key gameVersion through the init-specific call, then
        /// registers the module. This is the only method that uses CallFunc_Init or RegistModule.
        /// </summary>
        void IFYADMediation.DoInit(string gameVersion)
        {
            FYSDKJsonData data = new FYSDKJsonData();
            data["gameVersion"] = gameVersion;
            PlatformUtil.CallFunc_Init("FYADMediation", "doInit", data);
            PlatformUtil.RegistModule("FYADMediation_Bridge_Version", "FYADMediation", "registVersion", "admediation");
        }

        /// <summary>
        /// Each load, show and query method builds a fresh JSON object keyed placementId and names
        /// the native function in lower camel case. Load and show return nothing; their outcomes
        /// are reported later as status codes handled by the receiver.
        /// </summary>
        void IFYADMediation.LoadReward(string placementId)
        {
            FYSDKJsonData data = new FYSDKJsonData();
            data["placementId"] = placementId;
            PlatformUtil.CallFunc("FYADMediation", "loadReward", data);
        }

        void IFYADMediation.ShowReward(string placementId)
        {
            FYSDKJsonData data = new FYSDKJsonData();
            data["placementId"] = placementId;
            PlatformUtil.CallFunc("FYADMediation", "showReward", data);
        }

        bool IFYADMediation.IsRewardLoad(string placementId)
        {
            FYSDKJsonData data = new FYSDKJsonData();
            data["placementId"] = placementId;
            // Only the exact string "1" counts as loaded; "0", "true" or an empty string all give
            // false.
            string result = PlatformUtil.CallFunc("FYADMediation", "isRewardLoad", data);
            return result.Equals("1");
        }

        /// <summary>
        /// Positions are passed on as strings unchanged. A caller that omits them gets the
        /// interface defaults "2" and "3".
        /// </summary>
        void IFYADMediation.LoadBanner(string placementId, string horizontalPosition, string verticalPosition)
        {
            FYSDKJsonData data = new FYSDKJsonData();
            data["placementId"] = placementId;
            data["horizontalPosition"] = horizontalPosition;
            data["verticalPosition"] = verticalPosition;
            PlatformUtil.CallFunc("FYADMediation", "loadBanner", data);
        }

        void IFYADMediation.ShowBanner(string placementId)
        {
            FYSDKJsonData data = new FYSDKJsonData();
            data["placementId"] = placementId;
            PlatformUtil.CallFunc("FYADMediation", "showBanner", data);
        }

        bool IFYADMediation.IsBannerLoad(string placementId)
        {
            FYSDKJsonData data = new FYSDKJsonData();
            data["placementId"] = placementId;
            string result = PlatformUtil.CallFunc("FYADMediation", "isBannerLoad", data);
            return result.Equals("1");
        }

        void IFYADMediation.LoadInterstitial(string placementId)
        {
            FYSDKJsonData data = new FYSDKJsonData();
            data["placementId"] = placementId;
            PlatformUtil.CallFunc("FYADMediation", "loadInterstitial", data);
        }

        void IFYADMediation.ShowInterstitial(string placementId)
        {
            FYSDKJsonData data = new FYSDKJsonData();
            data["placementId"] = placementId;
            PlatformUtil.CallFunc("FYADMediation", "showInterstitial", data);
        }

        bool IFYADMediation.IsInterstitialLoad(string placementId)
        {
            FYSDKJsonData data = new FYSDKJsonData();
            data["placementId"] = placementId;
            string result = PlatformUtil.CallFunc("FYADMediation", "isInterstitialLoad", data);
            return result.Equals("1");
        }
    }
}
