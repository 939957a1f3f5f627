/*
 * Wraps a login, payment, real-name and product-query service behind the IJaldaRix interface. It
 * defines the enums, the result structs and the holder classes for callback delegates. Each
 * JaldaRix request method packs its arguments into an FYSDKJsonData under fixed string keys and
 * passes it to PlatformUtil with the module name "JaldaRix" and a method name, and each getter
 * returns that call's string as is. Request methods return nothing. Results reach the game only
 * through the callback objects the caller stores on the IJaldaRix properties, which
 * JaldaRixBridgeCallback reads when a result string arrives, so those properties should be set
 * before requests are made.
 */
using FYBase;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JaldaRix
{
    /// <summary>
    /// 支付签名类型
    /// </summary>
    public enum PaySignType
    {
        /**
         * MD5方式
         */
        md5,

        /**
         * RSA方式
         */
        rsa,
    }

    /// <summary>
    /// 数据上报方式
    /// </summary>
    public enum CollectMethod
    {
        /// <summary>
        /// 进入服务器
        /// </summary>
        enterServer,
        /// <summary>
        /// 创建角色
        /// </summary>
        createRole,
        /// <summary>
        /// 角色等级提升
        /// </summary>
        levelUp,
    }

    /// <summary>
    /// 通行证登录成功信息
    /// </summary>
    public struct LoginSuccessInfo
    {
        /// <summary>
        /// 兼容老版本通行证使用,推荐使用openId作为新唯一ID
        /// <para>等同于openId值</para>
        /// </summary>
        [Obsolete("兼容老版本通行证使用,推荐使用openId作为新唯一ID")]
        public string uuid;

        /// <summary>
        /// 登录状态码：0成功
        /// </summary>
        public string status;

        /// <summary>
        /// 状态提示，成功或错误提示
        /// </summary>
        public string message;

        /// <summary>
        /// 通行证账号唯一ID
        /// </summary>
        public string openId;

        /// <summary>
        /// 通行证登录token
        /// </summary>
        public string token;

        /// <summary>
        /// 渠道ID
        /// </summary>
        public string userId;

        /// <summary>
        /// 联合登录ID，仅市场化有
        /// </summary>
        public string unionId;

        /// <summary>
        /// 市场化渠道ID，仅市场化有
        /// </summary>
        public string channelId;

        /// <summary>
        /// 防沉迷用户出生年月日期/yyyyMMdd
        /// </summary>
        public string identityBirthday;

        /// <summary>
        /// 防沉迷用户年龄类型，取值{BornDateState}
        /// </summary>
        public string identityAge;

        /// <summary>
        /// 支付应用ID
        /// </summary>
        public string paymentCode;

        /// <summary>
        /// 继续保留兼容旧代码，推荐使用方法GetPassportCode，功能一致
        /// <para>通行证应用id方法一样：GetPassportCode</para>
        /// </summary>
        public string passportCode;
    }

    /// <summary>
    /// 通行证登录回调
    /// </summary>
    public class JaldaRixLoginCallback
    {
        /// <summary>
        /// Invoked for status "0". Before the call, the bridge builds a LoginSuccessInfo from the
        /// result's data object.
        /// </summary>
        internal Action<LoginSuccessInfo> successCallback;

        /// <summary>
        /// Invoked only for status "10002", with just status and message.
        /// </summary>
        internal Action<CommonInfo> cancelCallback;

        /// <summary>
        /// Invoked for every status other than "0" and "10002", including unrecognized ones.
        /// </summary>
        internal Action<CommonInfo> failedCallback;

        /// <summary>
        /// Any handler may be null: the bridge invokes each one with ?.Invoke, so a null handler
        /// drops that outcome without error. The fields are internal, so code outside the assembly
        /// can supply handlers only through this constructor.
        /// </summary>
        public JaldaRixLoginCallback(Action<LoginSuccessInfo> successCallback,
                    Action<CommonInfo> cancelCallback, Action<CommonInfo> failedCallback)
        {
            this.successCallback = successCallback;
            this.cancelCallback = cancelCallback;
            this.failedCallback = failedCallback;
        }
    }

    /// <summary>
    /// 支付返回的信息
    /// </summary>
    public struct PayInfo
    {
        /// <summary>
        /// 支付状态码，支付成功返回0，否则返回对应的错误码
        /// </summary>
        public string status;

        /// <summary>
        /// 状态提示，成功或错误提示
        /// </summary>
        public string message;

        /// <summary>
        /// 订单ID
        /// </summary>
        public string orderId;

        /// <summary>
        /// 游戏订单ID
        /// </summary>
        public string gameOrderId;
    }

    /// <summary>
    /// 支付回调
    /// </summary>
    public class JaldaRixPayCallback
    {
        /// <summary>
        /// Invoked for status "0". All four pay handlers receive the same kind of PayInfo, with
        /// orderId and gameOrderId read from the data object whatever the status.
        /// </summary>
        internal Action<PayInfo> successCallback;

        /// <summary>
        /// Invoked only for status "11003".
        /// </summary>
        internal Action<PayInfo> cancelCallback;

        /// <summary>
        /// Invoked for every status that matches none of "0", "11003" and "11005".
        /// </summary>
        internal Action<PayInfo> failedCallback;

        /// <summary>
        /// Invoked only for status "11005". The bridge tests this code after "11003" and before
        /// falling through to the failed handler.
        /// </summary>
        internal Action<PayInfo> unknownCallback;

        /// <summary>
        /// Parameters run success, cancel, failed, unknown, which is not the order in which the
        /// bridge tests statuses; passing null for any of them skips that outcome.
        /// </summary>
        public JaldaRixPayCallback(Action<PayInfo> successCallback, Action<PayInfo> cancelCallback, Action<PayInfo> failedCallback, Action<PayInfo> unknownCallback)
        {
            this.successCallback = successCallback;
            this.cancelCallback = cancelCallback;
            this.failedCallback = failedCallback;
            this.unknownCallback = unknownCallback;
        }
    }

    /// <summary>
    /// 通行证实名认证信息
    /// </summary>
    public struct RealNameSuccessInfo
    {
        /// <summary>
        /// 实名认证状态码：0-实名认证完成； 13001-已达实名认证最大时间；13002-取消实名认证
        /// </summary>
        public string status;

        /// <summary>
        /// 状态提示，成功或错误提示
        /// </summary>
        public string message;

        /// <summary>
        /// 防沉迷用户出生年月日期/yyyyMMdd
        /// </summary>
        public string identityBirthday;

        /// <summary>
        /// 防沉迷用户年龄类型，取值{BornDateState}
        /// </summary>
        public string identityAge;
    }

    /// <summary>
    /// Handed to unRealNameCallback only when the real-name status is "13001". totalTime and
    /// remainTime are copied as strings from total_time and remain_time, so callers must parse them
    /// to get numbers.
    /// </summary>
    public struct UnRealNameInfo
    {
        /// <summary>
        /// 实名认证状态码：0-实名认证完成； 13001-已达实名认证最大时间；13002-取消实名认证
        /// </summary>
        public string status;

        /// <summary>
        /// 状态提示，成功或错误提示
        /// </summary>
        public string message;

        /// <summary>
        /// 防沉迷用户总时长，单位：秒
        /// </summary>
        public string totalTime;

        /// <summary>
        /// 当前防沉迷用户时长，单位：秒
        /// </summary>
        public string remainTime;
    }

    /// <summary>
    /// 本地内购商品信息
    /// </summary>
    public struct LocalProductInfos
    {
        /// <summary>
        /// Only ever "0" when this struct reaches a handler, because the bridge sends every other
        /// status to the failed handler as a CommonInfo instead.
        /// </summary>
        public string status;
        public string message;
        /// <summary>
        /// Non-null whenever the bridge delivers this struct; it stays empty when the result
        /// carries no item list.
        /// </summary>
        public List<LocalProductInfo> localProductInfos;

        /// <summary>
        /// Every field is copied as a string from the keys product_id, title, desc, price,
        /// format_price and currency_code. Price therefore stays text and is never parsed.
        /// </summary>
        public struct LocalProductInfo
        {
            /// <summary>
            /// 商品ID
            /// </summary>
            public string productId;

            /// <summary>
            /// 商品标题
            /// </summary>
            public string title;

            /// <summary>
            /// 商品描述
            /// </summary>
            public string desc;

            /// <summary>
            /// 商品价格
            /// </summary>
            public string price;

            /// <summary>
            /// 格式化的价格（如：￥10.00）
            /// </summary>
            public string formatPrice;
            
            /// <summary>
            /// 货币标识
            /// </summary>
            public string currencyCode;
        }
    }

    /// <summary>
    /// 实名认证回调
    /// </summary>
    public class JaldaRixRealNameCallback
    {
        /// <summary>
        /// Invoked for status "0", with birthday and age type read from the data object.
        /// </summary>
        internal Action<RealNameSuccessInfo> successCallback;

        /// <summary>
        /// Invoked for status "13001", with total_time and remain_time instead of identity fields.
        /// </summary>
        internal Action<UnRealNameInfo> unRealNameCallback;

        /// <summary>
        /// Invoked for status "13002", with status and message only.
        /// </summary>
        internal Action<CommonInfo> cancelRealNameCallback;

        /// <summary>
        /// Invoked for any status other than "0", "13001" and "13002".
        /// </summary>
        internal Action<CommonInfo> failedCallback;

        public JaldaRixRealNameCallback(Action<RealNameSuccessInfo> successCallback,
            Action<UnRealNameInfo> unRealNameCallback, Action<CommonInfo> cancelRealNameCallback, Action<CommonInfo> failedCallback)
        {
            this.successCallback = successCallback;
            this.unRealNameCallback = unRealNameCallback;
            this.cancelRealNameCallback = cancelRealNameCallback;
            this.failedCallback = failedCallback;
        }
    }

    /// <summary>
    /// 获取本地内购商品信息回调
    /// </summary>
    public class JaldaRixQueryLocalProductsCallback
    {
        /// <summary>
        /// Invoked for status "0", after the bridge has filled the product list.
        /// </summary>
        internal Action<LocalProductInfos> successCallback;

        /// <summary>
        /// Invoked for any status other than "0", with status and message only.
        /// </summary>
        internal Action<CommonInfo> failedCallback;

        public JaldaRixQueryLocalProductsCallback(Action<LocalProductInfos> successCallback, Action<CommonInfo> failedCallback)
        {
            this.successCallback = successCallback;
            this.failedCallback = failedCallback;
        }
    }
    
    /// <summary>
    /// Callers reach every member through JaldaRixBridge.Instance, which is typed as this
    /// interface. The callback properties are plain stored values that the bridge reads at the
    /// moment a result arrives. A handler set after a request can therefore still receive that
    /// request's result, and a property cleared to null drops it.
    /// </summary>
    public interface IJaldaRix
    {
        /// <summary>
        /// 设置全局初始化回调
        /// </summary>
        Action<bool> JaldaRixInitCallback { get; set; }
        /// <summary>
        /// 设置登录回调
        /// </summary>
        JaldaRixLoginCallback JaldaRixLoginCallback { get; set; }
        /// <summary>
        /// 设置支付回调
        /// </summary>
        JaldaRixPayCallback JaldaRixPayCallback { get; set; }

        /// <summary>
        /// 设置退出游戏回调
        /// </summary>
        Action<bool> JaldaRixExitGameCallback { get; set; }

        /// <summary>
        /// 设置注销回调
        /// </summary>
        Action<bool> JaldaRixLogoutCallback { get; set; }

        /// <summary>
        /// 设置实名认证回调
        /// </summary>
        JaldaRixRealNameCallback JaldaRixRealNameCallback { get; set; }
        
        /// <summary>
        /// 设置获取内购商品回调
        /// </summary>
        JaldaRixQueryLocalProductsCallback JaldaRixQueryLocalProductsCallback { get; set; }

        /// <summary>
        /// 设置绑定角色回调
        /// </summary>
        Action<bool> JaldaRixBindCallback { get; set; }
        
        /// <summary>
        /// 执行sdk初始化
        /// </summary>
        /// <param name="gameVersion">游戏版本号(android渠道包因为共享else中资源情况下需填写游戏版本号)</param>
        void DoInit(string gameVersion);
        /// <summary>
        /// 登录接口
        /// </summary>
        void DoLogin();
        /// <summary>
        /// 切换账号
        /// </summary>
        void DoSwitchAccount();
        /// <summary>
        /// 账号注销：注销当前账号, 再重新开始游戏，此方法只针对海外版本
        /// </summary>
        void DoLogout();
        /// <summary>
        /// 执行个人中心窗口
        /// </summary>
        /// <param name="playerId">用户ID</param>
        /// <param name="playerName">角色名称</param>
        /// <param name="playerLevel">角色等级</param>
        /// <param name="serverId">服务器ID</param>
        /// <param name="serverName">服务器名称</param>
        void DoUserCenter(string playerId, string playerName, string playerLevel, string serverId, string serverName, string vipLevel = "0");
        /// <summary>
        /// 支付接口
        /// </summary>
        /// <param name="playerId">角色ID</param>
        /// <param name="playerName">角色名称</param>
        /// <param name="playerLevel">角色等级</param>
        /// <param name="serverId">服务器ID</param>
        /// <param name="serverName">服务器名称</param>
        /// <param name="vipLevel">VIP等级，无可填空串 ""</param>
        /// <param name="goodsId">商品唯一标识，仅市场化使用该编码匹配商品,例如10001,10002,10003</param>
        /// <param name="goodsName">商品名称，例如：钻石</param>
        /// <param name="payAmount">商品总价，元为单位，比如666.00</param>
        /// <param name="gameOrderId">游戏方订单，不能重复</param>
        /// <param name="notifyExt">游戏方透传支付参数</param>
        /// <param name="paySignType">支付签名方式</param>
        void DoPay(string playerId, string playerName, string playerLevel, string serverId, string serverName,
            string goodsId, string goodsName, string payAmount, string gameOrderId,
            PaySignType paySignType, string vipLevel = "0", string notifyExt = "", string notifyURL = "");
        /// <summary>
        /// 上报数据接口
        /// </summary>
        /// <param name="method">进入服务器或者角色升级</param>
        /// <param name="playerId">角色ID</param>
        /// <param name="playerName">角色名称</param>
        /// <param name="playerLevel">角色等级</param>
        /// <param name="serverId">服务器ID</param>
        /// <param name="serverName">服务器名称</param>
        /// <param name="playerTime">角色创建时间，单位秒</param>
        void DoCollectInfo(CollectMethod method, string playerId, string playerName, string playerLevel,
            string serverId, string serverName, string playerTime);
        /// <summary>
        /// 退出游戏(安卓只有国内版有效，其他渠道请自行处理)
        /// </summary>
        void DoExitGame();
        /// <summary>
        /// 查询本地内购商品信息
        /// </summary>
        /// <param name="products">为null时查询所以的商品，以,隔开则是指定商品查询</param>
        void QueryLocalProducts(params string[] products);
        /// <summary>
        /// 发送打点事件
        /// </summary>
        /// <param name="eventName">事件名称</param>
        /// <param name="paramsJson">参数值(json字符串)</param>
        void DoADTrackingReport(string eventName, string paramsJson);
        /// <summary>
        /// 获取渠道包参数
        /// </summary>
        /// <returns>渠道包参数</returns>
        string GetADTrackingData();
        /// <summary>
        /// 获取appId
        /// </summary>
        /// <returns>当渠道包参数不存在时返回null</returns>
        string GetAppId();
        /// <summary>
        /// 获取渠道bundle
        /// </summary>
        /// <returns>当渠道包参数不存在时返回null</returns>
        string GetChannelId();
        /// <summary>
        /// 获取deviceId
        /// </summary>
        /// <returns>当渠道包参数不存在时返回null</returns>
        string GetDeviceId();
        /// <summary>
        /// 获取平台名称
        /// </summary>
        /// <returns></returns>
        [Obsolete("兼容老版本，无需使用")]
        string GetPlatformName();
        /// <summary>
        /// 获取IOS广告标识
        /// </summary>
        /// <returns></returns>
        string GetIDFA();
        /// <summary>
        /// 获取通行证编码
        /// </summary>
        /// <returns></returns>
        string GetPassportCode();
        /// <summary>
        /// 获取支付编码
        /// </summary>
        /// <returns></returns>
        string GetPaymentCode();
        /// <summary>
        /// 获取渠道包模板ID(支付属性机型模板ID)
        /// </summary>
        /// <returns></returns>
        string GetChannelTemplateId();
        /// <summary>
        /// 获取渠道包模板Code(支付属性机型模板Code)
        /// </summary>
        /// <returns></returns>
        string GetChannelTemplateCode();
    }
    
    /// <summary>
    /// The class is internal, so outside code obtains it only through JaldaRixBridge.Instance. Its
    /// members are implemented explicitly, so they are reachable only through an IJaldaRix
    /// reference.
    /// </summary>
    internal class JaldaRix : IJaldaRix
    {
        /// <summary>
        /// These auto-properties have no logic: each stores whatever the caller assigns, and
        /// JaldaRixBridgeCallback reads it back through JaldaRixBridge.Instance.
        /// </summary>
        Action<bool> IJaldaRix.JaldaRixInitCallback { get; set; }
        JaldaRixLoginCallback IJaldaRix.JaldaRixLoginCallback { get; set; }
        Action<bool> IJaldaRix.JaldaRixLogoutCallback { get; set; }
        JaldaRixPayCallback IJaldaRix.JaldaRixPayCallback { get; set; }
        Action<bool> IJaldaRix.JaldaRixExitGameCallback { get; set; }
        JaldaRixRealNameCallback IJaldaRix.JaldaRixRealNameCallback { get; set; }
        JaldaRixQueryLocalProductsCallback IJaldaRix.JaldaRixQueryLocalProductsCallback { get; set; }
        Action<bool> IJaldaRix.JaldaRixBindCallback { get; set; }

        /// <summary>
        /// Uses CallFunc_Init rather than CallFunc, then registers the JaldaRix_Bridge_Version
        /// module. The registration runs after the init call on every DoInit, so a second DoInit
        /// calls RegistModule again.
        /// </summary>
        void IJaldaRix.DoInit(string gameVersion)
        {
            FYSDKJsonData data = new FYSDKJsonData();
            data["gameVersion"] = gameVersion;

            PlatformUtil.CallFunc_Init("JaldaRix", "doInit", data);
            PlatformUtil.RegistModule("JaldaRix_Bridge_Version", "JaldaRix", "registVersion", "combine");
        }
        /// <summary>
        /// Passes null as data because login takes no arguments. The void return means any result
        /// can only come back through the stored callback handlers.
        /// </summary>
        void IJaldaRix.DoLogin()
        {
            PlatformUtil.CallFunc("JaldaRix", "doLogin", null);
        }
        void IJaldaRix.DoSwitchAccount()
        {
            PlatformUtil.CallFunc("JaldaRix", "doSwitchAccount", null);
        }
        /// <summary>
        /// The interface limits this to the overseas version, but nothing here checks the platform
        /// before the call.
        /// </summary>
        void IJaldaRix.DoLogout()
        {
            PlatformUtil.CallFunc("JaldaRix", "doLogout", null);
        }
        /// <summary>
        /// Copies the six strings under keys of the same names. The vipLevel default of "0" is
        /// declared on the interface, not here, and it applies because this explicit implementation
        /// can only be called through IJaldaRix.
        /// </summary>
        void IJaldaRix.DoUserCenter(string playerId, string playerName, string playerLevel, string serverId, string serverName, string vipLevel)
        {
            FYSDKJsonData data = new FYSDKJsonData();
            data["playerId"] = playerId;
            data["playerName"] = playerName;
            data["playerLevel"] = playerLevel;
            data["serverId"] = serverId;
            data["serverName"] = serverName;
            data["vipLevel"] = vipLevel;

            PlatformUtil.CallFunc("JaldaRix", "doUserCenter", data);
        }
        /// <summary>
        /// Builds one flat object with thirteen keys. payAmount is sent exactly as given, for
        /// example "666.00", with no parsing. The defaults for vipLevel, notifyExt and notifyURL
        /// come from the interface declaration.
        /// </summary>
        void IJaldaRix.DoPay(string playerId, string playerName, string playerLevel, string serverId, string serverName,
            string goodsId, string goodsName, string payAmount, string gameOrderId,
            PaySignType paySignType, string vipLevel, string notifyExt, string notifyURL)
        {
            FYSDKJsonData data = new FYSDKJsonData();
            data["playerId"] = playerId;
            data["playerName"] = playerName;
            data["playerLevel"] = playerLevel;
            data["serverId"] = serverId;
            data["serverName"] = serverName;
            data["goodsId"] = goodsId;
            data["goodsName"] = goodsName;
            data["payAmount"] = payAmount;
            data["gameOrderId"] = gameOrderId;
            data["notifyExt"] = notifyExt;
            data["vipLevel"] = vipLevel;
            // Enum names are sent as written, so PaySignType.md5 becomes "md5" and rsa becomes
            // "rsa". Renaming an enum member changes the string sent.
            data["paySignType"] = paySignType.ToString();
            data["notifyURL"] = notifyURL;
            PlatformUtil.CallFunc("JaldaRix", "doPay", data);
        }
        void IJaldaRix.DoCollectInfo(CollectMethod method, string playerId, string playerName, string playerLevel,
            string serverId, string serverName, string playerTime)
        {
            FYSDKJsonData data = new FYSDKJsonData();
            // Sends the member name, so CollectMethod.levelUp becomes "levelUp"; renaming a member
            // changes the value sent.
            data["method"] = method.ToString();
            data["playerId"] = playerId;
            data["playerName"] = playerName;
            data["playerLevel"] = playerLevel;
            data["serverId"] = serverId;
            data["serverName"] = serverName;
            // playerTime is passed through as the caller's string, with no conversion to a number.
            data["playerTime"] = playerTime;

            PlatformUtil.CallFunc("JaldaRix", "doCollectInfo", data);
        }
        void IJaldaRix.QueryLocalProducts(params string[] products)
        {
            FYSDKJsonData data = new FYSDKJsonData();
            // Because of params, QueryLocalProducts() passes an empty array and sets products to
            // an empty string; only an explicit null array leaves the key out. Two ids "1001" and
            // "1002" are sent as "1001,1002".
            if (products != null) data["products"] = string.Join(",", products);

            PlatformUtil.CallFunc("JaldaRix", "queryLocalProducts", data);
        }
        void IJaldaRix.DoExitGame()
        {
            // Unlike most methods here, this uses CallFunc_Android, and it passes no data.
            PlatformUtil.CallFunc_Android("JaldaRix", "doExitGame", null);
        }
        void IJaldaRix.DoADTrackingReport(string eventName, string paramsJson)
        {
            // The event name goes under the key event, and the caller's JSON string goes under
            // params unchanged, with no validation here.
            FYSDKJsonData data = new FYSDKJsonData();
            data["event"] = eventName;
            data["params"] = paramsJson;

            PlatformUtil.CallFunc_Android("JaldaRix", "doADTrackingReport", data);
        }
        string IJaldaRix.GetADTrackingData()
        {
            // Returns CallFunc_Android's string directly, without parsing it.
            return PlatformUtil.CallFunc_Android("JaldaRix", "getADTrackingData", null);
        }
        string IJaldaRix.GetAppId()
        {
            // Getters return the PlatformUtil string as is and cache nothing, so each call goes
            // through PlatformUtil again. Per the interface, the result is null when the channel
            // package parameter is absent.
            return PlatformUtil.CallFunc("JaldaRix", "getAppId", null);
        }
        string IJaldaRix.GetChannelId()
        {
            return PlatformUtil.CallFunc("JaldaRix", "getChannelId", null);
        }
        string IJaldaRix.GetDeviceId()
        {
            return PlatformUtil.CallFunc("JaldaRix", "getDeviceId", null);
        }
        string IJaldaRix.GetPlatformName()
        {
            // Still forwards the call, even though the interface marks it obsolete.
            return PlatformUtil.CallFunc("JaldaRix", "getPlatformName", null);
        }
        string IJaldaRix.GetIDFA()
        {
            // The only member that goes through CallFunc_IOS.
            return PlatformUtil.CallFunc_IOS("JaldaRix", "getIDFA", null);
        }
        string IJaldaRix.GetPassportCode()
        {
            // Same pass-through pattern as GetAppId, using the method name getPassportCode.
            return PlatformUtil.CallFunc("JaldaRix", "getPassportCode", null);
        }
        string IJaldaRix.GetPaymentCode()
        {
            return PlatformUtil.CallFunc("JaldaRix", "getPaymentCode", null);
        }
        string IJaldaRix.GetChannelTemplateId()
        {
            return PlatformUtil.CallFunc("JaldaRix", "getChannelTemplateId", null);
        }
        string IJaldaRix.GetChannelTemplateCode()
        {
            // Same pass-through as the other getters; the string is returned without checks.
            return PlatformUtil.CallFunc("JaldaRix", "getChannelTemplateCode", null);
        }
    }
}
