/*
 * A friendly enemy whose player touch starts a blinking countdown instead of ending the game.
 * Every fbCountDownInterval frames the countdown drops and the sprite alpha toggles. At zero, it
 * explodes with a range drawn from the friendly bounds and takes nearby enemies with it.
 */
using UnityEngine;

public class FriendlyEnemyBehaviour : ExplodingEnemyBehaviour {

	// fait expoler alentours
	private bool touched = false;
	private int countdown = 0;
    private int frameCount = 0;

    public FriendlyEnemyBehaviour (Enemy enemy) : base (enemy) {}

    override public void Start () {
        base.Start ();
		explodeRange = 1;
		renderer.color = enemy.fbColor;
    }

    override public void Update () {
        base.Update ();
        if (touched) {
            if ((frameCount += 1) >= enemy.fbCountDownInterval)
            {
                countdown--;
                // With countdown 4 and interval 20, it blinks at frames 20, 40 and 60 and explodes
                // at frame 80.
                if (countdown <= 0) {
                    explodeRange = Random.Range(enemy.fbMinExplodeRange, enemy.fbMaxExplodeRange);
                    base.OnBulletTouch ();
                } else {
                    changeAlpha ();
                    frameCount = 0;
                }
            }
        }
    }

    override public void OnPlayerTouch()
    {
        if (!touched) {
			touched = true;
			countdown = 4;
			changeAlpha ();
        }
    }

    void changeAlpha ()
    {
        Color32 newColor = renderer.color;
        newColor.a = (byte) (newColor.a == 255 ? 100 : 255);
        renderer.color = newColor;
    }
}
