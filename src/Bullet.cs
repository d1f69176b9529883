/*
 * A fired projectile. On hitting an Enemy-tagged collider, it moves that enemy to the
 * DestroyedEnemy layer, plays its sound, asks how many enemies died, reports that count as a
 * multi-kill and removes itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    Renderer r;
    GameLogicStub logic;

    // Use this for initialization
    void Start () {
        r = gameObject.GetComponent<Renderer>();
        logic = FindObjectOfType<GameLogicStub>();
    }

    void OnCollisionEnter2D (Collision2D collision) {
        if (collision.collider.tag == "Enemy") {
            collision.collider.gameObject.layer = LayerMask.NameToLayer("DestroyedEnemy");
            collision.collider.GetComponent<AudioSource> ().Play ();
            int count = collision.collider.gameObject.GetComponent<Enemy>().OnBulletTouch();
            logic.KilledAtOnce(count);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// A bullet that is no longer rendered by any camera is discarded.
    /// </summary>
    void FixedUpdate () {
        if (!r.isVisible)
            Destroy(gameObject);
    }
}
