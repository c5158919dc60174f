using UnityEngine;

/// <summary>
/// Parent of a group of chainpoint missiles. The missiles below it take their thrust and target
/// from here instead of picking a city themselves.
/// </summary>
public class chainpoint : MonoBehaviour
{
    public float thrust = 1f;
    public Vector3 target;
}
