using UnityEngine;

/// <summary>
/// On each ObstracleController.move, moves its obstacle or coin left at obs_MoveSpeed, and frees
/// it for the pool once it is as far out on the left (x below -15) as it came in on the right.
/// </summary>
public class ObstracleMove : MonoBehaviour
{
    void OnEnable()
    {
        ObstracleController.move += Move;
    }

    void OnDisable()
    {
        ObstracleController.move -= Move;
    }

    void Move()
    {
        transform.position += Vector3.left * Singleton<ObstracleController>.Instance.obs_MoveSpeed * Time.deltaTime;
        if (transform.position.x < -15)
        {
            gameObject.SetActive(false);
        }
    }
}
