/*
 * Holds an enemy's tuning values and forwards its frame, bullet and player events to the
 * EnemyBehaviour given by SetBehaviour; until then, Update and FixedUpdate do nothing. Movement
 * heads straight at the target: each OnPulse message restores the speed picked at setup, and each
 * physics step takes speedDecrease off it.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	[Header("References")]
	public GameObject target;
	public EnemyBehaviour behaviour;

	// Speed

	[Header("Speed")]
	public float speedMin = 4;
	public float speedMax = 10;
	public float speedDecrease = 0.2f;
	private float speed;
	private float currentSpeed = 0;

	public int framesUntilDestroy = 10;
	private int framesSinceLastVisible;
	
	[Header("Exploding behavior")]
	public Color exColor = Color.red;
	public float exMinExplodeRange = 2;
	public float exMaxExplodeRange = 3;
	
	[Header("Friendly behavior")]
	public int fbCountDownInterval = 20;
	public float fbMinExplodeRange = 4;
	public float fbMaxExplodeRange = 5;
	public Color fbColor = Color.blue;

	[Header("Bubble behavior")]
	public float bbMult = 5;
	public Color bbColor = Color.green;
	public int bbFramesBeforeDestroy = 10;

    // Update is called once per frame
    void Update () {
        if (behaviour == null)
            return ;
        
        // Off-screen enemies are removed after framesUntilDestroy consecutive unseen frames.
        behaviour.Update();
        if (behaviour.renderer.isVisible)
            framesSinceLastVisible = 0;
        else if (++framesSinceLastVisible >= framesUntilDestroy)
            Destroy(gameObject);
    }
    void FixedUpdate () {
        if (behaviour == null)
            return ;
        behaviour.FixedUpdate();
        behaviour.rigidBody.velocity = currentSpeed * GetDirection();

		// Example: a current speed of 4.1 with decrease 0.2 stops shrinking at 0.1, because 0.1 is
		// below 0.2, so a slow drift remains.
		if (currentSpeed >= speedDecrease)
			currentSpeed -= speedDecrease;
    }

	void OnPulse()
	{
		currentSpeed = speed;
	}
	
	public void SetBehaviour (EnemyBehaviour b)
	{
		name = "en-" + b.GetType().Name;
        behaviour = b;
        behaviour.Start();
		// Flattens z to 0. The next FixedUpdate overwrites this initial velocity with
		// currentSpeed, which stays 0 until the first OnPulse.
		Vector3 position = transform.position;
		position.z = 0;
		transform.position = position;
		speed = Random.Range(speedMin, speedMax);
		behaviour.rigidBody.velocity = speed * GetDirection();
	}

    public Vector2 GetDirection ()
    {
        return (target.transform.position - transform.position).normalized;
    }

	public int OnBulletTouch ()
	{
		return behaviour.OnBulletTouch ();
	}

	public void OnPlayerTouch()
	{
		behaviour.OnPlayerTouch();
	}
}
