/*
 * Swaps the sprite on the ball's effect or face child for the one loaded from
 * Texture/Shop/effectSprite or faceSprite under the given name. Each call needs that named child
 * under the ball.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    public void ReadEffect(string effectName)
    {
        transform.Find("effect").GetComponent<SpriteRenderer>().sprite = Resources.Load("Texture/Shop/effectSprite/" + effectName, typeof(Sprite)) as Sprite;
    }

    public void ReadFace(string faceName)
    {
        transform.Find("face").GetComponent<SpriteRenderer>().sprite = Resources.Load("Texture/Shop/faceSprite/" + faceName, typeof(Sprite)) as Sprite;
    }
}
