using UnityEngine;

public class MoveUp : Move {
	protected override Vector3 direction { get { return Vector3.up; } }
}
