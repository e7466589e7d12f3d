/*
 * Plays a list of sprites on the attached Image as a frame animation, driven by physics steps.
 * OnEnable fetches the Image and starts playback when AutoPlay is set. The public controls change
 * the frame index and the playing flag that FixedUpdate reads. Each tick adds time to an
 * accumulator and advances one frame once it passes 1/FPS, then wraps or stops at either end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UnityEngine.UI.Image))]
public class UISpriteAnimation : MonoBehaviour
{
    [FieldName("帧数")]
    public float FPS = 24;

    [FieldName("正播")]
    public bool Forward = true;

    [FieldName("图片数组")]
    public List<Sprite> SpriteFrames;

    [FieldName("自动播放")]
    public bool AutoPlay;

    [FieldName("循环")]
    public bool Loop;

    [FieldName("使用图片本身尺寸")]
    public bool SetNative;

    [FieldName("不受时间缩放影响")]
    public bool Unscaled;

    private Image m_Image;
    private float m_Delta;
    private int m_CurFrame;
    /// <summary>
    /// The value -1 marks that no real-time sample has been taken yet, so the first unscaled tick
    /// adds nothing.
    /// </summary>
    private float m_OldTime = -1;
    private bool m_IsPlaying;


    public int FrameCount
    {
        get
        {
            return SpriteFrames.Count;
        }
    }

    public void Play()
    {
        m_OldTime = -1;
        m_IsPlaying = true;
        m_CurFrame = Forward ? 0 : FrameCount - 1;
        SetSprite(m_CurFrame);
    }

    public void Stop()
    {
        m_IsPlaying = false;
        m_CurFrame = Forward ? 0 : FrameCount - 1;
        SetSprite(m_CurFrame);
    }

    public void Pause()
    {
        m_IsPlaying = false;
    }

    public void Resume()
    {
        m_IsPlaying = true;
    }

    public void PlayReverse()
    {
        // Only the direction flips: the current frame stays, and the next step moves the other
        // way.
        Forward = !Forward;
    }

    void OnEnable()
    {
        m_Image = GetComponent<Image>();
        if (AutoPlay)
        {
            Play();
        }
        else
        {
            m_IsPlaying = false;
        }
    }

    private void SetSprite(int index)
    {
        m_Image.sprite = SpriteFrames[index];
        if (SetNative)
        {
            m_Image.SetNativeSize();
        }
    }

    void Update()
    {
        // Fixed steps do not run at zero time scale, so unscaled playback ticks here instead.
        if (Unscaled && Time.timeScale == 0)
        {
            FixedUpdate();
        }
    }

    void FixedUpdate()
    {
        if (!m_IsPlaying || FrameCount == 0)
        {
            return;
        }
        // Unscaled mode measures wall-clock time between ticks instead of the scaled fixed
        // step.
        if (Unscaled)
        {
            if (m_OldTime == -1)
            {
                m_OldTime = Time.realtimeSinceStartup;
            }
            m_Delta += Time.realtimeSinceStartup - m_OldTime;
            m_OldTime = Time.realtimeSinceStartup;
        }
        else
        {
            m_Delta += Time.fixedDeltaTime;
        }
        // The accumulator is reset rather than reduced, so leftover time is dropped. At FPS 24 the
        // limit is about 0.0417 s, so with a 0.02 s fixed step the frame advances every third
        // step, about 16.7 frames per second.
        if (m_Delta > 1 / FPS)
        {
            m_Delta = 0;
            m_CurFrame = Forward ? ++m_CurFrame : --m_CurFrame;
            if (m_CurFrame >= FrameCount)
            {
                if (Loop)
                {
                    m_CurFrame = 0;
                }
                else
                {
                    // Without Loop, the index is left one past the end and the last shown sprite
                    // stays on screen.
                    m_IsPlaying = false;
                    return;
                }
            }
            else if (m_CurFrame < 0)
            {
                if (Loop)
                {
                    m_CurFrame = FrameCount - 1;
                }
                else
                {
                    m_IsPlaying = false;
                    return;
                }
            }
            SetSprite(m_CurFrame);
        }
    }
}
