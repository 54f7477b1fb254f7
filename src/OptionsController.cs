using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OptionsController : MonoBehaviour
{

    public static string moreGamesLinkApple = "https://itunes.apple.com/us/artist/studio-games/id000000000";
    public static string moreGamesLinkAndroid = "market://search?q=pub:Studio";
    public static string rac7Link = "http://www.studio.example";
    public static string gameLink = "http://www.game.example";

    public GameObject optionsButton;
    public Collider backButton;
    public Collider fader;
    public GameObject gcUnavailable;
    public GameObject achievements;
    public GameObject moreGamesButton;
    public GameObject darkechoUrlButton;
    public GameObject rac7Button;
    public GameObject creditsButton;
    public GameObject savedGamesButton;
    public GameObject signInButton;
    public tk2dTextMesh signInTextMesh;
    public LevelSelectController levelSelect;
    public List<Collider> buttonColliders = new List<Collider>();

    float showTime = 0.5f;

    void Awake()
    {
        foreach (Collider col in buttonColliders)
        {
            col.enabled = false;
        }
        backButton.enabled = false;
    }

    public void Show()
    {
        levelSelect.StartCoroutine(ShowSequence(true));
    }

    IEnumerator ShowSequence(bool show)
    {
        UISelectionManager.Instance.Select(null);

        Go.killAllTweensWithTarget(this);

        if (show)
        {

            UpdateSignIn();

            gameObject.SetActive(true);
            gameObject.FadeInSprites(showTime, GoEaseType.ExpoOut, true, true);

            optionsButton.FadeOutSprites(showTime, GoEaseType.ExpoOut, true, true);

            achievements.FadeInSprites(showTime * .5f, GoEaseType.ExpoOut, true, true);
            achievements.GetComponent<UISelection>().enabled = true;
            
            gcUnavailable.SetActive(false);

            yield return new WaitForSeconds(showTime);

            foreach(Collider col in buttonColliders)
            {
                col.enabled = true;
            }
            backButton.enabled = true;
            fader.enabled = true;

            UISelectionManager.Instance.Select(backButton.GetComponent<UISelection>());
        }
        else
        {
            foreach (Collider col in buttonColliders)
            {
                col.enabled = false;
            }
            backButton.enabled = false;

            gameObject.FadeOutSprites(showTime, GoEaseType.ExpoOut, true, true);
            optionsButton.FadeInSprites(showTime, GoEaseType.ExpoOut, true, true);

            yield return new WaitForSeconds(showTime);

            gameObject.SetActive(false);
 
            UISelectionManager.Instance.Select(optionsButton.GetComponent<UISelection>());
        }
    }

    public void Start()
    {
        if (!(moreGamesButton.activeSelf || darkechoUrlButton.activeSelf || savedGamesButton.activeSelf || signInButton.activeSelf))
        {
            creditsButton.transform.localPosition += new Vector3(0,56,0);
            rac7Button.transform.localPosition += new Vector3(0,-56,0);
            achievements.transform.localPosition += new Vector3(0,-56,0);
        }
    }

    void UpdateSignIn()
    {
        if (signInTextMesh != null)
        {
            Debug.Log("DEV update sign in. authenticated :" + Social.localUser.authenticated);

            if (Social.localUser.authenticated)
            {

                signInTextMesh.text = "ui_gpgs_sign_out".Localize();
            }
            else
            {
                signInTextMesh.text = "ui_gpgs_sign_in".Localize();
            }
        }
    }

    void ClickSignIn()
    {
        if (Social.localUser.authenticated)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
            GameModel.instance.SignedOut = true;
            UpdateSignIn();
        }
        else
        {
            // sign in
            SocialUtil.Login((success) =>
            {
                GameModel.instance.SignedOut = false;
                if (success)
                {
                    UpdateSignIn();
                }
            });
        }
    }

    public void Hide()
    {
        levelSelect.StartCoroutine(ShowSequence(false));
    }

    public void OnClickMoreGames()
    {
        string moreGamesLink = string.Empty;

        #if UNITY_ANDROID
        moreGamesLink = moreGamesLinkAndroid;
        #else
        moreGamesLink = moreGamesLinkApple;
        #endif
    
        Application.OpenURL(moreGamesLink);
    }

    public void OnClickDRAVELIO()
    {
        Application.OpenURL(rac7Link);
    }

    public void OnClickGameURL()
    {
        Application.OpenURL(gameLink);
    }

    public void OnClickCredits()
    {
        levelSelect.DisableInput(true);
        StartCoroutine(CreditsSequence());
    }

    public void OnClickSavedGames()
    {
        uint maxNumToDisplay = 5;
        bool allowCreateNew = true;
        bool allowDelete = true;

        GooglePlayGames.BasicApi.SavedGame.ISavedGameClient savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.ShowSelectSavedGameUI("Select saved game",
        maxNumToDisplay,
        allowCreateNew,
        allowDelete,
        OnSavedGameSelected);
    }

    public void OnSavedGameSelected(GooglePlayGames.BasicApi.SavedGame.SelectUIStatus status, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata game)
    {
        if (status == GooglePlayGames.BasicApi.SavedGame.SelectUIStatus.SavedGameSelected)
        {

        }
    }

    IEnumerator CreditsSequence()
    {
        levelSelect.fader.TweenAlpha(1, 1, GoEaseType.CubicOut);
        yield return new WaitForSeconds(1);
        GameModel.instance.GotoCredits(false);
    }

    public void OnClickShare()
    {
    }

    public void OnClickAchievements()
    {
        if (gcUnavailable.activeSelf)
        {
            return;
        }

        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            // sign in
            SocialUtil.Login((success) =>
            {	
                UpdateSignIn();
                    
                if (success)
                {
                    Social.ShowAchievementsUI();
                }
            });
        }
    }

    public void OnClickBack()
    {
        Hide();
    }
}
