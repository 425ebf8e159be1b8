using UnityEngine;

//нажатия на коробки в уровне; LevelFinish включает его, когда задаст количество нажатий
public class Main : MonoBehaviour {
	public static int clicks; // сколько нажатий осталось
	public static GameObject currClicks; // счетчик нажатий
	private Ray ray;
	private RaycastHit hit;

	void Start () {
		currClicks = GameObject.Find("Clicks_num");
		ShowClicks();
	}

	void Update () {
		//нажатие на коробку тратит одно нажатие и бьет ее, как осколок
		if (Input.GetMouseButtonDown(0) && clicks > 0) {
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, Mathf.Infinity) && hit.transform.gameObject.tag == "MainBlock") {
				clicks--;
				ShowClicks();
				GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/particle")) as GameObject;
				go.transform.position = hit.transform.position;
				go.GetComponent<MoveDown>().enabled = true;
			}
		}
	}

	//спрайт счетчика по оставшимся нажатиям
	void ShowClicks () {
		currClicks.GetComponent<SpriteRenderer>().sprite = Resources.Load("Img/Font/w" + clicks, typeof(Sprite)) as Sprite;
	}
}
