/*
 * Watches the level on each physics step for two outcomes. When no "MainBlock"-tagged objects
 * remain, it records progress and score in PlayerPrefs and raises a win or last-level flag. When
 * Main.clicks runs out with blocks left and no "Particle" objects present, it offers stored extra
 * clicks or a purchase. Start sets the click allowance from the scene name and fills the score and
 * level labels. OnGUI draws a popup for each canShow flag that is true, and its buttons load
 * scenes, spend extra clicks, start an OpenIAB purchase, or switch to the game-over popup.
 */
using OnePF;
using UnityEngine;

public class LevelFinish : MonoBehaviour {
	GameObject Level_Num;
	GameObject Score_Num;

	GUIStyle btnStyle;
	Texture popUpExit, popUpGameOver, popUpWins, restartLevelButton, selectLevelButton, nextLevelButton;
    Texture buyClicksPopup, yesButton, noButton, useExtraClicks;

    bool paused;
    /// <summary>
    /// Build index of the loaded scene, set in Start; being public static, it is readable without
    /// an instance.
    /// </summary>
    public static int currentLevel;
    int openedLevels, extraClicks;
    int blocks;
    int particles;
    string currentLevelName;
    /// <summary>
    /// Build index of level 1, copied from Settings; the shown level number is currentLevel + 1 -
    /// firstLevelNum, so index 5 with offset 3 shows "Level: 3".
    /// </summary>
    int firstLevelNum;
    int score;

    /// <summary>
    /// These flags are the only link between CheckNotDestroyedObjects and OnGUI; OnGUI draws every
    /// flag that is true, in the order it checks them.
    /// </summary>
    bool canShowLastLevelMenu = false, canShowGameOverMenu = false, canShowWinsMenu = false, canShowExtraClicksMenu = false, canShowExtraClicksBuyMenu = false;

	void Start() { 
		btnStyle = new GUIStyle();
		btnStyle.fixedWidth = Screen.width / 4;
		btnStyle.fixedHeight = Screen.height / 3f;

		useExtraClicks = Resources.Load("Img/usePop") as Texture;
		
		popUpExit = Resources.Load("Img/exitPop") as Texture;
		popUpGameOver = Resources.Load("Img/gameOverPop") as Texture;
		popUpWins = Resources.Load("Img/WinsPop") as Texture;

		restartLevelButton = Resources.Load("Img/restart_level_button") as Texture;
		selectLevelButton = Resources.Load("Img/select_level_button") as Texture;
		nextLevelButton = Resources.Load("Img/next_level_button") as Texture;

		buyClicksPopup = Resources.Load("Img/buy_clicks_popup") as Texture;
		yesButton = Resources.Load("Img/yes_button") as Texture;
		noButton = Resources.Load("Img/no_button") as Texture;
		
		score = PlayerPrefs.GetInt("Score");
		
		Level_Num = GameObject.Find("Level_num");
		Score_Num = GameObject.Find("Score_num");
		
		// Main.clicks is set here, before Main on the main camera is enabled in the next step.
		ClicksDetermination();
		
		Camera.main.GetComponent<Main>().enabled = true;

        firstLevelNum = Settings.firstLevelNum;

		currentLevel = Application.loadedLevel;

        Score_Num.GetComponent<TextMesh>().text = "Score  " + (PlayerPrefs.GetInt("Score"));
        Level_Num.GetComponent<TextMesh>().text = "Level: " + ((currentLevel + 1) - firstLevelNum);

		// Negative stored counts are treated as zero, and a missing key reads as 0.
		extraClicks = (PlayerPrefs.GetInt("Extra Clicks") > 0) ? PlayerPrefs.GetInt("Extra Clicks") : 0;
	}

	/// <summary>
	/// The check runs on every physics step, so both tag searches scan the scene each step.
	/// </summary>
	void FixedUpdate() {
		CheckNotDestroyedObjects();
	}

	//check if level is destroyed - succesful or not
	void CheckNotDestroyedObjects() {
		particles = GameObject.FindGameObjectsWithTag("Particle").Length;

		blocks = GameObject.FindGameObjectsWithTag("MainBlock").Length;
		
		//if level succesful destroyed
		if (!paused && blocks == 0) {
			if (PlayerPrefs.HasKey("OpenedLevels")) { 
				openedLevels = PlayerPrefs.GetInt("OpenedLevels");
			}

            // The level is unlocked and scored only once. For example, with firstLevelNum 3 and
            // openedLevels 2 at currentLevel 5, openedLevels becomes 3 and is saved; on later
            // steps 3 + 3 no longer equals 5. Replaying an already opened level adds no score.
            if ((openedLevels + firstLevelNum) == currentLevel) {
				openedLevels++;
			    score += 200;
			
			    // The score goes to the leaderboard only after sign-in succeeds, and the report
			    // callback adds "*" to the label whatever its result.
			    Social.localUser.Authenticate(success => {
				    if (success) {
					    Debug.Log ("User authenticate is successfull");
					
					    Social.ReportScore(score, "YOUR_LEADERBOARD_ID", success2 => {
						    Score_Num.GetComponent<TextMesh>().text = "Score  " + score + "*";
					    });
				    }

				    if (!success) {
					    Debug.Log ("User authenticate is not successfull");
				    }
			    });
            }

			// These values are saved on every step that finds no blocks, even when nothing has
			// changed.
			PlayerPrefs.SetInt("OpenedLevels", openedLevels);
			PlayerPrefs.SetInt("Score", score);
			PlayerPrefs.Save();

			// If the next build index exists, the win popup is shown; otherwise the last-level
			// popup is shown.
			if (Application.CanStreamedLevelBeLoaded(currentLevel + 1)) {
				canShowWinsMenu = true;
			} else {
				canShowLastLevelMenu = true;
			}
		}
		
		// Loss waits until no Particle objects remain; the extra-click and buy popups are raised
		// only while the game-over popup is not up.
		if (Main.clicks == 0 && blocks != 0 && particles == 0) {
			if (extraClicks > 0 && !canShowGameOverMenu) {
				canShowExtraClicksMenu = true;
			} else if (!canShowGameOverMenu) {
				canShowExtraClicksBuyMenu = true;
			}
		}
	}
	//calculate the number of clicks on level
	public void ClicksDetermination () {
		currentLevelName = Application.loadedLevelName;

		switch (currentLevelName) {
			case "level1":
				Main.clicks = 1;
				break;
			case "level2":
				Main.clicks = 1;
				break;
			case "level3":
				Main.clicks = 2;
				break;
			case "level4":
				Main.clicks = 2;
				break;
			case "level5":
				Main.clicks = 3;
				break;
			case "level6":
				Main.clicks = 2;
				break;
			case "level7":
				Main.clicks = 2;
				break;
			case "level8":
				Main.clicks = 3;
				break;
			case "level9":
				Main.clicks = 4;
				break;
			case "level10":
				Main.clicks = 2;
				break;
			case "level11":
				Main.clicks = 3;
				break;
			case "level12":
				Main.clicks = 2;
				break;
			case "level13":
				Main.clicks = 3;
				break;
			case "level14":
				Main.clicks = 1;
				break;
			case "level15":
				Main.clicks = 5;
				break;
			case "level16":
				Main.clicks = 2;
				break;
			case "level17":
				Main.clicks = 7;
				break;
			case "level18":
				Main.clicks = 3;
				break;
			case "level19":
				Main.clicks = 5;
				break;
			case "level20":
				Main.clicks = 5;
				break;
			default:
				break;
		}
	}

	void OnGUI() {
		if (canShowGameOverMenu) {
			GUI.DrawTexture(new Rect(Screen.width /6, Screen.height / 4, Screen.width / 1.5f, Screen.height / 5), popUpGameOver);
						
			if (GUI.Button(new Rect(Screen.width / 4.4f, Screen.height / 3, Screen.width / 4, Screen.height / 10), restartLevelButton, btnStyle)) {
				Application.LoadLevel(currentLevel);
			}
			
			if (GUI.Button(new Rect(Screen.width / 1.9f, Screen.height / 3, Screen.width / 4, Screen.height / 10), selectLevelButton, btnStyle)) {
				// "Select level" buttons load build index 2.
				Application.LoadLevel(2);
			}
		}
		
		if (canShowWinsMenu) {
			GUI.DrawTexture(new Rect(Screen.width /6, Screen.height / 4, Screen.width / 1.5f, Screen.height / 5), popUpWins);
			
			if (GUI.Button(new Rect(Screen.width / 4.4f, Screen.height / 3, Screen.width / 4, Screen.height / 10),selectLevelButton, btnStyle)) {
				Application.LoadLevel(2);
			}
			
			if (GUI.Button(new Rect(Screen.width / 1.9f, Screen.height / 3, Screen.width / 4, Screen.height / 10), nextLevelButton, btnStyle)) {
				// Past the first 14 levels, the full version is needed: with firstLevelNum 3,
				// currentLevel 16 gives 13 and loads 17, while currentLevel 17 gives 14 and loads
				// build index 4 unless Full_Version is 1.
				if (currentLevel - Settings.firstLevelNum <= 13 || PlayerPrefs.GetInt("Full_Version") == 1) {
					Application.LoadLevel(currentLevel + 1);
				} else {
					Application.LoadLevel(4);
				}
			}
		}
		
		if (canShowLastLevelMenu) {
			GUI.DrawTexture(new Rect(Screen.width /6, Screen.height / 4, Screen.width / 1.5f, Screen.height / 5), popUpExit);
			
			if (GUI.Button(new Rect(Screen.width / 4.4f, Screen.height / 3, Screen.width / 4, Screen.height / 10), restartLevelButton, btnStyle)) {
				Application.LoadLevel(currentLevel);
			}
			
			if (GUI.Button(new Rect(Screen.width / 1.9f, Screen.height / 3, Screen.width / 4, Screen.height / 10), selectLevelButton, btnStyle)) {
				Application.LoadLevel(2);
			}
		}

        if (canShowExtraClicksMenu) {
            GUI.DrawTexture(new Rect(Screen.width / 6, Screen.height / 4, Screen.width / 1.5f, Screen.height / 5), useExtraClicks);

            if (GUI.Button(new Rect(Screen.width / 4.4f, Screen.height / 3, Screen.width / 4, Screen.height / 10), yesButton, btnStyle)) {
                // Spending one extra click takes Main.clicks from 0 to 1 and loads "Img/Font/w1"
                // for the counter. The stored count drops by one and is saved. After the popup
                // closes, CheckNotDestroyedObjects can raise it again if clicks run out.
                Main.clicks++;
                Main.currClicks.GetComponent<SpriteRenderer>().sprite =  Resources.Load("Img/Font/w" + Main.clicks, typeof(Sprite)) as Sprite;

			    extraClicks--;
			    PlayerPrefs.SetInt("Extra Clicks", extraClicks);
			    PlayerPrefs.Save();

			    canShowExtraClicksMenu = false;
            }

		    if (GUI.Button(new Rect(Screen.width / 1.9f, Screen.height / 3, Screen.width / 4, Screen.height / 10), noButton, btnStyle)) {
                canShowExtraClicksMenu = false;
                canShowGameOverMenu = true;
		    }
        }

		if (canShowExtraClicksBuyMenu) {
            GUI.DrawTexture(new Rect(Screen.width / 6, Screen.height / 4, Screen.width / 1.5f, Screen.height / 5), buyClicksPopup);

		    if (GUI.Button(new Rect(Screen.width / 4.4f, Screen.height / 2.9f, Screen.width / 4, Screen.height / 10), yesButton, btnStyle)) {
                // The popup stays open after this call, and Load.purchaseSucceededEvent adds the
                // bought clicks to PlayerPrefs.
                OpenIAB.purchaseProduct (Load.SKU, string.Empty);
		    }

		    if (GUI.Button(new Rect(Screen.width / 1.9f, Screen.height / 2.9f, Screen.width / 4, Screen.height / 10), noButton, btnStyle)) {
                canShowExtraClicksBuyMenu = false;
                canShowGameOverMenu = true;
		    }
        }
    }
}
