// Stand-in for the ad service: what it tells its listeners when an ad closes.
public interface IBXListener
{
	void onAdLoadClosed();
	void onAdWinClosed();
	void onAdLoseClosed();
	void onAdExitClosed();
	void onAdRewardedClosed(bool success);
}
