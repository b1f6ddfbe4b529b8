/*
 * Persistent singleton that holds the Play Games helpers and handles platform setup, sign-in,
 * leaderboards and a connectivity check. Events and Achievements are plain objects created with
 * the handler. SavedGames and PlayerStats are scene components. Login stores one callback, starts
 * a frame-driven timeout and authenticates. The callback is cleared once answered, so whichever of
 * the authentication result or the timeout comes first decides it. Leaderboard loading chains two
 * platform calls, one for scores and one for profiles, and fills one result array across both.
 */
using System;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayServicesHandler : MonoBehaviour
{
    [SerializeField]
    bool _debug = true;

    /// <summary>
    /// Created with the handler, so it exists before Awake runs.
    /// </summary>
    GooglePlayServicesEvents _events = new GooglePlayServicesEvents();
    public GooglePlayServicesEvents Events
    {
        get
        {
            return _events;
        }
    }

    [SerializeField]
    GooglePlayServicesSavedGames _savedGames;
    public GooglePlayServicesSavedGames SavedGames
    {
        get
        {
            return _savedGames;
        }
    }

    [SerializeField]
    GooglePlayServicesPlayerStats _PlayerStats;
    public GooglePlayServicesPlayerStats PlayerStats
    {
        get
        {
            return _PlayerStats;
        }
    }

    GooglePlayServicesAchievements _Achievements = new GooglePlayServicesAchievements();
    public GooglePlayServicesAchievements Achievements
    {
        get
        {
            return _Achievements;
        }
    }

    #region singleton

    private static GooglePlayServicesHandler s_instance = null;
    /// <summary>
    /// Returns the handler that won in Awake; it stays null until one has awakened.
    /// </summary>
    public static GooglePlayServicesHandler Instance
    {
        get
        {
            if (s_instance == null)
            {
            }

            return s_instance;
        }
    }


    void Start()
    {
        _savedGames = GameObject.FindObjectOfType<GooglePlayServicesSavedGames>();
    }

    /// <summary>
    /// The first handler keeps itself across scene loads. Any later copy destroys its own game
    /// object, so only the first one's fields and coroutines serve requests.
    /// </summary>
    void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this;
            DontDestroyOnLoad(gameObject);
        }

        else
        {
            Destroy(gameObject);
        }
    }

    #endregion

    #region Properties

    bool _Editorlogued = true;
    float _timer = 0f;
    bool _waiting = false;
    Coroutine _timeoutRoutine = null;
    [SerializeField]
    float _timeout = 15f;
    [SerializeField]
    string _connectionCheckUrl = "http://www.google.com";

    LoginDelegate _Ext_LoginCallback = null;

    public bool Logued
    {
        get
        {
            return Social.Active.localUser.authenticated;
        }
    }

    /// <summary>
    /// Counts answered leaderboard loads; GetLeaderboardDescriptions stamps the count on every
    /// entry.
    /// </summary>
    private int key;

    private void InitTimeout()
    {
        _timer = 0f;
        _waiting = true;
        // A previous wait is stopped so only one coroutine adds to the timer.
        if (_timeoutRoutine != null)
            StopCoroutine(_timeoutRoutine);
        _timeoutRoutine = StartCoroutine(CheckTimeout());
    }

    /// <summary>
    /// Adds Time.deltaTime each frame; with the default 15 seconds at 60 frames per second the
    /// limit passes after about 900 frames. Because deltaTime is scaled, the timer does not advance
    /// while Time.timeScale is 0.
    /// </summary>
    IEnumerator CheckTimeout()
    {
        while (_waiting)
        {
            _timer += Time.deltaTime;
            if (_timer > _timeout)
            {
                if (_Ext_LoginCallback != null)
                {
                    _Ext_LoginCallback(false);
                    _Ext_LoginCallback = null;
                }

                _waiting = false;
            }
            yield return null;
        }
    }

    /// <summary>
    /// The callback is stored before Autenticate, because Autenticate may answer it immediately
    /// when the user is already signed in.
    /// </summary>
    public void Login(LoginDelegate pCallback)
    {
        _Ext_LoginCallback = pCallback;
        InitTimeout();
        Autenticate();
    }

    bool _autenticated;

    private void Autenticate()
    {
        // InitGPS runs first so the platform is configured and active before the local user is
        // read.
        InitGPS();

        // Already signed in means no request is made and the callback is answered true at once.
        _autenticated = Social.Active.localUser.authenticated;

        if (!_autenticated)
        {
            // The flag is set before the asynchronous answer and reset only if that answer fails.
            _autenticated = true;

            PlayGamesPlatform.Instance.Authenticate(delegate(bool success)
            {
                Debug.Log("aca respondio PlayGamesPlatform.Instance.Authenticate(");
                if (success)
                {
                    Debug.Log("Social.localUser.Authenticate()");
                    _Editorlogued = true;
                }
                else
                {
                    Debug.Log("Social.localUser.Authenticate() error");
                    _autenticated = false;
                }

                // A success does not clear _waiting, so the timeout coroutine runs on to its
                // limit. By then the callback has been cleared, so nothing is called twice.
                if (_waiting && _Ext_LoginCallback != null)
                {
                    _Ext_LoginCallback(success);
                    _Ext_LoginCallback = null;
                }
            });
        }
        else if (_Ext_LoginCallback != null)
        {
            _Ext_LoginCallback(true);
            _Ext_LoginCallback = null;
        }
    }
    #endregion

    #region MatchMake

    private void OnInvitationReceived(Invitation invitation, bool shouldAutoAccept)
    {

    }

    #endregion

    /// <summary>
    /// The guard makes setup run once. The configuration enables saved games, which the SavedGame
    /// client used by GooglePlayServicesCloud depends on.
    /// </summary>
    public void InitGPS()
    {
        if (!_initiated)
        {
            _initiated = true;

            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
            PlayGamesPlatform.InitializeInstance(config);

            PlayGamesPlatform.DebugLogEnabled = true;

            PlayGamesPlatform.Activate();
        }
    }

    bool _initiated = false;

    public void SignIn(Action<bool> callback)
    {
    }

    /// <summary>
    /// Besides signing out, it clears the stored player stat type, so the next GetPlayerStatType
    /// call classifies the player again.
    /// </summary>
    public void SingOut()
    {
        PlayerPrefs.SetInt("showlogin", 0);

        _Editorlogued = false;
        _autenticated = false;
        PlayGamesPlatform.Instance.SignOut();

        PlayerStats.SetPlayerStatType(ePlayerStatType.uncategorized);
    }

    public void ReportScore(long score, string id)
    {
        if (Social.Active.localUser.authenticated)
        {
            // The report's success flag is ignored.
            Social.ReportScore(score, id, success =>
            {
            });
        }
    }

    /// <summary>
    /// Answers an empty array when offline or not signed in. Otherwise it loads a page of all-time
    /// public scores centered on the player, then loads those players' profiles, and answers only
    /// after both steps. If a platform call never answers, the callback is never called.
    /// </summary>
    public void GetLeaderboardDescriptions(string pLeaderboardId, int pRowCount, System.Action<sLeaderboardUserInfo[]> callback)
    {
        if (HasConnection())
        {

            if (Social.Active.localUser.authenticated)
            {
                // Arrays are sized to the requested row count, then cut to the scores returned; a
                // player-centered page returning more scores would overrun them.
                string[] usersIds = new string[pRowCount];
                sLeaderboardUserInfo[] usersInfo = new sLeaderboardUserInfo[pRowCount];
                int i = 0;

                PlayGamesPlatform.Instance.LoadScores(pLeaderboardId,
                        LeaderboardStart.PlayerCentered,
                        pRowCount,
                        LeaderboardCollection.Public,
                        LeaderboardTimeSpan.AllTime,
                        (data) =>
                        {
                            // Every entry of one load carries the same key, the number of loads
                            // answered so far. A caller can compare it with getLeaderboardKey to
                            // see whether a newer load has come in.
                            key++;
                            foreach (IScore score in data.Scores)
                            {
                                usersIds[i] = score.userID;
                                usersInfo[i].points = score.value;
                                usersInfo[i].rank = score.rank;
                                usersInfo[i].key = key;
                                i++;
                            }
                            // For example, with pRowCount 10 and 7 scores returned, both arrays
                            // are cut to 7.
                            Array.Resize(ref usersIds, i);
                            Array.Resize(ref usersInfo, i);

                            // The index is reused, so names and images are paired by position with
                            // the score entries filled above.
                            i = 0;
                            PlayGamesPlatform.Instance.LoadUsers(usersIds, (usersData) =>
                            {
                                foreach (IUserProfile usrData in usersData)
                                {
                                    usersInfo[i].name = usrData.userName;
                                    usersInfo[i].image = usrData.image;

                                    i++;
                                }

                                if (callback != null)
                                    callback(usersInfo);
                            });
                        }
                       );
            }
            else if (callback != null)
                callback(new sLeaderboardUserInfo[0]);
        }

        else
        {
            if (callback != null)
                callback(new sLeaderboardUserInfo[0]);
        }
    }

    public int getLeaderboardKey()
    {
        return key;
    }


    /// <summary>
    /// Gives an empty string when not signed in.
    /// </summary>
    public string getUserName()
    {
        string name = string.Empty;

        if (Social.Active.localUser.authenticated)
        {
            name = PlayGamesPlatform.Instance.GetUserDisplayName();
        }

        return name;
    }

    /// <summary>
    /// Opens a synchronous request to the configured URL, so the calling thread waits until it
    /// succeeds or fails. Any exception, such as a timeout or an unreachable host, counts as no
    /// connection.
    /// </summary>
    public bool HasConnection()
    {
        try
        {
            using (var client = new System.Net.WebClient())
            using (client.OpenRead(_connectionCheckUrl))
            {
                return true;
            }
        }
        catch
        {
            return false;
        }
    }
}
