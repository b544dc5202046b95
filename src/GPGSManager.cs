/*
 * Wraps Google Play Games sign-in, achievements and leaderboard posting behind one eagerly created
 * singleton. Authenticate must run first: it sets up saved games, activates the platform and sets
 * the default leaderboard. The other calls check Authenticated, which reads the live sign-in
 * state, before they reach the service. Achievement increments are buffered locally until
 * FlushAchievements, and the best posted score is kept in PlayerPrefs so lower scores are not sent
 * again in later sessions.
 */
using UnityEngine;
using System.Collections.Generic;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;


public class GPGSManager
{
    // Private singleton constructor
    private GPGSManager()
    {
        mAutoSaveName = "Autosaved";
        // Restores the highest score the leaderboard has already accepted; 0 when none is stored.
        mHighestPostedScore = PlayerPrefs.GetInt("mHighestPostedScore", 0);
    }

    // Singleton holder
    private static GPGSManager sInstance = new GPGSManager();

    // Singleton accessor
    public static GPGSManager Instance
    {
        get
        {
            return sInstance;
        }
    }

    // Sets the screenshot to use for cloud save entries
    public void CaptureScreenshot()
    {
        // Destroys the previous texture before replacing it, so only one capture is held at a
        // time.
        if (mScreenImage != null)
            Object.Destroy(mScreenImage);
        mScreenImage = new Texture2D(Screen.width, Screen.height);
        mScreenImage.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        mScreenImage.Apply();

        Debug.Log("Captured screen: " + mScreenImage);
    }

    // Save to Cloud
    public void AutoSave()
    {
        SaveToCloud(mAutoSaveName);
    }


    void UnlockProgressBasedAchievements()
    {
    }

    public void UnlockAchievement(string achId)
    {
        if (Authenticated && !mUnlockedAchievements.ContainsKey(achId))
        {
            Social.ReportProgress(achId, 100, (bool success) => { });
            // Recorded whether or not the report succeeds, so each achievement is reported once
            // per run and a failed report isn't retried.
            mUnlockedAchievements[achId] = true;
        }
    }

    public void IncrementAchievement(string achId, int steps)
    {
        if (mPendingIncrements.ContainsKey(achId))
        {
            steps += mPendingIncrements[achId];
        }
        // Steps add up until flushed: Increment("a", 2) followed by Increment("a", 3) leaves 5
        // pending, which is sent as one call of 5.
        mPendingIncrements[achId] = steps;
    }

    public void FlushAchievements()
    {
        if (Authenticated)
        {
            foreach (string achId in mPendingIncrements.Keys)
            {
                PlayGamesPlatform pggPlatform = (PlayGamesPlatform)Social.Active;
                pggPlatform.IncrementAchievement(achId, mPendingIncrements[achId], (bool success) =>
                {
                });
            }
            // Cleared after the loop, because changing the dictionary inside the foreach would
            // throw. When the player isn't signed in, nothing is sent and pending steps keep
            // growing.
            mPendingIncrements.Clear();
        }
    }

    // Authentication
    public bool Authenticating
    {
        get
        {
            return mAuthenticating;
        }
    }

    public bool Authenticated
    {
        get
        {
            return Social.Active.localUser.authenticated;
        }
    }

    public void Authenticate()
    {
        if (Authenticated || mAuthenticating)
        {
            Debug.LogWarning("Ignoring repeated call to Authenticate().");
            return;
        }

        // Enable S+S
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.EnableSavedGames()
				.Build();
		PlayGamesPlatform.InitializeInstance(config);

        // Initialize and activate the platform
        PlayGamesPlatform.Activate();

        // Leaderboard
        PlayGamesPlatform pggPlatform = (PlayGamesPlatform)Social.Active;
        pggPlatform.SetDefaultLeaderboardForUI(LeaderboardId);

        // Set before the sign-in call and cleared in its callback whatever the result, so repeated
        // calls in between are ignored.
        mAuthenticating = true;
        Social.localUser.Authenticate((bool success) =>
        {
            mAuthenticating = false;
            if (success)
            {
                Debug.Log("Login successful!");
            }
            else
            {
                Debug.LogWarning("Failed to sign in with Google Play Games.");
            }
        });
    }

    // SignOut
    public void SignOut()
    {
        // The cast needs the platform that Authenticate activates.
        PlayGamesPlatform pggPlatform = (PlayGamesPlatform)Social.Active;
        pggPlatform.SignOut();
    }

    // UI
    public void ShowLeaderboardUI()
    {
        if (Authenticated)
        {
            Social.ShowLeaderboardUI();
        }
    }
    public void ShowAchievementsUI()
    {
        if (Authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }


    // LoadFromCloud
    void ProcessCloudData(byte[] cloudData)
    {
        if (cloudData == null)
        {
            Debug.Log("No data saved to the cloud yet...");
            return;
        }
        Debug.Log("Decoding cloud data from bytes.");

        Debug.Log("Merging with existing game progress.");

    }

    public void LoadFromCloud()
    {
        Debug.Log("Loading game progress from the cloud.");
        mSaving = false;
    }

    // Save to Cloud
    void SaveToCloud(string filename)
    {
        if (Authenticated)
        {
            Debug.Log("Saving progress to the cloud...");
            // mSaving is set only when the player is signed in; LoadFromCloud clears it.
            mSaving = true;
        }
    }


    public void PostToLeaderboard(int _score)
    {
        // Only scores above the best posted score are sent. The stored best changes only in the
        // success callback, so after a failed post the same score can be tried again.
        if (Authenticated && _score > mHighestPostedScore)
        {
            Social.ReportScore(_score, LeaderboardId, (bool success) =>
            {
                if (success)
                {
                    mHighestPostedScore = _score;
                    PlayerPrefs.SetInt("mHighestPostedScore", _score);
                }
            });
        }
        else
        {
            Debug.LogWarning("Not reporting score, auth = " + Authenticated + " " + _score + " <= " + mHighestPostedScore);
        }
    }

    private const string LeaderboardId = "YOUR_LEADERBOARD_ID";

    private bool mAuthenticating = false;
    private Dictionary<string, bool> mUnlockedAchievements = new Dictionary<string, bool>();

    // Dictionary of achievements and number of pending incremental steps
    private Dictionary<string, int> mPendingIncrements = new Dictionary<string, int>();

    private int mHighestPostedScore;

    private bool mSaving;

    private string mAutoSaveName;

    private Texture2D mScreenImage;
}
