/*
 * xUnit tests for the account and billing bridge. Calls the bridge makes are answered by
 * FYSDKBridge, which uses status "0" for success and 11001 or 12001 for an unpaid order or an
 * unknown product. The tests read the JSON that went out with Native.LastCall. Outcomes
 * FYSDKBridge never sends, such as cancel, unknown pay, real name and bind, are pushed with
 * HostSends. FYSDKBridge's store, account and order counters and the Pays flag are static and
 * persist from one test to the next. The pay test therefore puts Pays back in a finally block.
 */
using System.Collections.Generic;
using com.fy.sdk;
using FYBase;
using JaldaRix;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FYSDK.Tests
{
    public class JaldaRixTests
    {
        private readonly IJaldaRix sdk = JaldaRixBridge.Instance;
        private readonly List<string> events = new List<string>();

        /// <summary>
        /// The test supplies data with the snake_case keys the native side uses, such as
        /// game_order_id.
        /// </summary>
        private static void HostSends(string method, string status, JObject data)
        {
            Native.HostSends("JaldaRixBridgeCallback", method, status, data);
        }

        /// <summary>
        /// Each outcome records the game order id, so the assertions can match results to orders.
        /// </summary>
        private void SetPayCallback()
        {
            sdk.JaldaRixPayCallback = new JaldaRixPayCallback(info => events.Add("success:" + info.gameOrderId), info => events.Add("cancel:" + info.gameOrderId),
                info => events.Add("failed:" + info.gameOrderId), info => events.Add("unknown:" + info.gameOrderId));
        }

        /// <summary>
        /// Only the order id and the sign type vary; everything else is fixed player and product
        /// data sent in the doPay JSON.
        /// </summary>
        private void Pay(string gameOrderId, PaySignType paySignType)
        {
            sdk.DoPay("p1", "Hero", "10", "s1", "Server 1", "gem_60", "60 gems", "6.00", gameOrderId, paySignType);
        }

        /// <summary>
        /// Success keeps the whole LoginSuccessInfo for the field checks; cancel and failure record
        /// only the status.
        /// </summary>
        private void SetLoginCallback(List<LoginSuccessInfo> logins)
        {
            sdk.JaldaRixLoginCallback = new JaldaRixLoginCallback(logins.Add, info => events.Add("cancel:" + info.status), info => events.Add("failed:" + info.status));
        }

        [Fact]
        public void Init_ReachesCallbackAndRegistersBridgeVersion()
        {
            sdk.JaldaRixInitCallback = success => events.Add("init:" + success);

            sdk.DoInit("1.0");

            // FYSDKBridge answers init with status "0", which the bridge turns into true.
            Assert.Equal(new[] { "init:True" }, events);
            // This bridge registers its version under JaldaRix_Bridge_Version with the value
            // "combine".
            Assert.Equal("combine", (string)Native.LastCall("registVersion")["JaldaRix_Bridge_Version"]);
        }

        [Fact]
        public void LoginAndSwitchAccount_GiveTwoAccountsWithEveryField()
        {
            List<LoginSuccessInfo> logins = new List<LoginSuccessInfo>();
            SetLoginCallback(logins);

            sdk.DoLogin();
            // FYSDKBridge handles doLogin and doSwitchAccount in the same case and raises its
            // account counter each time, so the two calls give different open ids, for example
            // guest_1 and guest_2.
            sdk.DoSwitchAccount();

            Assert.Equal(2, logins.Count);
            Assert.NotEqual(logins[0].openId, logins[1].openId);
            foreach (LoginSuccessInfo info in logins)
            {
                Assert.Equal("0", info.status);
                Assert.Equal(info.openId, info.uuid);
                // The token is a Guid written in "N" format, which is 32 hex digits without
                // dashes.
                Assert.Equal(32, info.token.Length);
                // user_id is the channelId parameter joined to the open id with "_", for example
                // fy_android_guest_1.
                Assert.Equal("fy_android_" + info.openId, info.userId);
                Assert.Equal("union_" + info.openId, info.unionId);
                Assert.Equal("fy_android", info.channelId);
                Assert.Equal("", info.identityBirthday);
                Assert.Equal("0", info.identityAge);
                Assert.Equal("fy_payment", info.paymentCode);
                Assert.Equal("fy_passport", info.passportCode);
            }
        }

        [Fact]
        public void LoginCallback_CancelAndFailure()
        {
            SetLoginCallback(new List<LoginSuccessInfo>());

            // 10002 goes to cancel and 10001 to failed, and each records its own status.
            HostSends("JaldaRixLoginCallback", "10002", new JObject());
            HostSends("JaldaRixLoginCallback", "10001", new JObject());

            Assert.Equal(new[] { "cancel:10002", "failed:10001" }, events);
        }

        [Fact]
        public void Logout_ReachesCallback()
        {
            sdk.JaldaRixLogoutCallback = success => events.Add("logout:" + success);

            sdk.DoLogout();

            Assert.Equal(new[] { "logout:True" }, events);
        }

        [Fact]
        public void UserCenter_SendsPlayerDetailsWithDefaultVipLevel()
        {
            // No vip level is passed here, and the JSON that went out carries "0".
            sdk.DoUserCenter("p1", "Hero", "10", "s1", "Server 1");

            JObject data = Native.LastCall("doUserCenter");
            Assert.Equal("p1", (string)data["playerId"]);
            Assert.Equal("Hero", (string)data["playerName"]);
            Assert.Equal("10", (string)data["playerLevel"]);
            Assert.Equal("s1", (string)data["serverId"]);
            Assert.Equal("Server 1", (string)data["serverName"]);
            Assert.Equal("0", (string)data["vipLevel"]);
        }

        [Fact]
        public void Pay_IsUnpaidByDefaultAndPaysOnlyWhenTheTestSetsIt()
        {
            SetPayCallback();

            // Pays is false, so FYSDKBridge answers 11001 and the first order reaches failed.
            Pay("game_order_1", PaySignType.md5);
            // The sign type enum goes out as its name, "md5".
            Assert.Equal("md5", (string)Native.LastCall("doPay")["paySignType"]);
            FYSDKBridge.Pays = true;
            try
            {
                Pay("game_order_2", PaySignType.rsa);
            }
            finally
            {
                // Reset even if the call throws, so later tests keep the default unpaid answer.
                FYSDKBridge.Pays = false;
            }

            Assert.Equal("rsa", (string)Native.LastCall("doPay")["paySignType"]);
            Assert.Equal(new[] { "failed:game_order_1", "success:game_order_2" }, events);
        }

        [Fact]
        public void PayCallback_CancelAndUnknown()
        {
            SetPayCallback();
            JObject order = new JObject { ["order_id"] = "o1", ["game_order_id"] = "game_order_3" };

            // 11003 maps to cancel and 11005 to unknown; both carry game_order_3.
            HostSends("JaldaRixPayCallback", "11003", order);
            HostSends("JaldaRixPayCallback", "11005", order);

            Assert.Equal(new[] { "cancel:game_order_3", "unknown:game_order_3" }, events);
        }

        [Fact]
        public void CollectInfo_SendsReportAndMethod()
        {
            // The CollectMethod value is sent as its name, and playerTime is passed through
            // unchanged as text.
            sdk.DoCollectInfo(CollectMethod.createRole, "p1", "Hero", "1", "s1", "Server 1", "1700000000");

            JObject data = Native.LastCall("doCollectInfo");
            Assert.Equal("createRole", (string)data["method"]);
            Assert.Equal("1700000000", (string)data["playerTime"]);
        }

        [Fact]
        public void QueryLocalProducts_GivesAskedProductsOrFailsOnUnknownId()
        {
            List<LocalProductInfos> results = new List<LocalProductInfos>();
            sdk.JaldaRixQueryLocalProductsCallback = new JaldaRixQueryLocalProductsCallback(results.Add, info => events.Add("failed:" + info.status));
            // The store is static and keyed by id, so adding an id again in a later test
            // overwrites it.
            FYSDKBridge.AddProduct("gem_60", "60 gems", "6.00", "CNY", "a bag of gems");
            FYSDKBridge.AddProduct("gem_300", "300 gems", "30.00", "CNY", "a chest of gems");
            FYSDKBridge.AddProduct("vip_month", "VIP month", "25.00", "CNY", "a month of VIP");

            // FYSDKBridge splits the "products" field at commas and returns the products in the
            // order asked.
            sdk.QueryLocalProducts("gem_60", "vip_month");
            // One unknown id fails the whole query with 12001, so this adds the only failure event
            // and no second result.
            sdk.QueryLocalProducts("gem_60", "no_such_product");

            LocalProductInfos.LocalProductInfo[] products = results[0].localProductInfos.ToArray();
            Assert.Equal(new[] { "gem_60", "vip_month" }, System.Array.ConvertAll(products, p => p.productId));
            Assert.Equal("VIP month", products[1].title);
            Assert.Equal("25.00", products[1].price);
            // format_price is built as currency code, a space, then price: "CNY" and "25.00" give
            // "CNY 25.00".
            Assert.Equal("CNY 25.00", products[1].formatPrice);
            Assert.Equal("CNY", products[1].currencyCode);
            Assert.Equal("a month of VIP", products[1].desc);
            Assert.Single(results);
            Assert.Single(events);
        }

        [Fact]
        public void QueryLocalProductsCallback_SuccessWithoutListGivesEmptyList()
        {
            List<LocalProductInfos> results = new List<LocalProductInfos>();
            sdk.JaldaRixQueryLocalProductsCallback = new JaldaRixQueryLocalProductsCallback(results.Add, info => events.Add("failed:" + info.status));

            // A success that has no local_product_infos still gives an empty list rather than
            // null.
            HostSends("JaldaRixQueryLocalProductsCallback", "0", new JObject());

            Assert.Empty(Assert.Single(results).localProductInfos);
        }

        [Fact]
        public void ExitGame_ReachesCallback()
        {
            sdk.JaldaRixExitGameCallback = success => events.Add("exit:" + success);

            sdk.DoExitGame();

            Assert.Equal(new[] { "exit:True" }, events);
        }

        [Fact]
        public void ADTracking_SendsEventAndGivesChannelParameters()
        {
            // The params argument goes out as a raw JSON string and is not parsed into an object.
            sdk.DoADTrackingReport("level_up", "{\"level\":5}");

            JObject data = Native.LastCall("doADTrackingReport");
            Assert.Equal("level_up", (string)data["event"]);
            Assert.Equal("{\"level\":5}", (string)data["params"]);
            // GetADTrackingData returns the whole ChannelParams dictionary serialized as one JSON
            // object.
            Assert.Equal("10001", (string)JObject.Parse(sdk.GetADTrackingData())["appId"]);
        }

        [Fact]
        public void Getters_GiveChannelParametersAndNoIDFAOnAndroid()
        {
            // Each getter's answer matches the ChannelParams entry named after it with a lowercase
            // first letter; for example, GetChannelTemplateId reads channelTemplateId and gives
            // "1".
            Assert.Equal("10001", sdk.GetAppId());
            Assert.Equal("fy_android", sdk.GetChannelId());
            Assert.Equal(FYSDKBridge.ChannelParams["deviceId"], sdk.GetDeviceId());
            Assert.Equal("android", sdk.GetPlatformName());
            Assert.Equal("fy_passport", sdk.GetPassportCode());
            Assert.Equal("fy_payment", sdk.GetPaymentCode());
            Assert.Equal("1", sdk.GetChannelTemplateId());
            Assert.Equal("default", sdk.GetChannelTemplateCode());
            // The platform reports Android, and the IDFA comes back as an empty string.
            Assert.Equal("", sdk.GetIDFA());
        }

        [Fact]
        public void RealNameCallback_SuccessUnRealNameCancelAndFailure()
        {
            sdk.JaldaRixRealNameCallback = new JaldaRixRealNameCallback(
                info => events.Add("success:" + info.identityBirthday + "," + info.identityAge),
                info => events.Add("unRealName:" + info.totalTime + "," + info.remainTime),
                info => events.Add("cancel:" + info.status),
                info => events.Add("failed:" + info.status));

            // Status 0 carries birthday and age, 13001 carries total and remaining time, 13002
            // maps to cancel and 13003 to failed.
            HostSends("JaldaRixRealNameCallback", "0", new JObject { ["identity_birthday"] = "20000101", ["identity_age"] = "18" });
            HostSends("JaldaRixRealNameCallback", "13001", new JObject { ["total_time"] = "5400", ["remain_time"] = "600" });
            HostSends("JaldaRixRealNameCallback", "13002", new JObject());
            HostSends("JaldaRixRealNameCallback", "13003", new JObject());

            Assert.Equal(new[] { "success:20000101,18", "unRealName:5400,600", "cancel:13002", "failed:13003" }, events);
        }

        [Fact]
        public void BindCallback_StatusZeroIsTrue()
        {
            sdk.JaldaRixBindCallback = success => events.Add("bind:" + success);

            // Only status "0" gives true; "1" gives false.
            HostSends("JaldaRixBindCallback", "0", new JObject());
            HostSends("JaldaRixBindCallback", "1", new JObject());

            Assert.Equal(new[] { "bind:True", "bind:False" }, events);
        }
    }
}
