using UnityEngine;

public class MoveLeft : Move {
	protected override Vector3 direction { get { return Vector3.left; } }
}
