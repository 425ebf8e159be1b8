using UnityEngine;

public class MoveDown : Move {
	protected override Vector3 direction { get { return Vector3.down; } }
}
