using UnityEngine;

//полет осколка в одну сторону; за экраном (9 x 16 вокруг центра) осколок удаляется
public abstract class Move : MonoBehaviour {
	public float speed = 10f;
	protected abstract Vector3 direction { get; }

	protected void Update () {
		transform.position += direction * speed * Time.deltaTime;
		if (Mathf.Abs(transform.position.x) > 4.5f || Mathf.Abs(transform.position.y) > 8f)
			Destroy(gameObject);
	}
}
