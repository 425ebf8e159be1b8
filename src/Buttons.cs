using UnityEngine;
using UnityEngine.SocialPlatforms;
using OnePF;
using GooglePlayGames;

public class Buttons : MonoBehaviour {
	private bool canShow =false;
	private Ray ray; 
	private RaycastHit hit;
	private GameObject targetButton;
	private bool levelBg;
	public int levelNumber;
	private Texture ratePop;
	private Texture yes_rate_btn;
	private Texture no_rate_btn;
	private GUIStyle btnStyle;


	void Start () { //получаем текстуру
		btnStyle = new GUIStyle();
		// A non-zero fixedWidth or fixedHeight overrides the Rect size given to GUI.Button. For
		// example, a 1080x1920 screen gives 270x640.
		btnStyle.fixedWidth = Screen.width/4;
		btnStyle.fixedHeight = Screen.height/3f;
		ratePop = Resources.Load("Img/ratePop") as Texture;
		yes_rate_btn = Resources.Load ("Img/yes_rate") as Texture;
		no_rate_btn = Resources.Load ("Img/no_rate") as Texture;
	
	}

	void Update () {
		ButtonClicked(); //вызываем кнопку
	}

	void ButtonClicked(){ 
		if (Input.GetKeyDown(KeyCode.Escape)){ // по нажатии назад меняем кнопку на started game по условию
			// Escape from a menu scene below the first level steps back one scene. Scenes 0 and 1
			// are excluded.
			if (Application.loadedLevel < Settings.firstLevelNum && Application.loadedLevel != 0 && Application.loadedLevel != 1)
			{  
				Application.LoadLevel(Application.loadedLevel -1);
			}
			// Escape on the main menu opens the rate dialog drawn in OnGUI instead of leaving.
			if(Application.loadedLevel == 1){
				canShow = true; //активируем окно с кнопками оценить\не оценивать
			}
			if(Application.loadedLevel >= Settings.firstLevelNum) Application.LoadLevel(2);
			if(Application.loadedLevel == 4) Application.LoadLevel(1);
			if(Application.loadedLevel == 3) Application.LoadLevel(1);

		}
		//если нажатие леваой кнопкой мыши - действие
		if(Input.GetMouseButtonDown(0))
		{
			// луч камеры на основные кнопками
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			// Buttons are matched by GameObject name, so renaming a scene object stops its case
			// from firing.
			if (Physics.Raycast (ray, out hit, Mathf.Infinity))
			{
				// передает в скрипт какую кнопку нажали сначала
				targetButton = hit.transform.gameObject;
				switch(targetButton.name)
				{
				case "PlayButton":
					Application.LoadLevel(2);
					break;
				case "OptionsButton":
					Application.LoadLevel(3);
					break;
				case "ShopButton":
					Application.LoadLevel(4);
					break;
				case "BackButton":
					// нажатие кнопки в опшинсе назад и при этом отслеживать является ли сцена опшинс
					levelBg = false;
					// The camera moves back one 9-unit page only if a collider lies within 0.5 of
					// that spot at z=1; else it returns to the first page.
					levelBg= Physics.CheckSphere(new Vector3(Camera.main.transform.position.x - 9, Camera.main.transform.position.y, 1), .5f );
					if (levelBg)
						Camera.main.transform.position = new Vector3(Camera.main.transform.position.x - 9, 0, -10);
					else
						Camera.main.transform.position = new Vector3(0, 0, -10);
					break;
				case "Level_restart":
					Application.LoadLevel(LevelFinish.currentLevel);
					break;
				case "Go_menu":
					Application.LoadLevel(1); //переход в меню
					break;
				case "Rating":
						// Authentication completes in a callback, and the leaderboard opens only
						// on success.
						Social.localUser.Authenticate (delegate(bool success) {
								if (success) {
										Debug.Log ("User authenticate is successfull");
										Social.ShowLeaderboardUI ();
								}
								if (!success) {
										Debug.Log ("User authenticate is not successfull");
								}

						});      
						break;
					
					//если нажали кнопку покупка
				case "Buy":
					//покупка void purchaseProduct(string sku, string developerPublicKey)
					OpenIAB.purchaseProduct (Load.FULL_Version, string.Empty);
					break;
				case "ShopBack":
					Application.LoadLevel(1);
					break;
				case "ForwardButton":
					levelBg = false;
					// Forward paging needs both a page collider and the Full_Version pref set to
					// 1. GetInt returns 0 when the key is absent.
					levelBg= Physics.CheckSphere(new Vector3(Camera.main.transform.position.x + 9, Camera.main.transform.position.y, 1), .5f );
					if (levelBg && PlayerPrefs.GetInt("Full_Version") == 1)
						Camera.main.transform.position = new Vector3(Camera.main.transform.position.x + 9, 0, -10);
					break;
				default:
					// кнопка уровня открывает свой уровень, если пройден предыдущий
					if (targetButton == gameObject && levelNumber <= PlayerPrefs.GetInt("OpenedLevels") + 1)
						Application.LoadLevel(Settings.firstLevelNum + levelNumber - 1);
					break;
				}
			}
		}
	}
	void OnGUI(){
		if (canShow) {
						// Sizes are screen fractions. On 1080x1920 the panel is at (180, 480) and
						// is 720x384.
						GUI.DrawTexture (new Rect (Screen.width / 6, Screen.height / 4, Screen.width / 1.5f, Screen.height / 5),
			                ratePop);
						if (GUI.Button (new Rect (Screen.width / 4.4f, Screen.height / 3, Screen.width / 4, Screen.height / 10), yes_rate_btn,btnStyle)) {
								Application.OpenURL ("market://details?id=com.example.boxescrash");
								canShow = false;
						}
						if (GUI.Button (new Rect (Screen.width / 1.9f, Screen.height / 3, Screen.width / 4, Screen.height / 10), no_rate_btn,btnStyle)) {
								// Declining to rate quits the application.
								Application.Quit ();
						}
				}
	}
}
