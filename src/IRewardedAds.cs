/// <summary>
/// Told when a rewarded video has been watched to the end.
/// </summary>
public interface IRewardedAds
{
    void OnRewardedAdsSucceed(int reward);
}
