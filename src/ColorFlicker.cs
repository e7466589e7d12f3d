/*
 * Tweens a SpriteRenderer's color toward a target color with DOTween, repeating it by a loop count
 * and a loop type. When the tween finishes, it sets the color back to the one read when the tween
 * began. OnEnable looks up the renderer if none was assigned and, when AutoPlay is set, starts
 * Flicker with the inspector values. The overload takes the same settings as arguments, and Get
 * returns the existing component or adds one.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 通用类，闪烁组件  需要获取SpriteRenderer组件
/// </summary>
public class ColorFlicker : MonoBehaviour
{
    [Tooltip("物体显示后自动生效")]

    public bool AutoPlay = true;

    [Tooltip("目标颜色")]
    public Color TargetColor;

    [Tooltip("闪烁时长")]
    public float DurationTime;

    [Tooltip("循环次数")]
    public int LoopTimes;

    [Tooltip("循环模式")]
    public LoopType LoopType;

    [Tooltip("目标Render组件")]
    public SpriteRenderer Renderer;

    private void OnEnable()
    {
        if (Renderer == null)
        {
            Renderer = GetComponent<SpriteRenderer>() as SpriteRenderer;
            if (Renderer == null)
            {
                Debug.LogError("游戏物体" + gameObject.name + "没有SpriteRenderer组件");
            }
        }

        if (AutoPlay)
        {
            Flicker();
        }
    }

    public void Flicker()
    {
        //获取SpriteRenderer组件原有的color
        Color startColor = Renderer.color;

        //颜色按设定的次数和循环模式变化，结束后恢复原有颜色
        Renderer.DOColor(TargetColor, DurationTime).SetLoops(LoopTimes, LoopType).onComplete += () =>
        {
        // Runs once after all loops finish and replaces whatever color the last loop ended on with
        // the color captured before the tween started.
        Renderer.color = startColor;
        };
    }

    public void Flicker(Color targetColor, float duration, int loopTimes, LoopType loopType)
    {
        //获取SpriteRenderer组件原有的color
        Color startColor = Renderer.color;

        //颜色按设定的次数和循环模式变化，结束后恢复原有颜色
        Renderer.DOColor(targetColor, duration).SetLoops(loopTimes, loopType).onComplete += () =>
        {
        Renderer.color = startColor;
        };
    }

    public static ColorFlicker Get(GameObject go)
    {
        ColorFlicker flicker = go.GetComponent<ColorFlicker>();
        if (flicker == null)
        {
            flicker = go.AddComponent<ColorFlicker>();
        }
        return flicker;
    }
}
