/*
 * Creates the single JaldaRix instance on first access, together with a GameObject that persists
 * across scenes and carries the result receiver component. Each private receiver method takes one
 * JSON string and reads status, plus message and data where needed. It then builds a result value
 * and hands it to the handler stored on the matching JaldaRixBridge.Instance property. A missing
 * holder or null handler makes that result vanish without error. The receiver exists only after
 * Instance has been read once, so that read must happen before any result is expected.
 */
using FYBase;
using System.Collections.Generic;
using UnityEngine;

namespace JaldaRix
{
    /// <summary>
    /// 桥接类，用来获取桥接对象
    /// </summary>
    public static class JaldaRixBridge
    {
        /// <summary>
        /// Null until the Instance getter first runs. The field has the concrete type, but callers
        /// only ever see IJaldaRix.
        /// </summary>
        private static JaldaRix instance;

        /// <summary>
        /// 桥接对象
        /// </summary>
        public static IJaldaRix Instance {
            get
            {
                // Creation depends on instance being null, so the GameObject is made only on the
                // first read. If that object were later destroyed, later reads would not recreate
                // it.
                if (instance == null)
                {
                    instance = new JaldaRix();

                    // No reference to the object is kept, so its fixed name is the only handle by
                    // which other code can find it.
                    GameObject obj = new GameObject("JaldaRixBridgeCallback");
                    // Keeps the receiver across scene loads. Without this, a scene change would
                    // destroy it, and later results would have nowhere to land.
                    Object.DontDestroyOnLoad(obj);
                    obj.AddComponent<JaldaRixBridgeCallback>();
                }

                return instance;
            }
        }
    }
    
    /// <summary>
    /// Every method is private and takes a single string. This is the shape Unity uses when it
    /// delivers a message to a GameObject by method name.
    /// </summary>
    internal class JaldaRixBridgeCallback : MonoBehaviour
    {
        private void JaldaRixInitCallback(string infoJson)
        {
            FYSDKJsonData message = FYSDKJsonMapper.ToObject(infoJson);
            string status = message["status"].ToString();

            // Only status is read: "0" gives true, and any other value gives false.
            JaldaRixBridge.Instance.JaldaRixInitCallback?.Invoke("0".Equals(status));
        }

        private void JaldaRixLoginCallback(string infoJson)
        {
            FYSDKJsonData message = FYSDKJsonMapper.ToObject(infoJson);

            string status = message["status"].ToString();
            string msg = message["message"].ToString();
            // Status, message and data are read before branching, but data is used only on
            // success.
            FYSDKJsonData data = message["data"];

            if ("0".Equals(status))
            {
                // Maps snake_case keys to fields, for example open_id becomes openId. uuid is read
                // from its own key, not copied from open_id.
                LoginSuccessInfo loginInfo = new LoginSuccessInfo()
                {
                    status = status,
                    message = msg,
                    uuid = data["uuid"].ToString(),
                    openId = data["open_id"].ToString(),
                    token = data["token"].ToString(),
                    userId = data["user_id"].ToString(),
                    unionId = data["union_id"].ToString(),
                    channelId = data["channel_id"].ToString(),
                    identityBirthday = data["identity_birthday"].ToString(),
                    identityAge = data["identity_age"].ToString(),
                    paymentCode = data["payment_code"].ToString(),
                    passportCode = data["passport_code"].ToString()
                };

                // The holder is checked for null before its handler, because the property may
                // never have been set.
                if (JaldaRixBridge.Instance.JaldaRixLoginCallback != null) JaldaRixBridge.Instance.JaldaRixLoginCallback.successCallback?.Invoke(loginInfo);
            }
            else if ("10002".Equals(status))
            {
                // "10002" is the only status routed to the cancel handler.
                CommonInfo info = new CommonInfo
                {
                    status = status,
                    message = msg
                };

                if (JaldaRixBridge.Instance.JaldaRixLoginCallback != null) JaldaRixBridge.Instance.JaldaRixLoginCallback.cancelCallback?.Invoke(info);
            }
            else
            {
                // Every other status, including unrecognized ones, goes to the failure handler.
                CommonInfo info = new CommonInfo
                {
                    status = status,
                    message = msg
                };

                if (JaldaRixBridge.Instance.JaldaRixLoginCallback != null) JaldaRixBridge.Instance.JaldaRixLoginCallback.failedCallback?.Invoke(info);
            }
        }

        private void JaldaRixLogoutCallback(string infoJson)
        {
            FYSDKJsonData message = FYSDKJsonMapper.ToObject(infoJson);

            string status = message["status"].ToString();

            JaldaRixBridge.Instance.JaldaRixLogoutCallback?.Invoke("0".Equals(status));
        }

        private void JaldaRixPayCallback(string infoJson)
        {
            FYSDKJsonData message = FYSDKJsonMapper.ToObject(infoJson);

            string status = message["status"].ToString();
            string msg = message["message"].ToString();
            FYSDKJsonData data = message["data"];
            // PayInfo is built before the status check, so order_id and game_order_id are read
            // from data for every outcome, failures included.
            PayInfo info = new PayInfo
            {
                status = status,
                message = msg,
                orderId = data["order_id"].ToString(),
                gameOrderId = data["game_order_id"].ToString()
            };

            // When no pay holder is set, the parsed result is discarded.
            if(JaldaRixBridge.Instance.JaldaRixPayCallback != null)
            {
                if ("0".Equals(status))
                {
                    JaldaRixBridge.Instance.JaldaRixPayCallback.successCallback?.Invoke(info);
                }
                else if ("11003".Equals(status))
                {
                    JaldaRixBridge.Instance.JaldaRixPayCallback.cancelCallback?.Invoke(info);
                }
                else if ("11005".Equals(status))
                {
                    JaldaRixBridge.Instance.JaldaRixPayCallback.unknownCallback?.Invoke(info);
                }
                else
                {
                    JaldaRixBridge.Instance.JaldaRixPayCallback.failedCallback?.Invoke(info);
                }

            }
        }

        private void JaldaRixPausePageCallback(string infoJson)
        {
        }

        private void JaldaRixExitGameCallback(string infoJson)
        {
            FYSDKJsonData message = FYSDKJsonMapper.ToObject(infoJson);

            string status = message["status"].ToString();

            JaldaRixBridge.Instance.JaldaRixExitGameCallback?.Invoke("0".Equals(status));
        }

        private void JaldaRixRealNameCallback(string infoJson)
        {
            FYSDKJsonData message = FYSDKJsonMapper.ToObject(infoJson);

            string status = message["status"].ToString();
            string msg = message["message"].ToString();
            // Each branch reads different keys: "0" reads the identity fields, "13001" reads
            // total_time and remain_time, and the other branches read nothing from data.
            FYSDKJsonData data = message["data"];

            if (JaldaRixBridge.Instance.JaldaRixRealNameCallback != null)
            {
                if ("0".Equals(status))
                {
                    RealNameSuccessInfo info = new RealNameSuccessInfo()
                    {
                        status = status,
                        message = msg,
                        identityBirthday = data["identity_birthday"].ToString(),
                        identityAge = data["identity_age"].ToString()
                    };
                    JaldaRixBridge.Instance.JaldaRixRealNameCallback.successCallback?.Invoke(info);
                }
                else if ("13001".Equals(status))
                {
                    UnRealNameInfo info = new UnRealNameInfo()
                    {
                        status = status,
                        message = msg,
                        totalTime = data["total_time"].ToString(),
                        remainTime = data["remain_time"].ToString(),
                    };
                    JaldaRixBridge.Instance.JaldaRixRealNameCallback.unRealNameCallback?.Invoke(info);
                }
                else if ("13002".Equals(status))
                {
                    JaldaRixBridge.Instance.JaldaRixRealNameCallback.cancelRealNameCallback?.Invoke(new CommonInfo
                    {
                        status = status,
                        message = msg
                    });
                }
                else
                {
                    JaldaRixBridge.Instance.JaldaRixRealNameCallback.failedCallback?.Invoke(new CommonInfo
                    {
                        status = status,
                        message = msg
                    });
                }
            }
        }

        private void JaldaRixQueryLocalProductsCallback(string infoJson)
        {
            FYSDKJsonData message = FYSDKJsonMapper.ToObject(infoJson);

            string status = message["status"].ToString();
            string msg = message["message"].ToString();

            if (JaldaRixBridge.Instance.JaldaRixQueryLocalProductsCallback != null)
            {
                if ("0".Equals(status))
                {
                    LocalProductInfos info = new LocalProductInfos()
                    {
                        status = status,
                        message = msg,
                        localProductInfos = new List<LocalProductInfos.LocalProductInfo>()
                    };

                    // The list is reached through data, then local_product_infos, and only on
                    // success.
                    IList<FYSDKJsonData> list = message["data"]["local_product_infos"].GetList();

                    // When GetList returns null, the list stays empty and the success handler
                    // still runs, so it then receives zero products.
                    if(list != null)
                    {
                        foreach (FYSDKJsonData temp in list)
                        {
                            // Items are appended in the order in which GetList returns them.
                            info.localProductInfos.Add(new LocalProductInfos.LocalProductInfo()
                            {
                                productId = temp["product_id"].ToString(),
                                title = temp["title"].ToString(),
                                price = temp["price"].ToString(),
                                formatPrice = temp["format_price"].ToString(),
                                currencyCode = temp["currency_code"].ToString(),
                                desc = temp["desc"].ToString()
                            });
                        }
                    }

                    JaldaRixBridge.Instance.JaldaRixQueryLocalProductsCallback.successCallback?.Invoke(info);
                }
                else
                {
                    JaldaRixBridge.Instance.JaldaRixQueryLocalProductsCallback.failedCallback?.Invoke(new CommonInfo
                    {
                        status = status,
                        message = msg
                    });
                }
            }
        }

        private void JaldaRixBindCallback(string infoJson)
        {
            FYSDKJsonData message = FYSDKJsonMapper.ToObject(infoJson);

            string status = message["status"].ToString();

            // Same pattern as the init result: status "0" becomes true, and anything else becomes
            // false.
            JaldaRixBridge.Instance.JaldaRixBindCallback?.Invoke("0".Equals(status));
        }
    }
}
