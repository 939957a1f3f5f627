// Stand-in for the native FY SDK (the Java side that PlatformUtil reaches through AndroidJavaClass), an ad,
// sign-in and billing service: it keeps each call and answers from the call's own input through UnitySendMessage.
// Billing answers unpaid; only a test's own call may set Pays.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace com.fy.sdk
{
    public static class FYSDKBridge
    {
        /// <summary>Every call received: module, function and its JSON.</summary>
        public static readonly List<(string module, string func, string json)> Calls = new List<(string module, string func, string json)>();

        /// <summary>The channel package's parameters, read by the getters.</summary>
        public static readonly Dictionary<string, string> ChannelParams = new Dictionary<string, string>
        {
            { "appId", "10001" },
            { "channelId", "fy_android" },
            { "deviceId", Guid.NewGuid().ToString("N") },
            { "platformName", "android" },
            { "passportCode", "fy_passport" },
            { "paymentCode", "fy_payment" },
            { "channelTemplateId", "1" },
            { "channelTemplateCode", "default" },
        };

        /// <summary>The store's products by product_id.</summary>
        private static readonly Dictionary<string, JObject> store = new Dictionary<string, JObject>();

        public static bool Pays;

        // per ad kind: load success, load failure, show, show failure, then what follows a show (reward, close)
        private static readonly Dictionary<string, string[]> adStatuses = new Dictionary<string, string[]>
        {
            { "Reward", new[] { "210207", "210206", "210205", "210202", "210201", "210204" } },
            { "Banner", new[] { "210306", "210305", "210301", "210302" } },
            { "Interstitial", new[] { "210406", "210405", "210401", "210402", "210404" } },
        };
        private static readonly HashSet<string> loadedAds = new HashSet<string>();
        private static int accounts;
        private static int orders;

        public static void AddProduct(string productId, string title, string price, string currencyCode, string desc)
        {
            store[productId] = new JObject
            {
                ["product_id"] = productId,
                ["title"] = title,
                ["price"] = price,
                ["format_price"] = currencyCode + " " + price,
                ["currency_code"] = currencyCode,
                ["desc"] = desc,
            };
        }

        public static string callFunc(string module, string func, string json)
        {
            Calls.Add((module, func, json));
            JObject data = JObject.Parse(json);
            return module == "FYADMediation" ? AdMediation(func, (string)data["placementId"]) : JaldaRix(func, data);
        }

        private static string AdMediation(string func, string placementId)
        {
            if (func == "doInit")
            {
                Send("FYADMediationBridgeCallback", "FYAMInitCallback", "210101", "init success", new JObject());
                return null;
            }
            if (func == "registVersion") return null;

            string kind = func.Substring(func.StartsWith("is") ? 2 : 4).Replace("Load", "");
            string[] statuses = adStatuses[kind];
            string key = kind + ":" + placementId;
            string method = "FYAM" + kind + "Callback";
            JObject placement = new JObject { ["placement_id"] = placementId };

            if (func.StartsWith("is")) return loadedAds.Contains(key) ? "1" : "0";
            if (func.StartsWith("load"))
            {
                if (string.IsNullOrEmpty(placementId))
                {
                    Send("FYADMediationBridgeCallback", method, statuses[1], "no placement id", placement);
                    return null;
                }
                loadedAds.Add(key);
                Send("FYADMediationBridgeCallback", method, statuses[0], "load success", placement);
                return null;
            }
            if (!loadedAds.Contains(key))
            {
                Send("FYADMediationBridgeCallback", method, statuses[3], "not loaded", placement);
                return null;
            }
            Send("FYADMediationBridgeCallback", method, statuses[2], "show", placement);
            foreach (string status in statuses.Skip(4))
            {
                Send("FYADMediationBridgeCallback", method, status, status == "210201" ? "reward" : "close", placement);
            }
            // an ad that closes after its show is used up
            if (statuses.Length > 4) loadedAds.Remove(key);
            return null;
        }

        private static string JaldaRix(string func, JObject data)
        {
            switch (func)
            {
                case "doInit":
                    Send("JaldaRixBridgeCallback", "JaldaRixInitCallback", "0", "init success", new JObject());
                    break;
                case "doLogin":
                case "doSwitchAccount":
                    string openId = "guest_" + ++accounts;
                    Send("JaldaRixBridgeCallback", "JaldaRixLoginCallback", "0", "login success", new JObject
                    {
                        ["open_id"] = openId,
                        ["uuid"] = openId,
                        ["token"] = Guid.NewGuid().ToString("N"),
                        ["user_id"] = ChannelParams["channelId"] + "_" + openId,
                        ["union_id"] = "union_" + openId,
                        ["channel_id"] = ChannelParams["channelId"],
                        ["identity_birthday"] = "",
                        ["identity_age"] = "0",
                        ["payment_code"] = ChannelParams["paymentCode"],
                        ["passport_code"] = ChannelParams["passportCode"],
                    });
                    break;
                case "doLogout":
                    Send("JaldaRixBridgeCallback", "JaldaRixLogoutCallback", "0", "logout success", new JObject());
                    break;
                case "doPay":
                    Send("JaldaRixBridgeCallback", "JaldaRixPayCallback", Pays ? "0" : "11001", Pays ? "pay success" : "unpaid", new JObject
                    {
                        ["order_id"] = "order_" + ++orders,
                        ["game_order_id"] = data["gameOrderId"],
                    });
                    break;
                case "queryLocalProducts":
                    string products = (string)data["products"];
                    string[] asked = string.IsNullOrEmpty(products) ? store.Keys.ToArray() : products.Split(',');
                    if (asked.Any(id => !store.ContainsKey(id)))
                    {
                        Send("JaldaRixBridgeCallback", "JaldaRixQueryLocalProductsCallback", "12001", "unknown product", new JObject());
                        break;
                    }
                    Send("JaldaRixBridgeCallback", "JaldaRixQueryLocalProductsCallback", "0", "query success", new JObject
                    {
                        ["local_product_infos"] = new JArray(asked.Select(id => store[id])),
                    });
                    break;
                case "doExitGame":
                    Send("JaldaRixBridgeCallback", "JaldaRixExitGameCallback", "0", "exit", new JObject());
                    break;
                case "getADTrackingData":
                    return JsonConvert.SerializeObject(ChannelParams);
                default:
                    if (func.StartsWith("get"))
                    {
                        string name = char.ToLower(func[3]) + func.Substring(4);
                        return ChannelParams.TryGetValue(name, out string value) ? value : null;
                    }
                    break;
            }
            return null;
        }

        private static void Send(string gameObject, string method, string status, string message, JObject data)
        {
            JObject json = new JObject { ["status"] = status, ["message"] = message, ["data"] = data };
            // Delivers the reply at once, inside the call that caused it. Unity's UnitySendMessage
            // instead queues the message for the main thread, so handlers run after the call
            // returns.
            GameObject.Find(gameObject).SendMessage(method, json.ToString(Formatting.None));
        }
    }
}
