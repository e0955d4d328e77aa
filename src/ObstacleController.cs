/*
 * Moves an obstacle in a straight line toward the target given by SetTarget, at a speed randomized
 * once in Start, and recycles it on arrival. Movement pauses while the cube is electrocuting.
 * DestroyMe shrinks the obstacle away over 0.2 seconds before recycling it, while DestroyAll
 * recycles every ObstacleController in the scene at once.
 */
using UnityEngine;
using System.Collections;

public class ObstacleController : MonoBehaviour {
    public float speed;
    [Range(0f, 1f)]
    public float speedVariance;

    private Vector3 targetPos;

	void Start () 
    {
        // Speed is drawn once between speed times (1 - variance) and speed times (1 + variance);
        // for speed 10 and variance 0.2 it lands between 8 and 12.
        speed = Random.Range(speed * (1 - speedVariance), speed * (1 + speedVariance)); 
	}

    public void SetTarget(Vector3 target)
    {
        targetPos = target;
    }
	
	void Update () 
    {
        if (!CubeController.Electrocuting)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);
            // MoveTowards returns the target itself once it is within one step, so this exact
            // comparison does become true.
            if (transform.position == targetPos)
                gameObject.Recycle();
        }
	}
         
    public static void DestroyAll()
    {
        ObstacleController[] everything = FindObjectsOfType<ObstacleController>();
        foreach (ObstacleController controller in everything)
        {
            controller.gameObject.Recycle();
        }
    }

    public void DestroyMe()
    {
        StartCoroutine(Disappear());
    }

    IEnumerator Disappear()
    {
        float timer = 0f;
        // Colliders are switched off first so the shrinking obstacle can't be hit again during the
        // 0.2 second shrink.
        foreach (Collider2D col in GetComponentsInChildren<Collider2D>())
        {
            col.enabled = false;
        }
        while (timer <= .2f)
        {
            transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, timer / .2f);
            timer += Time.deltaTime;
            yield return null;
        }
        gameObject.Recycle();
    }

    private void DestroyObstacle()
    {
        gameObject.Recycle();
    }
}
