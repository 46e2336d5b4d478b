using UnityEngine;

/// <summary>
/// While enabled, jitters its object around where it stood when enabled; puts it back when
/// disabled.
/// </summary>
public class Shake : MonoBehaviour
{
    public float amount = 0.05f;
    Vector3 origin;

    void OnEnable()
    {
        origin = transform.localPosition;
    }

    void Update()
    {
        transform.localPosition = origin + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0);
    }

    void OnDisable()
    {
        transform.localPosition = origin;
    }
}
