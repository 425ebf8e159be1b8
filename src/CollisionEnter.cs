using UnityEngine;
using OnePF;
using GooglePlayGames;

public class CollisionEnter : MonoBehaviour {

	// Use this for initialization

	private int mainBlocksCount; // количество активных коробок в 1 уровне


	void Start () {
	
		mainBlocksCount = GameObject.FindGameObjectsWithTag("MainBlock").Length; // количество коробок в 1-м уровне

	}
	
	// Update is called once per frame
	void Update () {

	}

    // если мяч с коробками
	void OnCollisionEnter(Collision coll)
	{  // здоровье на 1 меньше
		// A block with HP 1 explodes on its first hit.
		//если 0 тогда взрыв
		if (GetComponent<BlockStats> ().HP-1 == 0) {
						Explode ();
		} else {
						//здоровье минус 1 и если одно тогда ренедрим дерево и меняем текстуру
						GetComponent<BlockStats> ().HP--;
						// The look follows the remaining HP: 3 is ice, 2 is bubble, 1 is wood at
						// unit scale.
						if (GetComponent<BlockStats> ().HP == 1) {
				renderer.material = Resources.Load ("Materials/WoodBoxMat")as Material;
				gameObject.transform.localScale = new Vector3 (1, 1, 1);
						}
				if (GetComponent<BlockStats> ().HP == 2) {
			
								renderer.material = Resources.Load ("Materials/BubbleBoxMat")as Material;
						}
				if (gameObject.GetComponent<BlockStats> ().HP == 3) {
			
								renderer.material = Resources.Load ("Materials/IceBoxMat")as Material;
						}
		}

		// The ball becomes an invisible trigger, so it produces no further collisions.
		coll.gameObject.collider.isTrigger = true;
		coll.gameObject.renderer.enabled=false;

	}
	void Explode()//взрыв для 1 коробки
	{
		              
		// Destroy is deferred to the end of the frame, so block.transform can still be read below.
		GameObject block = GameObject.Find(gameObject.name);
					Destroy(block);
		// Four particles each enable one mover script and rotate to face that direction.
		GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/particle")) as GameObject;
		go.transform.position = block.transform.position;
		go.transform.rotation = Quaternion.Euler(0f,0f,270f);
		go.GetComponent<MoveRight>().enabled = true;
		GameObject go2 = Instantiate(Resources.Load<GameObject>("Prefabs/particle")) as GameObject;
		go2.transform.position = block.transform.position;
		go2.transform.rotation = Quaternion.Euler(0f,0f,90f);
		go2.GetComponent<MoveLeft>().enabled = true;
		GameObject go3 = Instantiate(Resources.Load<GameObject>("Prefabs/particle")) as GameObject;
		go3.transform.position = block.transform.position;
		go3.GetComponent<MoveUp>().enabled = true;
		GameObject go4 = Instantiate(Resources.Load<GameObject>("Prefabs/particle")) as GameObject;
		go4.transform.position = block.transform.position;
	    go4.transform.rotation = Quaternion.Euler(0f,0f,180f);
		go4.GetComponent<MoveDown>().enabled = true;
	}
}
