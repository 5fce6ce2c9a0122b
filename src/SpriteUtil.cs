/*
 * Swaps an object's sprite for one made from the whole texture with a centered pivot, then sets
 * the scale and fits any BoxCollider2D to the new sprite.
 */
using UnityEngine;

public class SpriteUtil
{
    public SpriteUtil()
    {
    }

    public static void changeSpriteTexture( GameObject obj, Texture2D texture, Vector3 scale )
    {
        SpriteRenderer spriteR = obj.GetComponent< SpriteRenderer>( );
        var rect = new Rect( 0, 0, texture.width, texture.height );

        Sprite sprite = Sprite.Create( texture, rect, new Vector2( 0.5f, 0.5f ) );
        spriteR.sprite = sprite;
        obj.transform.localScale = scale;
        BoxCollider2D box = obj.GetComponent< BoxCollider2D>( );
        if ( box != null ) {
            // Size in local units is pixels divided by pixels per unit, so a 200x100 texture at
            // 100 gives 2x1.
            box.size = new Vector2( texture.width /sprite.pixelsPerUnit, texture.height /sprite.pixelsPerUnit);
        }
    }
}
