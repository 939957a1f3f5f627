/*
 * Declares the contract the game uses for ad mediation and the value passed to ad event delegates.
 * FYADMediation implements it, and FYADMediationBridge.Instance hands it out.
 */
namespace FYADMediation
{
    /// <summary>
    /// Filled from each event payload. Status is the raw code string, and placementId comes from
    /// the payload's data.placement_id.
    /// </summary>
    public struct FYAMResponInfo
    {
        public string status;
        public string message;
        public string placementId;
    }

    public interface IFYADMediation
    {
        FYAMInitCallback FYAMInitCallback
        {
            get;
            set;
        }

        FYAMRewardCallback FYAMRewardCallback
        {
            get;
            set;
        }

        FYAMBannerCallback FYAMBannerCallback
        {
            get;
            set;
        }

        FYAMInterstitialCallback FYAMInterstitialCallback
        {
            get;
            set;
        }

        void DoInit(string gameVersion);

        void LoadReward(string placementId);

        void ShowReward(string placementId);

        bool IsRewardLoad(string placementId);

        /// <summary>
        /// These defaults apply only when the call is made through this interface type.
        /// </summary>
        void LoadBanner(string placementId, string horizontalPosition = "2", string verticalPosition = "3");

        void ShowBanner(string placementId);

        bool IsBannerLoad(string placementId);

        void LoadInterstitial(string placementId);

        void ShowInterstitial(string placementId);

        bool IsInterstitialLoad(string placementId);
    }
}
