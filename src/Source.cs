/*
 * Spawns enemies and keeps collectibles topped up just outside the camera view. Start widens the
 * camera half-extents by the largest enemy sprite, then creates the starting wave. Each physics
 * step may spawn a batch every spawnInterval frames, raise the enemy cap every
 * maxEnemiesChangeRate seconds, shorten the interval (never below 2) every spawnIntervalChangeRate
 * seconds, and refill collectibles. Enemies spawn ahead of the moving target, or on a random edge
 * when it is still.
 */
using UnityEngine;

public class Source : MonoBehaviour {

	[Header("References")]
	public GameObject[] enemiesPrefabs;
	public GameObject target;

	[Header("Collectibles")]
	public GameObject CollectiblePrefab;

	[Header("Base")]
	public int maxSpawnAtOnce = 10;
    public int spawnInterval = 10;
    public int ennemiesAtStart = 60;
    public float maxEnemies = 40;

	[Header("Tuning")]
	public float maxEnemiesChangeRate = 20;
	public float maxEnemiesIncrement = 3;
	public float spawnIntervalChangeRate = 60;
	public int spawnIntervalIncrement = -1;
	[Header("Probas")]
	public float probaExplodingEnemy = 0.3f;
	public float probaFriendlyEnemy = 0.1f;
	public float probaBubblingEnemy = 0.2f;
    public int nbCollectibles = 3;

	private float camHalfX;
    private float camHalfY;
    private int lastSpawn;
    private float lastMaxEnemiesChange;
    private float lastSpawnIntervalChange;
    private Rigidbody2D targetRigidBody;

	// Use this for initialization
	void Start () {
		
        targetRigidBody = target.GetComponent<Rigidbody2D>();

        camHalfY = Camera.main.orthographicSize;

        camHalfX = camHalfY * Camera.main.aspect;
        Debug.Log("Camera: halfX=" + camHalfX + ", halfY=" + camHalfY);

        Vector3 maxSize = Vector3.zero;
		foreach (GameObject prefab in enemiesPrefabs)
		{
			Vector3 size = prefab.GetComponent<SpriteRenderer>().bounds.size;
			if (size.x > maxSize.x)
				maxSize.x = size.x;
			if (size.y > maxSize.y)
				maxSize.y = size.y;
		}

        // Pushes the spawn border out by two thirds of the largest sprite size; e.g. a sprite 3
        // units wide adds 2 to camHalfX.
        camHalfX += maxSize.x / 1.5f;
        camHalfY += maxSize.y / 1.5f;

		for (int i = 0; i < ennemiesAtStart; i++)
			generateOneEnemy();

		lastSpawnIntervalChange = lastMaxEnemiesChange = Time.time;
		lastSpawn = Time.frameCount;
	}
	
	void FixedUpdate () {
		if (Time.frameCount - lastSpawn > spawnInterval)
        {
			lastSpawn = Time.frameCount;
            spawnEnemies();
        }

		if (Time.time - lastMaxEnemiesChange > maxEnemiesChangeRate)
		{
			maxEnemies += maxEnemiesIncrement;
			lastMaxEnemiesChange = Time.time;
			Debug.Log("--> MAX enemies=" + maxEnemies);
		}

		if (Time.time - lastSpawnIntervalChange > spawnIntervalChangeRate)
		{
			spawnInterval = Mathf.Max(2, spawnInterval + spawnIntervalIncrement);
			lastSpawnIntervalChange = Time.time;
			Debug.Log("--> SPAWN interval=" + spawnInterval);
		}

		GameObject[] collectibles = GameObject.FindGameObjectsWithTag("Collectible");
		// Creates only the shortfall; e.g. 1 existing with nbCollectibles 3 spawns 2.
		for (int i = collectibles.Length; i < nbCollectibles; i++)
        {
			GameObject collec = Instantiate(CollectiblePrefab);
			collec.transform.position = getRandomPosition();
        }
	}

	void spawnEnemies()
    {
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		if (enemies.Length < maxEnemies)
        {
			// Example: a cap of 40, 35 enemies and maxSpawnAtOnce 10 give toSpawn 5, then 1 to 5
			// are created at random. The cap is truncated to an int.
			int toSpawn = Mathf.Min(maxSpawnAtOnce,  (int)maxEnemies - enemies.Length);
			for (int i = Random.Range(1, toSpawn + 1); i > 0; i--)
				generateOneEnemy();
		}
    }

	void generateOneEnemy()
	{
		var posObj = Instantiate(enemiesPrefabs[Random.Range(0, enemiesPrefabs.Length)]);
		Enemy enemy = posObj.GetComponent<Enemy>();
		enemy.target = target;
		enemy.SetBehaviour(randomEnemyBehaviour(enemy));
		posObj.transform.position = getPositionFromTarget();
	}

	EnemyBehaviour randomEnemyBehaviour(Enemy enemy)
	{
		// Cumulative bands: with the defaults, r below 0.1 is friendly, 0.1 to 0.4 exploding, 0.4
		// to 0.6 bubbling, and the rest plain.
		float r = Random.Range(0f, 1f);
		if (r < probaFriendlyEnemy)
			return new FriendlyEnemyBehaviour(enemy);

		r -= probaFriendlyEnemy;
		if (r < probaExplodingEnemy)
			return new ExplodingEnemyBehaviour(enemy);

		r -= probaExplodingEnemy;
		if (r < probaBubblingEnemy)
			return new BubblingEnemyBehaviour(enemy);

		return new EnemyBehaviour(enemy);
	}

	Vector3 getPositionFromTarget()
	{
		Vector3 vDefault = getRandomPosition();
		Vector2 vVelocity = targetRigidBody.velocity;
		// A target that is almost still gets a random edge position.
		if (Mathf.Abs(vVelocity.x) + Mathf.Abs(vVelocity.y) < 0.001f)
			return getRandomPosition();
		// Casts from the target along its velocity and uses the first MainCamera-tagged hit in the
		// returned array.
		RaycastHit2D[] hits = Physics2D.RaycastAll(target.transform.position, vVelocity.normalized);
		foreach(RaycastHit2D hit in hits)
		{
			if (hit.collider.tag == "MainCamera")
			{
				// A hit beyond the horizontal half-extent lies on a side edge, so the spread is
				// vertical (±5); otherwise it lies on the top or bottom and the spread is
				// horizontal (±10).
				if (Mathf.Abs(hit.point.x - Camera.main.transform.position.x) >= camHalfX)
					return new Vector3(hit.point.x, hit.point.y + Random.Range(-5f, 5f));
				else
					return new Vector3(hit.point.x + Random.Range(-10f, 10f), hit.point.y);
			}
		}

		// When no camera collider is hit, the random position computed first is used.
		return vDefault;
	}

	Vector3 getRandomPosition()
	{
		Vector3 vTmp = Camera.main.transform.position;

		// Picks the top/bottom or left/right edges with equal odds; the float range includes its
		// max, so camHalfX 10 gives an x offset in [-10, 11].
		if (Utils.RandomBoolean())
		{
			vTmp.x += Random.Range(-camHalfX, camHalfX + 1);
			vTmp.y += camHalfY * Utils.RandomDirection();
		}
		else
		{
			vTmp.x += camHalfX * Utils.RandomDirection();
			vTmp.y += Random.Range(-camHalfY, camHalfY + 1);
		}

		vTmp.z = 0f;

		return vTmp;
	}

	/// <summary>
	/// Marks the spawner in the editor with a cyan sphere of radius 1.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawSphere(transform.position, 1);
	}
}
