/*
 * Detaches from its parent, rises 4 world units over 0.8 seconds with DOTween, then destroys
 * itself.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 获得水晶  掉落效果
/// </summary>
public class Item : MonoBehaviour
{

    public void DropDown()
    {
        transform.SetParent(null);
        transform.DOMoveY(transform.position.y + 4, 0.8f).onComplete = () =>
        {
            Destroy(gameObject);
        };
    }
}
