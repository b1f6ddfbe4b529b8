/*
 * Classifies the player into an ePlayerStatType from Play Games player stats and caches the
 * category in PlayerPrefs under "PlayerStatType". GetPlayerStatType answers from that cache when
 * it holds a category. Otherwise it starts a waiting coroutine and LoadStats. The stats answer
 * only sets shared fields, and the coroutine delivers the result on a later frame and then may
 * send a one-time analytics event. The four private fields form the handshake between the stats
 * callback and that coroutine.
 */
using UnityEngine;
using System.Collections;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System;

public class GooglePlayServicesPlayerStats : MonoBehaviour
{
    private bool _gettingPlayerStatType = false;
    private Action<ePlayerStatType> _playerStatTypeCallback = null;
    private ePlayerStatType _playerStatTypeResult = ePlayerStatType.uncategorized;
    private Coroutine _gettingPlayerStatTypeRoutine = null;

    /// <summary>
    /// Every path calls the callback exactly once, with uncategorized when the user is not signed
    /// in or the stats request fails.
    /// </summary>
    private void LoadStats(Action<ePlayerStatType> callback)
    {
        if (Social.Active.localUser.authenticated)
        {
            PlayGamesLocalUser user = (PlayGamesLocalUser)PlayGamesPlatform.Instance.localUser;
            user.GetStats((codes, stats) =>
            {
                if (codes == CommonStatusCodes.Success || codes == CommonStatusCodes.SuccessCached)
                {
                    // Decision order: churn above 0.5 gives churner. Otherwise spend percentile
                    // below 0.5 gives noSpender. Otherwise fewer than 5 purchases gives
                    // lowNPSpenders, and 5 or more, or an unknown count, gives highNPSpenders. For
                    // example, churn 0.3, percentile 0.7 and 3 purchases give lowNPSpenders. A
                    // missing churn or spend value leaves the type uncategorized.
                    ePlayerStatType type = ePlayerStatType.uncategorized;
                    if (stats.HasChurnProbability())
                    {
                        if (stats.ChurnProbability > 0.5f)
                        {
                            type = ePlayerStatType.churner;
                        }
                        else
                        {
                            if (stats.HasSpendPercentile())
                            {
                                if (stats.SpendPercentile < 0.5f)
                                {
                                    type = ePlayerStatType.noSpender;
                                }
                                else
                                {
                                    if (stats.HasNumberOfPurchases())
                                    {
                                        if (stats.NumberOfPurchases < 5)
                                        {
                                            type = ePlayerStatType.lowNPSpenders;
                                        }
                                        else
                                        {
                                            type = ePlayerStatType.highNPSpenders;
                                        }
                                    }
                                    else
                                    {
                                        type = ePlayerStatType.highNPSpenders;
                                    }
                                }
                            }
                        }
                    }

                    // Only a real category is cached, so an uncategorized result is computed again
                    // on the next call.
                    if (type != ePlayerStatType.uncategorized)
                    {
                        SetPlayerStatType(type);
                    }

                    callback(type);
                }
                else
                {
                    callback(ePlayerStatType.uncategorized);
                }
            });
        }
        else {
            callback(ePlayerStatType.uncategorized);
        }
    }

    public void GetPlayerStatType(Action<ePlayerStatType> callback)
    {
        // A missing key reads as 0, cast to the enum.
        ePlayerStatType value = (ePlayerStatType)PlayerPrefs.GetInt("PlayerStatType", 0);
        if (value != ePlayerStatType.uncategorized)
        {
            callback(value);
        }
        else
        {
            // The handshake fields are reset and any earlier waiting routine is stopped, so only
            // the latest callback is answered.
            _gettingPlayerStatType = false;
            _playerStatTypeCallback = callback;
            _playerStatTypeResult = ePlayerStatType.uncategorized;

            if (_gettingPlayerStatTypeRoutine != null)
            {
                StopCoroutine(_gettingPlayerStatTypeRoutine);
            }
            _gettingPlayerStatTypeRoutine = StartCoroutine(ReturnCallbackPlayerStatType());

            // The stats callback only records the result. The caller's callback is called later
            // from the coroutine, even when LoadStats answers at once.
            LoadStats((t) =>
            {
                if (t == ePlayerStatType.uncategorized)
                {
                    t = ePlayerStatType.churner; // hack to don't return uncategorized;
                }
                // The substituted churner reaches the caller but is not cached, because caching
                // happens only inside LoadStats for real categories.
                _playerStatTypeResult = t;
                _gettingPlayerStatTypeRoutine = null;
                _gettingPlayerStatType = true;
            });
        }
    }

    /// <summary>
    /// Waits one frame at a time until the stats answer sets the flag, then calls the stored
    /// callback and tries the analytics event.
    /// </summary>
    private IEnumerator ReturnCallbackPlayerStatType()
    {
        while (!_gettingPlayerStatType)
        {
            yield return null;
        }

        if (_playerStatTypeCallback != null)
        {
            _playerStatTypeCallback(_playerStatTypeResult);
        }
        SendEventPlayerStatType();
    }

    /// <summary>
    /// The event is sent at most once per install, guarded by a PlayerPrefs flag. It is sent only
    /// when a real category is cached, so a substituted churner never sends it.
    /// </summary>
    private void SendEventPlayerStatType()
    {
        if (PlayerPrefs.GetInt("SendEventPlayerStatType", 0) == 0)
        {
            ePlayerStatType value = (ePlayerStatType)PlayerPrefs.GetInt("PlayerStatType", 0);
            if (value != ePlayerStatType.uncategorized)
            {
                PlayerPrefs.SetInt("SendEventPlayerStatType", 1);
                AnalyticsController.instance.SaveEvent("User Type", "Identified", value.ToString(), 1);
            }
        }
    }

    public void SetPlayerStatType(ePlayerStatType type)
    {
        PlayerPrefs.SetInt("PlayerStatType", (int)type);
    }
}
