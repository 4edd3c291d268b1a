/*
 * Persistent game controller that survives scene loads, drives the flow from menu to match to end
 * screen, and keeps both team scores. Start loads the main menu and subscribes OnMainSceneLoaded
 * to sceneLoaded. Each time the match scene loads, the scores reset and the timer and score labels
 * are looked up again, because the previous scene's objects are gone. When the end-game scene
 * loads, the stored scores pick the winner text, the hat color and the dancing chicken's colorWin.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    private Timer timer;
    [SerializeField] private int secondsTimer = 120;

    private int scoreRed;
    private int scoreBlue;
    

    private Text textScoreRed;
    private Text textScoreBlue;

    public string mainSceneName = "MainScene";
    public string mainMenuName = "MainMenu";
    public string mainEndGameMenuName = "EndGameMenu";

    // Use this for initialization
    void Start () {
        // Without this, the scores and the sceneLoaded subscription would be lost when LoadScene
        // replaces the scene.
        DontDestroyOnLoad(this);
        SceneManager.sceneLoaded += OnMainSceneLoaded;
        SceneManager.LoadScene(mainMenuName);      
    }

    //Button actions
    public void GoToMainMenu()
    {
        SceneManager.LoadScene(mainMenuName); 
    }

    //CallBack Consumer
    public void OnMainSceneLoaded (Scene scene, LoadSceneMode loadMode)
    {
        if (scene.name == mainSceneName)
        {
            scoreRed = 0;
            scoreBlue = 0;
            timer = GameObject.FindGameObjectWithTag("Timer").GetComponent<Timer>();
            // secondsTimer is serialized, so a value set in the inspector replaces the default of
            // 120.
            timer.SetTimer(secondsTimer);

            //Texts
            textScoreRed = GameObject.Find("TextScoreRed").GetComponent<Text>();
            textScoreBlue = GameObject.Find("TextScoreBlue").GetComponent<Text>();

            // A label is the prefix plus the count, e.g. "Score blue : 0" right after the reset.
            textScoreBlue.text = originalTextScoreBlue + scoreBlue;
            textScoreRed.text = originalTextScoreRed + scoreRed;
        }
            
        // Scores are not reset on this path, so this branch reads the final values from the last
        // match.
        if (scene.name == mainEndGameMenuName)
        {
            string result = string.Empty;

            if (scoreRed > scoreBlue)
            {
                result = ("Red team won \n" + scoreRed.ToString() + " to " + scoreBlue.ToString());
                GameObject.FindGameObjectWithTag("EndGameHat").GetComponent<SkinnedMeshRenderer>().materials[1].color = Color.red;
                GameObject.Find("Chicken_dance_movedance").GetComponent<BonusShoutEndGame>().colorWin = ColorTeam.RED;
            } else if (scoreRed < scoreBlue)
            {
                result = ("Blue team won \n" + scoreBlue.ToString() + " to " + scoreRed.ToString());
                GameObject.FindGameObjectWithTag("EndGameHat").GetComponent<SkinnedMeshRenderer>().materials[1].color = Color.blue;
                GameObject.Find("Chicken_dance_movedance").GetComponent<BonusShoutEndGame>().colorWin = ColorTeam.BLUE;
            } else
            {
                // A tie, e.g. 5 to 5, shows a white hat, and colorWin is set to RED as in the
                // red-win branch.
                result = ("Egality ! \n" + scoreBlue.ToString() + " to " + scoreRed.ToString());
                GameObject.FindGameObjectWithTag("EndGameHat").GetComponent<SkinnedMeshRenderer>().materials[1].color = Color.white;
                GameObject.Find("Chicken_dance_movedance").GetComponent<BonusShoutEndGame>().colorWin = ColorTeam.RED;
            }

            GameObject.FindGameObjectWithTag("TextScoreEndGame").GetComponent<Text>().text = result;
        }
    }

    public void QuitApplication()
    {
        Application.Quit();
    }

    public void LaunchGame ()
    {
        SceneManager.LoadScene(mainSceneName);           
    }

    public void FinishGame ()
    {
        // Launch End game
        SceneManager.LoadScene(mainEndGameMenuName);
    }

    public void ResetGame()
    {
        
    }

    string originalTextScoreRed = "Score red : ";
    string originalTextScoreBlue = "Score blue : ";

    /// <summary>
    /// NONE changes no score, but the labels are still refreshed.
    /// </summary>
    public void AddScore(ColorTeam color)
    {
        switch (color)
        {
            case ColorTeam.BLUE:
                scoreBlue++;
                break;
            case ColorTeam.RED:
                scoreRed++;
                break;
            default:
                break;
        }

        UpdateScore();
    }

    /// <summary>
    /// Unlike AddScore, an unmatched color returns without refreshing the labels. There is no lower
    /// bound, so a count can drop below zero.
    /// </summary>
    public void RemoveScore(ColorTeam color)
    {
        switch (color)
        {
            case ColorTeam.BLUE:
                scoreBlue--;
                break;
            case ColorTeam.RED:
                scoreRed--;
                break;
            default:
                return;
        }

        UpdateScore();
    }

    /// <summary>
    /// Only valid after the match scene has loaded, since the labels are assigned only in
    /// OnMainSceneLoaded.
    /// </summary>
    public void UpdateScore()
    {
        textScoreBlue.text = originalTextScoreBlue + scoreBlue;
        textScoreRed.text = originalTextScoreRed + scoreRed;
    }
}
