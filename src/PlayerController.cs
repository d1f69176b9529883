/*
 * Moves the player from the movement axes, turns it to face the mouse, and fires bullets while the
 * game runs and ammo remains. A bullet aims at the mouse unless the HorizontalR or VerticalR axis
 * goes past 0.1, in which case it follows that stick. Touching an enemy forwards to that enemy's
 * behaviour, a collectible adds ammo, and a tutorial dot notifies the panel controller.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

    public GameObject bullet;

    public float bulletSpeed = 10;
    public int nbBullet = 5;
    public int bulletsByCollect = 3;

    public float speed;
    public AudioSource shootSound;
    public AudioSource collectSound;
    public AudioSource getKilledSound;

    private Rigidbody2D rb2d;
    private GameLogicStub logic;
    private TextMesh bulletCounter;
    private Animator animator;

    private float movex, movey;
    
    // Use this for initialization
    void Start () {
        rb2d = GetComponent<Rigidbody2D>();
        bulletCounter = GetComponentInChildren<TextMesh> ();
        logic = FindObjectOfType<GameLogicStub>();
        bulletCounter.text = string.Empty + nbBullet;
    }
	
	void FixedUpdate()
	{
		movex = Input.GetAxis("Horizontal");
		movey = Input.GetAxis("Vertical");

        rb2d.velocity = new Vector2(movex * speed, movey * speed);
    }


	private void updateBulletCounter()
    {
        // An empty counter means no bullets are left.
        if (nbBullet == 0)
            bulletCounter.text = string.Empty;
        else
            bulletCounter.text = string.Empty + nbBullet;
    }

    // Update is called once per frame
    void Update () {
        Vector3 zBullet = new Vector3(0, 0, -1);
        Vector3 tomouse = Input.mousePosition;
        // ScreenToWorldPoint reads z as the distance from the camera; here that distance is the
        // player's z.
        tomouse.z = transform.position.z;
        Vector3 direction = Camera.main.ScreenToWorldPoint(tomouse);
        transform.LookAt(new Vector3(direction.x, direction.y));
        // Keeps only a negated z rotation, so the sprite turns within the 2D plane.
        transform.eulerAngles = new Vector3(0, 0, -transform.eulerAngles.z);

        if (logic.IsRunning && Input.GetButtonDown("Fire1") && nbBullet > 0)
        {
            // Clicks within 50 pixels of the bottom-right corner fire nothing and spend no ammo.
            if (Input.mousePosition.x > Screen.width-50 && Input.mousePosition.y < 50)
            {}
            else
            {
                nbBullet --;
                updateBulletCounter ();
                GameObject bllt = Instantiate(bullet, transform.position, transform.rotation);
                Rigidbody2D rb2dBullet = bllt.GetComponent<Rigidbody2D>();
                
                float bX = Input.GetAxis("HorizontalR");
                float bY = Input.GetAxis("VerticalR");

                shootSound.Play();

                // A stick within 0.1 on both axes counts as idle, so the bullet aims at the mouse.
                if (Mathf.Abs(bX)<0.1f && Mathf.Abs(bY)<0.1f) 
                {
                    bllt.transform.LookAt(direction, zBullet);
                    // Normalises only the x,y part of forward, so the planar speed equals
                    // bulletSpeed; e.g. forward (0.6, 0.6, 0.53) has a planar length of about
                    // 0.85.
                    float mforce = Mathf.Sqrt(bllt.transform.forward.x*bllt.transform.forward.x 
                                           +bllt.transform.forward.y*bllt.transform.forward.y);
                    rb2dBullet.velocity = new Vector3(bllt.transform.forward.x / mforce 
                                           ,bllt.transform.forward.y / mforce, 0)*bulletSpeed;
                    bllt.transform.eulerAngles = new Vector3(0, 0, -bllt.transform.eulerAngles.z);
                }
                else{
                    float mforce = Mathf.Sqrt(bX*bX+bY*bY);
                    // Example: bX 0.3 and bY -0.4 have length 0.5, which gives velocity (0.6, 0.8)
                    // times bulletSpeed; the sprite angle is atan2 of the same vector.
                    rb2dBullet.velocity = new Vector3(bX / mforce, -bY / mforce, 0)*bulletSpeed;
                    bllt.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(-bY, bX) * Mathf.Rad2Deg);
                }

                // Stops the new bullet from colliding with the player that fired it.
                Physics2D.IgnoreCollision(bllt.GetComponent<Collider2D> (), GetComponent<Collider2D> ());
            }
        }
    }
    
    void OnCollisionEnter2D (Collision2D collision)
    {
        if (collision.collider.tag == "Enemy") {
            Enemy enemy = collision.collider.GetComponent<Enemy> ();
            if (enemy)
				enemy.OnPlayerTouch ();
		}
        else if (collision.collider.tag == "Collectible") {
            // The tagged collider belongs to a child, so the whole parent object is destroyed.
            Destroy(collision.collider.transform.parent.gameObject);
            collectSound.Play();
            nbBullet += bulletsByCollect;
            updateBulletCounter();
        }
        else if (collision.collider.tag == "Dot") {
            // The tutorial's dot is taken away, so it is touched once.
            Destroy(collision.collider.gameObject);
            FindObjectOfType<Panel2Controller>().DotTouched();
        }

    }
}
