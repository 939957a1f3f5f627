/*
 * xUnit tests for the ad bridge. Each test registers callbacks that record "outcome:placementId"
 * in events and then acts in one of two ways. It can call the bridge, which FYSDKBridge answers
 * before the call returns. Or it can push a message the host would send unprompted, through
 * Native.HostSends. The test then asserts the recorded order. xUnit builds a new instance for each
 * test, so events starts empty. The bridge singleton and FYSDKBridge's set of loaded placements
 * are static, though, so a placement loaded in one test stays loaded until a show uses it up.
 */
using System;
using System.Collections.Generic;
using FYADMediation;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FYSDK.Tests
{
    public class FYADMediationTests
    {
        private readonly IFYADMediation ads = FYADMediationBridge.Instance;
        private readonly List<string> events = new List<string>();

        /// <summary>
        /// The show, click and close names are the same for all three ad kinds, so the tests tell
        /// the kinds apart by placement id.
        /// </summary>
        private Action<FYAMResponInfo> Record(string name)
        {
            return info => events.Add(name + ":" + info.placementId);
        }

        /// <summary>
        /// Puts the id under data.placement_id, the snake_case key FYSDKBridge also sends.
        /// </summary>
        private static void HostSends(string method, string status, string placementId)
        {
            Native.HostSends("FYADMediationBridgeCallback", method, status, new JObject { ["placement_id"] = placementId });
        }

        /// <summary>
        /// This must run before any call, because the answers arrive while the call is still
        /// running.
        /// </summary>
        private void SetCallbacks()
        {
            ads.FYAMRewardCallback = new FYAMRewardCallback(Record("reward"), Record("show"), Record("showFailure"), Record("click"), Record("close"), Record("loadFailure"), Record("loadSuccess"));
            ads.FYAMBannerCallback = new FYAMBannerCallback(Record("show"), Record("showFailure"), Record("click"), Record("close"), Record("loadFailure"), Record("loadSuccess"));
            ads.FYAMInterstitialCallback = new FYAMInterstitialCallback(Record("show"), Record("showFailure"), Record("click"), Record("close"), Record("loadFailure"), Record("loadSuccess"));
        }

        [Fact]
        public void Init_ReachesSuccessAndRegistersBridgeVersion()
        {
            ads.FYAMInitCallback = new FYAMInitCallback(info => events.Add("success:" + info.status), info => events.Add("failure:" + info.status));

            ads.DoInit("1.0");

            // Status 210101 reaches the success delegate.
            Assert.Equal(new[] { "success:210101" }, events);
            Assert.Equal("1.0", (string)Native.LastCall("doInit")["gameVersion"]);
            // Init also sends registVersion, carrying the bridge's version name "admediation".
            Assert.Equal("admediation", (string)Native.LastCall("registVersion")["FYADMediation_Bridge_Version"]);
        }

        [Fact]
        public void InitCallback_FailureReachesFailureAndAnotherStatusOnlyWarns()
        {
            ads.FYAMInitCallback = new FYAMInitCallback(info => events.Add("success:" + info.status), info => events.Add("failure:" + info.status));

            // 210102 goes to the failure delegate; 210199 matches neither delegate, so it adds no
            // event.
            HostSends("FYAMInitCallback", "210102", "");
            HostSends("FYAMInitCallback", "210199", "");

            Assert.Equal(new[] { "failure:210102" }, events);
        }

        [Fact]
        public void RewardedVideo_LoadShowGivesShowRewardCloseThenNotLoaded()
        {
            SetCallbacks();

            // FYSDKBridge answers the load with 210207, load success, and marks Reward:reward_1 as
            // loaded.
            ads.LoadReward("reward_1");
            Assert.True(ads.IsRewardLoad("reward_1"));
            // The show sends 210205 show, 210201 reward and 210204 close, then drops the
            // placement, so the next IsRewardLoad is false.
            ads.ShowReward("reward_1");

            Assert.Equal(new[] { "loadSuccess:reward_1", "show:reward_1", "reward:reward_1", "close:reward_1" }, events);
            Assert.False(ads.IsRewardLoad("reward_1"));
        }

        [Fact]
        public void RewardCallback_ClickCarriesPlacementAndUnknownStatusReachesNoCallback()
        {
            SetCallbacks();

            // FYSDKBridge never sends click (210203), so only a host push can test it; 210299 maps
            // to no delegate.
            HostSends("FYAMRewardCallback", "210203", "reward_2");
            HostSends("FYAMRewardCallback", "210299", "reward_2");

            Assert.Equal(new[] { "click:reward_2" }, events);
        }

        [Fact]
        public void Banner_LoadsAtDefaultPositionAndShows()
        {
            SetCallbacks();

            ads.LoadBanner("banner_1");
            JObject load = Native.LastCall("loadBanner");
            // LoadBanner was given no position, and these are the defaults it sent.
            Assert.Equal("2", (string)load["horizontalPosition"]);
            Assert.Equal("3", (string)load["verticalPosition"]);
            Assert.True(ads.IsBannerLoad("banner_1"));
            // Banner has only four statuses, so a show sends just 210301 with no close, and
            // banner_1 stays loaded.
            ads.ShowBanner("banner_1");

            Assert.Equal(new[] { "loadSuccess:banner_1", "show:banner_1" }, events);
        }

        [Fact]
        public void BannerCallback_ClickAndClose()
        {
            SetCallbacks();

            // 210303 and 210304 map to click and close, two outcomes FYSDKBridge never sends for
            // banners.
            HostSends("FYAMBannerCallback", "210303", "banner_2");
            HostSends("FYAMBannerCallback", "210304", "banner_2");

            Assert.Equal(new[] { "click:banner_2", "close:banner_2" }, events);
        }

        [Fact]
        public void Interstitial_ShowBeforeLoadFailsThenLoadAndShow()
        {
            SetCallbacks();

            // The placement is not loaded yet, so FYSDKBridge sends 210402, show failure.
            ads.ShowInterstitial("inter_1");
            ads.LoadInterstitial("inter_1");
            Assert.True(ads.IsInterstitialLoad("inter_1"));
            // The show sends 210401 and then 210404 close, with no reward, since the interstitial
            // list has five statuses.
            ads.ShowInterstitial("inter_1");

            Assert.Equal(new[] { "showFailure:inter_1", "loadSuccess:inter_1", "show:inter_1", "close:inter_1" }, events);
        }

        [Fact]
        public void InterstitialCallback_Click()
        {
            SetCallbacks();

            // 210403 maps to the interstitial click delegate.
            HostSends("FYAMInterstitialCallback", "210403", "inter_2");

            Assert.Equal(new[] { "click:inter_2" }, events);
        }
    }
}
