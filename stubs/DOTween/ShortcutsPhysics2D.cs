// Stands in for DOTween's Physics2D module: moves a Rigidbody2D along x through MovePosition.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModulePhysics2D
    {
        public static Tween DOMoveX(this Rigidbody2D target, float endValue, float duration) =>
            new Tweener<float>(() => target.position.x, x => target.MovePosition(new Vector2(x, target.position.y)), endValue, duration,
                TweenManager.Lerp, target);
    }
}
