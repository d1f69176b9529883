/*
 * A plain base behaviour that an Enemy owns and drives. Start must run first, to cache the
 * renderer, body, animator and game logic. A bullet hit plays the Explode animation, counts one
 * kill and returns 1, and later hits return 0. Touching the player ends the game. Once the
 * animator reaches Dead, Update destroys the object.
 */
using UnityEngine;

public class EnemyBehaviour {

    protected GameObject gameObject;
    protected Enemy enemy;
    public GameLogicStub logic;

    public Rigidbody2D rigidBody = null;
    public SpriteRenderer renderer = null;

    protected Animator animator = null;
    protected bool endAnimTriggered = false;

	protected bool destroyed = false;

    public EnemyBehaviour (Enemy enemy)
    {
        this.enemy = enemy;
        this.gameObject = enemy.gameObject;
    }

    virtual public void Start ()
    {
        renderer = gameObject.GetComponent<SpriteRenderer>();
        logic = Object.FindObjectOfType<GameLogicStub>();
        rigidBody = gameObject.GetComponent<Rigidbody2D>();
        animator = gameObject.GetComponent<Animator>();
    }

    virtual public void Update()
    {
        // détecter la mort ici
        if (endAnimTriggered)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Dead"))
                GameObject.Destroy(gameObject);
        }
    }

    virtual public void FixedUpdate()
    {
    }

    virtual public int OnBulletTouch ()
    {
        // The destroyed flag makes repeat hits, such as those from chained explosions, count
        // nothing.
        if (destroyed)
            return 0;
        triggerAnim ();
        logic.KilledPlusPlus ();
        destroyed = true;
        return 1;
    }

    virtual public void OnPlayerTouch ()
    {
        logic.EndGame ();
    }

    protected void triggerAnim ()
    {
        renderer.color = Color.white;
        removeColliders ();
        animator.SetTrigger("Explode");
        endAnimTriggered = true;
    }

    /// <summary>
    /// A kinematic body is no longer pushed by physics, and the ignored pairs let the dying enemy
    /// stop touching the player; nothing is ignored when no Player-tagged object exists.
    /// </summary>
    protected void removeColliders ()
    {
        CircleCollider2D[] colliders = gameObject.GetComponents<CircleCollider2D> ();
        rigidBody.isKinematic = true;
        GameObject objPlayer = GameObject.FindGameObjectWithTag ("Player");
        if (objPlayer != null) 
        {
            Collider2D player = objPlayer.GetComponent<Collider2D> ();
            foreach (CircleCollider2D collider in colliders) {
                Physics2D.IgnoreCollision (player, collider);
            }
        }
    }

}
