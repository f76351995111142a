/*
 * Shifts a background layer from its start local position by the parent's world position, scaled
 * by the scroll speeds, for parallax.
 */
using UnityEngine;

public class BGParallax : MonoBehaviour{
    public float scrollSpeedX;
    public float scrollSpeedY;
    public float tileSizeX;
    public float tileSizeY;
    private Vector3 startPosition;
    
    void Start (){
        startPosition = transform.localPosition;
    }
    
    void Update (){
			float posXCall = transform.parent.transform.position.x;
			float posYCall = transform.parent.transform.position.y-90.0f;
			// Repeat wraps into [0, tileSizeX); e.g. speed 0.5, parent x 30, tile 10 gives -15,
			// wrapped to 5.
			float posX = Mathf.Repeat(-scrollSpeedX * posXCall, tileSizeX);
			// Height counts from 90 and is clamped to 0..tileSizeY, so the vertical shift holds
			// still outside that band.
			float posY = -scrollSpeedY * Mathf.Clamp(posYCall, 0.0f, tileSizeY);
			transform.localPosition = startPosition + new Vector3(posX, posY, 0);
    }
}
