/*
 * An enemy variant that, when shot, plays its death animation and swells its circle colliders by
 * the enemy's bubble multiplier, without calling the kill counter. It also stops colliding with
 * the player.
 */
using UnityEngine;

public class BubblingEnemyBehaviour : EnemyBehaviour {

    public BubblingEnemyBehaviour(Enemy enemy) : base(enemy) {}

	public override void Start () {
        base.Start ();
        renderer.color = enemy.bbColor;
    }

    /// <summary>
    /// Replaces the empty base physics step; once the animator reaches the Dead state after
    /// triggerAnim, the object is destroyed.
    /// </summary>
    public override void FixedUpdate () {
        if (endAnimTriggered)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Dead"))
                GameObject.Destroy(gameObject);
        }
    }


    public override int OnBulletTouch ()
	{
        if (destroyed)
            return 0;
        destroyed = true;
        triggerAnim ();

        // Grows each collider radius so the dying bubble blocks more space; e.g. radius 0.5 with
        // bbMult 5 becomes 2.5.
        CircleCollider2D[] colliders = gameObject.GetComponents<CircleCollider2D> ();
		rigidBody.isKinematic = true;
		GameObject objPlayer = GameObject.FindGameObjectWithTag ("Player");
		if (objPlayer != null) 
		{
			Collider2D player = objPlayer.GetComponent<Collider2D> ();
			foreach (CircleCollider2D collider in colliders) {
				collider.radius = collider.radius * enemy.bbMult;
				Physics2D.IgnoreCollision (player, collider);
			}
		}

        // Returning 1 still counts this enemy toward the bullet's multi-kill tally.
        return 1;
    }
}
