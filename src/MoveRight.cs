using UnityEngine;

public class MoveRight : Move {
	protected override Vector3 direction { get { return Vector3.right; } }
}
