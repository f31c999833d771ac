using UnityEngine;

/// <summary>
/// Holder of the objects placed in the scene for testing; GameManager keeps a reference to it, and
/// the game itself reads nothing from it.
/// </summary>
public class TestObjects : MonoBehaviour
{
}
