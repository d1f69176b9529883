/*
 * An enemy that, when shot, also hits every Enemy-tagged collider within a random explodeRange and
 * returns the total number destroyed. Other exploders in range chain further.
 */
using UnityEngine;

public class ExplodingEnemyBehaviour : EnemyBehaviour {

	public float explodeRange;

    public ExplodingEnemyBehaviour (Enemy enemy) : base (enemy) {}

    override public void Start () 
	{
        base.Start ();
		explodeRange = Random.Range(enemy.exMinExplodeRange, enemy.exMaxExplodeRange);
		renderer.color = enemy.exColor;
	}
	
    override public int OnBulletTouch ()
    {
        // The base has already set destroyed, so a 0 here, or this enemy showing up in its own
        // overlap, adds nothing and ends loops.
        if (base.OnBulletTouch () == 0)
            return 0;

        int count = 1;

        destroyed = true;

        Collider2D[] triggers = Physics2D.OverlapCircleAll(new Vector2(gameObject.transform.position.x, 
                                        gameObject.transform.position.y), explodeRange);
        foreach (Collider2D trigger in triggers)
        {
            if (trigger.tag == "Enemy") {
                count += trigger.gameObject.GetComponent<Enemy> ().OnBulletTouch ();
            }

        }

        return count;
    }
}
