// Plays a game's part: the SDK's bridges, with the stand-ins of stubs/ in place of Unity and the native FY SDK.
using System;
using com.fy.sdk;
using FYADMediation;
using JaldaRix;

// Drives both bridges from a console program: it registers callbacks that print each outcome, then
// calls the ad service and the account and billing service. FYSDKBridge answers every call by
// sending a message back before the call returns, so the callbacks must be set first. The output
// comes out in call order.
IFYADMediation ads = FYADMediationBridge.Instance;
Action<FYAMResponInfo> Print(string what) => info => Console.WriteLine($"ad {what}: {info.placementId} ({info.status})");
ads.FYAMInitCallback = new FYAMInitCallback(info => Console.WriteLine("ads init success: " + info.status), info => Console.WriteLine("ads init failure: " + info.status));
ads.FYAMRewardCallback = new FYAMRewardCallback(Print("reward"), Print("show"), Print("show failure"), Print("click"), Print("close"), Print("load failure"), Print("load success"));
ads.FYAMInterstitialCallback = new FYAMInterstitialCallback(Print("show"), Print("show failure"), Print("click"), Print("close"), Print("load failure"), Print("load success"));

// The init callback takes the success path on status 210101.
ads.DoInit("1.0");
ads.LoadReward("reward_1");
Console.WriteLine("reward_1 loaded: " + ads.IsRewardLoad("reward_1"));
// reward_1 was loaded just before, so this prints show, reward and close in that order, and the
// placement is then used up.
ads.ShowReward("reward_1");
// inter_1 was never loaded, so this gives the interstitial's show failure callback rather than
// show.
ads.ShowInterstitial("inter_1");

IJaldaRix sdk = JaldaRixBridge.Instance;
// The init callback gets a bool; FYSDKBridge answers with status "0", which prints True.
sdk.JaldaRixInitCallback = success => Console.WriteLine("account init: " + success);
sdk.JaldaRixLoginCallback = new JaldaRixLoginCallback(info => Console.WriteLine("login: " + info.openId), info => Console.WriteLine("login cancel"), info => Console.WriteLine("login failed: " + info.status));
sdk.JaldaRixQueryLocalProductsCallback = new JaldaRixQueryLocalProductsCallback(
    infos => infos.localProductInfos.ForEach(p => Console.WriteLine($"product: {p.productId} {p.title} {p.formatPrice}")),
    info => Console.WriteLine("query failed: " + info.status));
sdk.JaldaRixPayCallback = new JaldaRixPayCallback(info => Console.WriteLine("paid: " + info.gameOrderId), info => Console.WriteLine("pay cancel: " + info.gameOrderId),
    info => Console.WriteLine($"pay failed: {info.gameOrderId} ({info.status} {info.message})"), info => Console.WriteLine("pay unknown: " + info.gameOrderId));
sdk.JaldaRixLogoutCallback = success => Console.WriteLine("logout: " + success);

sdk.DoInit("1.0");
// FYSDKBridge numbers its accounts, so the first login prints guest_1.
sdk.DoLogin();
// Products have to be in the store before the query; a single unknown id would fail the whole
// query with status 12001.
FYSDKBridge.AddProduct("gem_60", "60 gems", "6.00", "CNY", "a bag of gems");
FYSDKBridge.AddProduct("gem_300", "300 gems", "30.00", "CNY", "a chest of gems");
sdk.QueryLocalProducts("gem_60", "gem_300");
// FYSDKBridge.Pays is false here, so this order reaches the failed callback with status 11001.
sdk.DoPay("p1", "Hero", "10", "s1", "Server 1", "gem_60", "60 gems", "6.00", "game_order_1", PaySignType.md5);
// Both getters read FYSDKBridge.ChannelParams and print 10001 and fy_android.
Console.WriteLine("app id: " + sdk.GetAppId());
Console.WriteLine("channel id: " + sdk.GetChannelId());
sdk.DoLogout();
