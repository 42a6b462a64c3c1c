using UnityEngine;

/// <summary>
/// Marks an object that a touch can land on.
/// </summary>
public class TouchableObject : MonoBehaviour {
}
