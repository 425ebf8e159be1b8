using UnityEngine;

public class BlockStats : MonoBehaviour {

    //задаем здоровье блву
	public int HP;
	// Use this for initialization
	void Start () {
		//если материал ICE тогда здоровье больше и так далее
		Debug.Log(gameObject.renderer.material.name);
		// Reading renderer.material clones the material, so its name ends in " (Instance)". Any
		// other material keeps the HP set in the inspector.
		if (gameObject.renderer.material.name == "IceBoxMat (Instance)") {
			HP = 3;
		}
		if (gameObject.renderer.material.name == "BubbleBoxMat (Instance)") {
			HP = 2;
		}
		if (gameObject.renderer.material.name == "StoneBoxMat (Instance)") {
			HP = 4;
		}
		if(gameObject.renderer.material.name == "WoodBoxMat (Instance)"){
			HP = 1;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
