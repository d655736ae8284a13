/*
 * Signs the player in through the Facebook SDK, then gathers profile and friend data, reports the
 * login to the game server, and builds leaderboard rows from posted scores. A successful login
 * starts three independent requests: the player's picture (which sets playerImageUrl and loads
 * fbUserTexture), the friends list (which fills dicFBID), and the SendFBLogin post. PostScore asks
 * for publish permission when needed, posts the score and then requests the app's scores.
 * HandleScoresData turns those scores into FBFriend.lstAllFriend and
 * FriendHightScore.lstPlayerScore. All results sit in static fields, so leaderboard rows only get
 * picture URLs if the profile and friends callbacks finished before the scores arrived.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;

namespace ZALDATO
{
    public class FBLogin : MonoBehaviour
    {
        /// <summary>
        /// Stays null until GetInstace first runs; static members that need coroutines reach a
        /// MonoBehaviour through it.
        /// </summary>
        private static FBLogin Instance;

        // Sharing some Props
        private static string gameLink = "https://play.google.com/store/apps/details?id=com.example.puzzleapp";
        private static string imageLink = "https://media.example/share-image.png";
        private static string appLinkUrl = "https://fb.me/YOUR_APP_LINK_ID";

        /// <summary>
        /// Set only after a read-permission login succeeds; stays empty if login fails or is
        /// cancelled.
        /// </summary>
        public static string fbUserID = string.Empty;
        /// <summary>
        /// Taken from the leaderboard entry whose user ID matches the current token; keeps its
        /// earlier value when that entry is absent.
        /// </summary>
        public static int playerScore = 0;
        /// <summary>
        /// Empty until GetPlayerInfoCallback runs; HandleScoresData copies it into the player's own
        /// leaderboard row.
        /// </summary>
        public static string playerImageUrl = string.Empty;
        /// <summary>
        /// Replaced only when a download succeeds, so a failed download keeps the previous texture.
        /// </summary>
        public static Texture fbUserTexture;

        private static readonly List<string> readPermissions = new List<string>
{
"public_profile",
"user_friends",
        };

        /// <summary>
        /// HavePublishActions looks for this same string among the granted permissions.
        /// </summary>
        private static readonly List<string> publishPermissions = new List<string>
{
"publish_actions",
};

        /// <summary>
        /// Maps a friend's ID to that friend's picture URL; null before the first friends callback.
        /// </summary>
        public static Dictionary<string, string> dicFBID;

        public static FBLogin GetInstace()
        {
            if (Instance == null)
            {
                // A MonoBehaviour needs a GameObject to run coroutines; this one is kept across loads.
                Instance = new GameObject("FBLogin").AddComponent<FBLogin>();
                DontDestroyOnLoad(Instance.gameObject);
            }
            return Instance;
        }

        /// <summary>
        /// Reads the current access token, so it only works after a login has succeeded;
        /// PromptForFBLogin starts it only in that case.
        /// </summary>
        IEnumerator SendFBLogin()
        {
            Dictionary<string, string> dicHeader = new Dictionary<string, string>();
            dicHeader.Add("pn", ZALDATOData.GamePackage);
            dicHeader.Add("d", ZALDATOData.deviceID);
            dicHeader.Add("Content-Type", "application/json");

            FBPost fbPost = new FBPost();

            fbPost.fbId = AccessToken.CurrentAccessToken.UserId;
            fbPost.token = AccessToken.CurrentAccessToken.TokenString;
            // The JsonUtility output is encoded as ASCII, which turns any non-ASCII character into
            // '?'.
            byte[] pData = System.Text.Encoding.ASCII.GetBytes(JsonUtility.ToJson(fbPost).ToCharArray());
            // Passing post data makes WWW send a POST; the endpoint is the configured action
            // prefix with "impression" appended.
            WWW www = new WWW(ZALDATOData.zaldatoPostAction + "impression", pData, dicHeader);
            yield return www;
            // Both outcomes are only logged; nothing is retried or stored.
            if (www.error != null)
            {
                Debug.LogError("Fail: " + www.error);
                yield break;
            }
            else
            {
                Debug.LogError("Success: " + www.text);
            }
        }

        /// <summary>
        /// The callback runs for every outcome and runs before the profile, friends and server
        /// requests started here have answered.
        /// </summary>
        public void PromptForFBLogin(Action callback = null)
        {
            FB.LogInWithReadPermissions(readPermissions, delegate (ILoginResult result)
            {
                Debug.Log("LoginCallback");
                if (FB.IsLoggedIn)
                {
                    Debug.LogError("Logged in with ID: " + AccessToken.CurrentAccessToken.UserId + "\nGranted Permissions: " + Utilities.ToCommaSeparateList(AccessToken.CurrentAccessToken.Permissions));
                    fbUserID = AccessToken.CurrentAccessToken.UserId;
                    Debug.LogError("Login was successful!");
                    GetPlayerInfor();
                    GetFriends();

                    // The coroutine runs on this component, so the component must stay active
                    // until the post completes.
                    StartCoroutine(SendFBLogin());
                }
                else if (result.Error != null)
                {
                    Debug.LogError(result.Error);
                }
                else if (FB.IsLoggedIn == false)
                {
                    Debug.LogError("Login cancelled by Player");
                }


                if (callback != null)
                {
                    callback();
                }

            });
        }

        public void CallFBLogOut()
        {
            FB.LogOut();
        }

        public void PromptForPublish(Action callback = null)
        {
            FB.LogInWithPublishPermissions(publishPermissions, delegate (ILoginResult result)
            {
                Debug.Log("LoginCallback");
                if (FB.IsLoggedIn)
                {
                    Debug.Log("Kit Vale - Logged in with ID: " + AccessToken.CurrentAccessToken.UserId + "\nGranted Permissions: " + Utilities.ToCommaSeparateList(AccessToken.CurrentAccessToken.Permissions));
                }
                else
                {
                    if (result.Error != null)
                    {
                        Debug.LogError("Kit Vale - " + result.Error);
                    }
                    Debug.Log("Kit Vale - Not Logged In");
                }
                if (callback != null)
                {
                    callback();
                }
            });
        }


        public static bool HavePublishActions
        {
            get
            {
                // The && short-circuits, so the access token is only read while logged in. The
                // setter does nothing.
                bool isCondition = FB.IsLoggedIn && (AccessToken.CurrentAccessToken.Permissions as List<string>).Contains("publish_actions");

                return isCondition;
            }

            private set
            {

            }
        }




        public static void ShareFeedFB()
        {
            Uri gameUrl = new Uri(gameLink);
            FB.FeedShare(
                string.Empty,
                gameUrl,
                "Candy Game",
                "Great Game.",
                "Candy Game",
                new Uri(imageLink),
                string.Empty,
                FeedCallback
                );
        }

        static void FeedCallback(IShareResult result)
        {
            // Cancellation and errors are checked first, then a returned post ID; anything else
            // counts as success.
            if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError("ShareLink Error: " + result.Error);
            }
            else if (!string.IsNullOrEmpty(result.PostId))
            {
                Debug.LogError(result.PostId);
            }
            else
            {
                Debug.LogError("ShareLink success!");
            }
        }



        private static void GetPlayerInfor()
        {
            // Asks for the player's id, name and a 120x120 picture; the callback reads name and
            // picture.data.url.
            string query = "/me?fields=id,name,picture.width(120).height(120)";
            FB.API(query, HttpMethod.GET, GetPlayerInfoCallback);
        }

        public static void GetFriends()
        {
            // Uses the current token's user ID and asks for 128x128 pictures. Only the data array
            // of this single response is read, so at most one page of up to 100 friends is used.
            string query = AccessToken.CurrentAccessToken.UserId + "/friends?fields=id,name,picture.width(128).height(128)&limit=100";
            FB.API(query, HttpMethod.GET, GetFriendsCallback);
        }


        private static void GetFriendsCallback(IGraphResult result)
        {
            // The map is replaced before the error check, so a failed request leaves it empty
            // instead of keeping old entries.
            dicFBID = new Dictionary<string, string>();

            Debug.Log("GetFriendsCallback");
            if (result.Error != null)
            {
                Debug.LogError(result.Error);
                return;
            }
            Debug.Log(result.RawResult);
            object scoresh = null;
            if (result.ResultDictionary.TryGetValue("data", out scoresh))
            {
                List<object> friendsResult = (List<object>)scoresh;

                // Each entry is nested as {"id":"42","picture":{"data":{"url":U}}}, which gives
                // dicFBID["42"] = U.
                foreach (object user in friendsResult)
                {
                    Dictionary<string, object> dicUser = (Dictionary<string, object>)user;
                    Dictionary<string, object> dicPicture = (Dictionary<string, object>)dicUser["picture"];
                    Dictionary<string, object> dicData = (Dictionary<string, object>)dicPicture["data"];
                    dicFBID.Add(dicUser["id"].ToString(), dicData["url"].ToString());
                }
            }
        }




        private static void GetPlayerInfoCallback(IGraphResult result)
        {
            Debug.Log("GetPlayerInfoCallback");
            if (result.Error != null)
            {
                Debug.LogError(result.Error);
                return;
            }

            string fbName;
            if (result.ResultDictionary.TryGetValue("name", out fbName))
            {
            }

            // Both variables get the same URL; the second assignment parses the result again.
            string gotPictureUrl = DeserializePictureURL(result.ResultDictionary);
            playerImageUrl = DeserializePictureURL(result.ResultDictionary);
            // The download runs as a coroutine on the shared instance, so fbUserTexture changes
            // some frames after this callback returns.
            LoadImgFromURL(gotPictureUrl, (pictureTexture =>
            {
                if (pictureTexture != null)
                {
                    fbUserTexture = pictureTexture;
                }
            }
            ));
        }

        /// <summary>
        /// Downloads the picture on the shared instance; the callback gets null on an error.
        /// </summary>
        private static void LoadImgFromURL(string imgURL, System.Action<Texture> callback)
        {
            GetInstace().StartCoroutine(LoadImg(imgURL, callback));
        }

        static IEnumerator LoadImg(string imgURL, System.Action<Texture> callback)
        {
            WWW www = new WWW(imgURL);
            yield return www;
            callback(string.IsNullOrEmpty(www.error) ? www.texture : null);
        }

        /// <summary>
        /// Expects a Graph result dictionary and returns picture.data.url, or null when there is no
        /// "picture" key.
        /// </summary>
        public static string DeserializePictureURL(object userObject)
        {
            Dictionary<string, object> dictionary = userObject as Dictionary<string, object>;
            object picObj;
            if (dictionary.TryGetValue("picture", out picObj))
            {
                Dictionary<string, object> photoDictionary = (Dictionary<string, object>)((Dictionary<string, object>)picObj)["data"];
                return (string)photoDictionary["url"];
            }
            return null;
        }

        public static void CallLogAppEvent()
        {
            // These fixed parameters go with every activation event logged here.
            var parameters = new Dictionary<string, object>();
            parameters["fb_content_id"] = "ActiveApp";
            parameters["fb_description"] = "Active App";
            parameters["fb_success"] = "1";
            FB.LogAppEvent(
            "fb_mobile_activate_app",
            parameters: parameters
            );
        }


        public static void CallFBInviteFriend()
        {
            FB.Mobile.AppInvite(
            new Uri(appLinkUrl),
            new Uri(imageLink),
            HandleResult);
        }

        /// <summary>
        /// Checks run in order: null result, error, cancellation, non-empty raw result, then an
        /// empty response.
        /// </summary>
        static void HandleResult(IResult result)
        {
            if (result == null)
            {
                Debug.LogError("Null Response\n");
                return;
            }
            // Some platforms return the empty string instead of null.
            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError("Error Response:\n" + result.Error);
            }
            else if (result.Cancelled)
            {
                Debug.LogError("Cancelled Response:\n" + result.RawResult);
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                Debug.LogError("Success Response:\n" + result.RawResult);
            }
            else
            {
                Debug.LogError("Empty Response\n");
            }
        }


        // --------- HIGH SCORE -------------

        public static void PostScore(int score, System.Action callback = null)
        {
            // After a successful post the leaderboard is requested whatever the post result was.
            // The caller's callback does not wait for the scores.
            if (HavePublishActions)
            {
                var scoreData = new Dictionary<string, string>();
                // The score is sent as a string form field, so 1500 is posted as "1500".
                scoreData["score"] = score.ToString();

                FB.API(
                "/me/scores",
                HttpMethod.POST,
                delegate (IGraphResult result)
                {
                    Debug.Log("PostScore Result: " + result.RawResult);

                    // Call Show LeaderBoard
                    CallShowLeaderBoardFB();
                    if (callback != null)
                    {
                        callback();
                    }
                },
                scoreData);
            }
            else
            {
                // The prompt's callback runs whatever the outcome, so permission is checked again.
                // Posting is retried once, only if it was granted, and it never prompts in a loop;
                // when it is refused, the caller's callback runs at once.
                GetInstace().PromptForPublish(() =>
                {
                    if (HavePublishActions)
                    {
                        PostScore(score, callback);
                    }
                    else if (callback != null)
                    {
                        callback();
                    }
                });
            }
        }

        private static void HandlePostScoreCallBack(IGraphResult result)
        {
            Debug.LogError("Post Score Result: " + result.RawResult + " vs " + (result.RawResult.ToString().Contains("true")));
        }

        public static void CallShowLeaderBoardFB()
        {
            // The scores come back in GetScoresCallback, which rebuilds the static leaderboard
            // lists.
            FB.API(
            "/app/scores?fields=score,user.limit(20)",
            HttpMethod.GET,
            GetScoresCallback
            );
        }

        private static void GetScoresCallback(IGraphResult result)
        {
            Debug.Log("GetScoresCallback");
            if (result.Error != null)
            {
                Debug.LogError(result.Error);
                return;
            }
            Debug.Log(result.RawResult);
            // Starts empty, so a response without "data" still reaches HandleScoresData and resets
            // both lists to empty.
            List<object> scoresList = new List<object>();
            object scoresh = null;
            if (result.ResultDictionary.TryGetValue("data", out scoresh))
            {
                scoresList = (List<object>)scoresh;
            }

            // This is null only when "data" exists but holds null, because that cast gives null.
            if (scoresList != null)
            {
                HandleScoresData(scoresList);
            }
        }

        /// <summary>
        /// Runs two passes. The first turns each {score, user{id,name}} entry into an FBFriend and
        /// picks out the player's score. The second builds FriendHightScore rows, adding the
        /// picture URL for each row. Row order follows the response.
        /// </summary>
        private static void HandleScoresData(List<object> scoresResponse)
        {
            List<object> friendScores = new List<object>();
            FBFriend.lstAllFriend = new List<FBFriend>();

            foreach (object score in scoresResponse)
            {
                var entry = (Dictionary<string, object>)score;
                var user = (Dictionary<string, object>)entry["user"];

                string userId = (string)user["id"];
                string userName = (string)user["name"];

                // Going through ToString accepts whatever numeric type the JSON parser produced;
                // for example, 1500 becomes "1500" and then 1500.
                int userScore = int.Parse(entry["score"].ToString());

                FBFriend fbFriend = new FBFriend();
                fbFriend.fbID = userId;
                fbFriend.fbName = userName;
                fbFriend.fbScore = userScore;

                FBFriend.lstAllFriend.Add(fbFriend);

                // string.Equals here is an ordinal comparison, so IDs must match exactly.
                if (string.Equals(userId, AccessToken.CurrentAccessToken.UserId))
                {
                    playerScore = int.Parse(entry["score"].ToString());
                }
            }

            FriendHightScore.lstPlayerScore = new List<FriendHightScore>();
            if (FBFriend.lstAllFriend.Count > 0)
            {
                foreach (FBFriend fb in FBFriend.lstAllFriend)
                {
                    // A friend gets a URL only if the friends callback has already run and listed
                    // that ID; otherwise the URL is the empty string. The player's own row uses
                    // playerImageUrl.
                    if (!fb.fbID.Equals(AccessToken.CurrentAccessToken.UserId))
                    {
                        string friendUrl = string.Empty;
                        if (dicFBID != null && dicFBID.ContainsKey(fb.fbID))
                        {
                            friendUrl = dicFBID[fb.fbID];
                        }
                        Debug.LogError(fb.fbName + ", " + fb.fbID + ", " + fb.fbScore + ", Url: " + friendUrl);
                        FriendHightScore frinedHS = new FriendHightScore();
                        frinedHS.name = fb.fbName;
                        frinedHS.id = fb.fbID;
                        frinedHS.score = fb.fbScore;
                        frinedHS.url = friendUrl;
                        FriendHightScore.lstPlayerScore.Add(frinedHS);
                    }
                    else
                    {
                        Debug.LogError(fb.fbName + ", " + fb.fbID + ", " + fb.fbScore + ", Url: " + playerImageUrl);
                        FriendHightScore playerHS = new FriendHightScore();
                        playerHS.name = fb.fbName;
                        playerHS.id = fb.fbID;
                        playerHS.score = fb.fbScore;
                        playerHS.url = playerImageUrl;
                        FriendHightScore.lstPlayerScore.Add(playerHS);
                    }
                }
            }
        }

        /// <summary>
        /// One leaderboard row. HandleScoresData replaces the static list on every scores response.
        /// </summary>
        public class FriendHightScore
        {
            public static List<ZALDATO.FBLogin.FriendHightScore> lstPlayerScore;

            public string name { get; set; }
            public string id { get; set; }
            public int score { get; set; }
            public string url { get; set; }
        }
    }

    /// <summary>
    /// JsonUtility serializes the public fields by name, for example {"fbId":"42","token":"T"}.
    /// </summary>
    public class FBPost
    {
        public string fbId;
        public string token;
    }
}
