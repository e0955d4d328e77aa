using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialSharing : MonoBehaviour {

    const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
    const string TWEET_LANGUAGE = "en";

    const string EDTwitter = "http://twitter.com/team_member_one";
    const string DanTwitter = "http://twitter.com/team_member_two";
    const string GREGTwitter = "http://twitter.com/team_member_three";
    const string JAMESTwitter = "http://twitter.com/team_member_four";
    const string SHEDTwitter = "http://twitter.com/studio_account";

    const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
    const string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";

    public Texture2D facebookImage;

    public void ShareToTwitter()
    {
        // The score is read when the button fires, so sharing mid-game posts the running total.
        string message = "I just got a score of " + Score.CurrentScore + " in #CloudCritters";

        // Query values are escaped so the spaces and the # in the message survive inside the URL.
        Application.OpenURL(TWITTER_ADDRESS +
            "?text=" + WWW.EscapeURL(message) +
            "&lang=" + WWW.EscapeURL(TWEET_LANGUAGE));
    }

    /// <summary>
    /// Each of these profile methods opens one constant URL unchanged.
    /// </summary>
    public void ShareShed()
    {
        Application.OpenURL(SHEDTwitter);
    }

    public void ShareDan()
    {
        Application.OpenURL(DanTwitter);
    }

    public void ShareGreg()
    {
        Application.OpenURL(GREGTwitter);
    }

    public void ShareJames()
    {
        Application.OpenURL(JAMESTwitter);
    }

    public void ShareEd()
    {
        Application.OpenURL(EDTwitter);
    }

    public void ShareToFacebook()
    {
        string link = "https://www.studio.example";
        string name = "Check Out My Cloud Critters High Score!";
        string caption = " ";
        string description = "I got a score of " + Score.CurrentScore + " in #CloudCritters. Think you could do better? Download it on iOS or Android now!";
        string picture = "https://www.studio.example/images/logo.png";
        string redirect_uri = " ";

        // The app id is appended unescaped; every other field is escaped, including the
        // single-space caption and redirect_uri.
        Application.OpenURL(FACEBOOK_URL +
            "?app_id=" + FACEBOOK_APP_ID +
            "&link=" + WWW.EscapeURL(link) +
            "&name=" + WWW.EscapeURL(name) +
            "&caption=" + WWW.EscapeURL(caption) +
            "&description=" + WWW.EscapeURL(description) +
            "&picture=" + WWW.EscapeURL(picture) +
            "&redirect_uri=" + WWW.EscapeURL(redirect_uri));
    }

	void Update () {
	
	}

    
}
