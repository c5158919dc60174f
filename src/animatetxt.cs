using UnityEngine;

/// <summary>
/// Powerup label animation. It stays disabled until powerup.cs enables it as the powerup is taken,
/// then the label rises and grows once and removes itself.
/// </summary>
public class animatetxt : MonoBehaviour
{
    public float duration = 1.5f;
    public float risespeed = 1f;
    public float growspeed = 0.5f;
    private float timer;

    void Update()
    {
        timer += Time.deltaTime;
        transform.position += Vector3.up * risespeed * Time.deltaTime;
        transform.localScale += Vector3.one * growspeed * Time.deltaTime;
        if (timer >= duration)
        {
            Destroy(gameObject);
        }
    }
}
