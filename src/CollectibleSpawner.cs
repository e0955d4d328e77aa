/*
 * Keeps a fixed number of coins on screen by spawning pooled copies of a prefab at random points
 * inside the camera bounds. Start builds the pool and measures the horizontal centre and
 * half-width of the view. Update spawns the shortfall each frame while the static spawning flag is
 * on, and RandomSpawn biases each position toward one side of the player.
 */
using UnityEngine;

public class CollectibleSpawner : MonoBehaviour {

    public static CollectibleSpawner instance { get; private set; }
    public int collectiblesOnScreen;
    public GameObject collectiblePrefab;
    public Transform player;
    public float boundsBuffer;
    public float coinZPos;

    static bool spawning = true;

    float centralXPos;
    float halfDistance;

    void Start () {
        collectiblePrefab.CreatePool(collectiblesOnScreen);
        float distance = CameraController.TopRight.x - CameraController.BottomLeft.x;
        halfDistance = distance / 2;
        centralXPos = CameraController.BottomLeft.x + halfDistance;
    }

    void Awake()
    {
        instance = this;
    }
    void Update() {
        // The start value reads Collectible.Count once, so with 5 wanted and 3 active the loop
        // spawns two.
        if(spawning)
            for (int i = Collectible.Count; i < collectiblesOnScreen; i++)
            {
                 RandomSpawn();
            }
    }

    public static void SetSpawning(bool newSpawning)
    {
        spawning = newSpawning;
    }

    void RandomSpawn()
    {
        Vector3 spawnPoint;
        bool playerOnRight = (player.position.x > centralXPos);
        float distanceFromCentral = Mathf.Abs(player.position.x - centralXPos);

        // Chance of a player-relative spawn: 1 with the player at the centre, falling to 0 at the
        // screen edge. Lerp clamps its factor, so beyond the edge the chance stays 0. With
        // halfDistance 10 and the player 5 from the centre, it is 0.5.
        float percentageFromPlayer = Mathf.Lerp(1, 0, distanceFromCentral / halfDistance);

        if (Random.value < percentageFromPlayer)
        {
            // Facing right, the good side is ahead while jumping; facing left, it is ahead while
            // not jumping. A good side spawns between the player and the right edge, otherwise
            // between the left edge and the player.
            bool playerOnGoodSide = CubeController.FacingRight ? CubeController.CurrentState == CubeController.State.Jumping : CubeController.CurrentState != CubeController.State.Jumping;
            if (playerOnGoodSide)
            {
                spawnPoint = new Vector3(Random.Range(player.position.x, CameraController.TopRight.x), Random.Range(CameraController.BottomLeft.y, CameraController.TopRight.y), 0);

            }
            else
            {
                spawnPoint = new Vector3(Random.Range(CameraController.BottomLeft.x, player.position.x), Random.Range(CameraController.BottomLeft.y, CameraController.TopRight.y), 0);
            }
        }
        else
        {
            spawnPoint = new Vector3(Random.Range(CameraController.BottomLeft.x, CameraController.TopRight.x), Random.Range(CameraController.BottomLeft.y, CameraController.TopRight.y), 0);
        }

        // Keeps the coin boundsBuffer inside each screen edge; z comes from coinZPos.
        float newX = Mathf.Clamp(spawnPoint.x, CameraController.BottomLeft.x + boundsBuffer, CameraController.TopRight.x - boundsBuffer);
        float newY = Mathf.Clamp(spawnPoint.y, CameraController.BottomLeft.y + boundsBuffer, CameraController.TopRight.y - boundsBuffer);

        spawnPoint = new Vector3(newX, newY,coinZPos);


        collectiblePrefab.Spawn(spawnPoint,Quaternion.identity); 
    }
}
