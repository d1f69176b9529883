/*
 * Removes a pickup once its sprite has been off screen for framesUntilDestroy consecutive frames;
 * becoming visible again resets the count.
 */
using UnityEngine;

public class Collectible : MonoBehaviour
{
    public int framesUntilDestroy;
    private int framesSinceLastVisible;
	private SpriteRenderer spriteRenderer;

	void Start ()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	void Update()
	{
		if (spriteRenderer.isVisible)
			framesSinceLastVisible = 0;
		else if (++framesSinceLastVisible >= framesUntilDestroy)
			Destroy(gameObject);
	}
}
