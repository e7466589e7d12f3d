/*
 * Moves the main camera toward the player on each physics step and refuses any step that would
 * carry the view past the four bounds stored in m_AirWallPos. The lerp rate eases between an inner
 * and an outer value. Awake registers handlers through which other code drives the camera with
 * DOTween moves and size tweens; these set Performance or clear IsFollow, so FixedUpdate stops
 * chasing and ChangeSize stops nudging. Size is always written to SettingMgr.Instance.Size, and
 * ChangeSize copies it to the camera every FixedUpdate. The bounds are set only by
 * CreateTempAirWall.
 */
using System;
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// 相机跟随
/// </summary>
public class CameraFollow : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so a second instance would overwrite it.
    /// </summary>
    public static CameraFollow Instance;
    /// <summary>
    /// Kept so that OnDestroy can kill tweens still moving this transform or writing SettingMgr
    /// size: 1 is CameraMoveEvent, 2 is CameraSize, 3 is CameraFocus, 4 and 5 are Focus, 6 and 8
    /// are Focus1, and 7 is AdjustFov.
    /// </summary>
    private Tween m_Tween1;
    private Tween m_Tween2;
    private Tween m_Tween3;
    private Tween m_Tween4;
    private Tween m_Tween5;
    private Tween m_Tween6;
    private Tween m_Tween7;
    private Tween m_Tween8;
    private Tween m_CameraMoveTween;
    private Tween m_Tween9;
    private Tween m_Tween10;

    /// <summary>
    /// While true, following and ChangeSize's nudging stop, but the size is still applied to the
    /// camera.
    /// </summary>
    public bool PageShow;

    /// <summary>
    /// World units per second that ChangeSize shifts the camera on each axis, scaled by
    /// fixedDeltaTime.
    /// </summary>
    [Header("相机反方向移动的速度")]
    public float speed1;

    public Vector2 FovRange;

    /// <summary>
    /// Writing this field directly skips the smoothing reset done by the IsFollow setter.
    /// </summary>
    public bool m_IsFollow;

    /// <summary>
    /// Added to the player position to get the follow target, and the z is ignored because the
    /// camera keeps its own depth.
    /// </summary>
    public Vector3 FollowOffset;

    /// <summary>
    /// Full width and height of the dead zone, compared against half of each value: with (4,2),
    /// outer mode starts past 2 units horizontally or 1 unit vertically.
    /// </summary>
    public Vector2 InnerRange;

    /// <summary>
    /// The smoothing values are time constants, with lerp factor fixedDeltaTime / smooth, so a
    /// smaller value follows faster and zero must be avoided.
    /// </summary>
    public float InnerSmooth;

    public float OuterSmooth;

    public float SmoothAcceSpeed;

    /// <summary>
    /// Hysteresis: once in outer mode, following continues until both offsets drop below these full
    /// values.
    /// </summary>
    public Vector2 MinRange;

    [SerializeField]
    bool m_IsOuter;

    public float m_SmoothSpeed;

    public bool m_Performance;
    /// <summary>
    /// Size saved by Focus so that it can be tweened back later.
    /// </summary>
    float oldFov;
    /// <summary>
    /// x is the top wall y, y is the bottom wall y, z is the left wall x and w is the right wall x.
    /// </summary>
    Vector4 m_AirWallPos;
    GameObject m_TempAirWall;

    private void Awake()
    {
        Instance = this;
        EventMgr.RegisterEvent(EventName.SetCameraOffsetY, SetCameraOffsetY);
        EventMgr.RegisterEvent(EventName.CameraMove, CameraMoveEvent);
        EventMgr.RegisterEvent(EventName.CameraSize, CameraSize);
        EventMgr.RegisterEvent(EventName.CameraFocus, CameraFocus);
        EventMgr.RegisterEvent(EventName.CameraFollow, CameraFollowEvent);
        EventMgr.RegisterEvent(EventName.CreateTempAirWall, CreateTempAirWall);
        EventMgr.RegisterEvent(EventName.CameraShake, CameraShake);
    }

    private object SetCameraOffsetY(object[] arg)
    {
        // Only y changes, parsed from arg[1]; x is kept and z is zeroed.
        FollowOffset = new Vector3(FollowOffset.x,ToolFun.TortabexToFloat(arg[1].ToString()) ,0);
        return null;
    }

    private object CameraShake(object[] arg)
    {
        // arg[1] must name an EnumCameraShakeData member, or Enum.Parse throws.
        CameraShakeMgr.SetVibration((EnumCameraShakeData)Enum.Parse(typeof(EnumCameraShakeData),arg[1].ToString()));
        return null;
    }

    private void OnDestroy()
    {
        Instance = null;
        EventMgr.UnRegisterEvent(EventName.CameraMove, CameraMoveEvent);
        EventMgr.UnRegisterEvent(EventName.CameraSize, CameraSize);
        EventMgr.UnRegisterEvent(EventName.CameraFocus, CameraFocus);
        EventMgr.UnRegisterEvent(EventName.CameraFollow, CameraFollowEvent);
        EventMgr.UnRegisterEvent(EventName.CreateTempAirWall, CreateTempAirWall);
        EventMgr.UnRegisterEvent(EventName.CameraShake, CameraShake);
        m_Tween1.Kill();
        m_Tween2.Kill();
        m_Tween3.Kill();
        m_Tween4.Kill();
        m_Tween5.Kill();
        m_Tween6.Kill();
        m_Tween7.Kill();
        m_Tween8.Kill();
        m_Tween9.Kill();
        m_Tween10.Kill();
        m_CameraMoveTween.Kill();
    }

    private object CameraFollowEvent(object[] arg)
    {
        // Clearing Performance here lets ChangeSize resume bounding after a scripted sequence.
        IsFollow = true;
        Performance = false;
        return null;
    }

    public bool IsFollow
    {
        set
        {
            if (m_IsFollow != value)
            {
                // Each real change restarts the ramp from InnerSmooth.
                m_SmoothSpeed = InnerSmooth;
            }

            m_IsFollow = value;
        }
        get { return m_IsFollow; }
    }

    private void FixedUpdate()
    {
        if (IsFollow && Player.Instance && !PageShow)
        {
            // The offset is camera minus FollowOffset minus player, so it is zero when the camera
            // sits exactly on the target.
            if (Mathf.Abs(transform.position.x - FollowOffset.x - Player.Transform.position.x) > InnerRange.x / 2 || Mathf.Abs(transform.position.y - FollowOffset.y - Player.Transform.position.y) > InnerRange.y / 2)
            {
                m_IsOuter = true;
                // The clamp's upper bound is OuterSmooth, so a value above it snaps there in one
                // step: 0.5 minus 0.02 gives 0.48, which is clamped to OuterSmooth 0.2. Only rises
                // are gradual, e.g. from 0.1 by 0.02 per step it reaches 0.2 after 5 steps.
                if (m_SmoothSpeed > OuterSmooth)
                {
                    m_SmoothSpeed = Mathf.Clamp(m_SmoothSpeed - SmoothAcceSpeed * Time.fixedDeltaTime, 0, OuterSmooth);
                }
                else if (m_SmoothSpeed != OuterSmooth)
                {
                    m_SmoothSpeed = Mathf.Clamp(m_SmoothSpeed + SmoothAcceSpeed * Time.fixedDeltaTime, 0, OuterSmooth);
                }

                Follow(m_SmoothSpeed);
            }
            else if (m_IsOuter)
            {
                if (m_SmoothSpeed > InnerSmooth)
                {
                    m_SmoothSpeed = Mathf.Clamp(m_SmoothSpeed - SmoothAcceSpeed * Time.fixedDeltaTime, 0, InnerSmooth);
                }
                else if (m_SmoothSpeed != InnerSmooth)
                {
                    m_SmoothSpeed = Mathf.Clamp(m_SmoothSpeed + SmoothAcceSpeed * Time.fixedDeltaTime, 0, InnerSmooth);
                }

                Follow(m_SmoothSpeed);
                // Checked after the move, so the step that closes the gap is the last one in outer
                // mode.
                if (Mathf.Abs(transform.position.x - FollowOffset.x - Player.Transform.position.x) < MinRange.x && Mathf.Abs(transform.position.y - FollowOffset.y - Player.Transform.position.y) < MinRange.y)
                {
                    m_IsOuter = false;
                }
            }
        }

        // Runs whether or not following is on, so size tweens still reach the camera. Called with
        // SettingMgr's own size, ChangeSize skips its growing branch.
        ChangeSize(SettingMgr.Instance.Size);
    }

    void Follow(float smooth)
    {
        Vector3 target = Player.Transform.position + FollowOffset;
        
        // The lerp factor is fixedDeltaTime / smooth, so 0.02 / 0.2 covers 10% of the remaining
        // distance per step, and a smooth below fixedDeltaTime reaches the target at once.
        Vector3 pos = Vector3.Lerp(transform.position, new Vector3(target.x, target.y, transform.position.z), Time.fixedDeltaTime / smooth);
        
        // Projects each wall line into the viewport; only the axis matching that wall is read
        // below.
        Vector3 temp = Camera.main.WorldToViewportPoint(new Vector3(0, m_AirWallPos.x, 0));
        Vector3 temp1 = Camera.main.WorldToViewportPoint(new Vector3(0, m_AirWallPos.y, 0));
        Vector3 temp2 = Camera.main.WorldToViewportPoint(new Vector3(m_AirWallPos.z, 0, 0));
        Vector3 temp3 = Camera.main.WorldToViewportPoint(new Vector3(m_AirWallPos.w, 0, 0));
        
        float x = 0;
        // A visible right wall (viewport x < 1) blocks rightward steps, and a visible left wall (x
        // > 0) blocks leftward ones, while steps away from a wall still pass.
        if (pos.x - transform.position.x > 0 && temp3.x < 1)
        {
            x = transform.position.x;
        }
        else if (pos.x - transform.position.x < 0 && temp2.x > 0)
        {
            x = transform.position.x;
        }
        else
        {
            x = pos.x;
        }

        // The vertical check uses 0.05 margins: upward steps stop while the top wall is below
        // 1.05, and downward steps stop while the bottom wall is above 0.05.
        float y = (pos.y - transform.position.y > 0 && temp.y < 1.05) || (pos.y - transform.position.y < 0 && temp1.y > 0.05)
            ? transform.position.y
            : pos.y;
        
        transform.position = new Vector3(x, y, transform.position.z);
    }

    public bool Performance
    {
        get
        {
            return m_Performance;
        }
        set
        {
            m_Performance = value;
        }
    }

    /// <summary>
    /// Bounding is skipped while a scripted sequence runs or PageShow is set.
    /// </summary>
    public void ChangeSize(float newSize)
    {
        if (!Performance && !PageShow)
        {
            Vector3 temp = Camera.main.WorldToViewportPoint(new Vector3(0, m_AirWallPos.x, 0));

            Vector3 temp1 = Camera.main.WorldToViewportPoint(new Vector3(0, m_AirWallPos.y, 0));
            Vector3 temp2 = Camera.main.WorldToViewportPoint(new Vector3(m_AirWallPos.z, 0, 0));
            Vector3 temp3 = Camera.main.WorldToViewportPoint(new Vector3(m_AirWallPos.w, 0, 0));

            // Taken only when the requested size is larger than the stored one. The camera is then
            // pushed away from each wall already inside the view, e.g. right when the left wall's
            // viewport x is above 0.
            if (SettingMgr.Instance.Size < newSize)
            {
                if (temp2.x > 0)
                {
                    transform.position += new Vector3(speed1 * Time.fixedDeltaTime, 0, 0);
                }

                if (temp3.x < 1)
                {
                    transform.position += new Vector3(-speed1 * Time.fixedDeltaTime, 0, 0);
                }

                if (temp.y < 1)
                {
                    transform.position += new Vector3(0, -speed1 * Time.fixedDeltaTime, 0);
                }

                if (temp1.y > 0)
                {
                    transform.position += new Vector3(0, speed1 * Time.fixedDeltaTime, 0);
                }
            }
            else if (Player.Instance != null)
            {
                // Otherwise the camera drifts toward a player who is off screen, at speed1 per
                // second on each axis outside the 0 to 1 viewport range.
                Vector3 temp4 = Camera.main.WorldToViewportPoint(Player.Transform.position);
                if (temp4.x < 0)
                {
                    transform.position += new Vector3(-speed1 * Time.fixedDeltaTime, 0, 0);
                }

                if (temp4.x > 1)
                {
                    transform.position += new Vector3(speed1 * Time.fixedDeltaTime, 0, 0);
                }

                if (temp4.y > 1)
                {
                    transform.position += new Vector3(0, speed1 * Time.fixedDeltaTime, 0);
                }

                if (temp4.y < 0)
                {
                    transform.position += new Vector3(0, -speed1 * Time.fixedDeltaTime, 0);
                }
            }
        }

        // Applied even when bounding was skipped.
        Camera.main.orthographicSize = newSize;
    }

    /// <summary>
    /// Argument layouts, with arg[0] unread: 4 gives x, y, time; 5 adds an ease name; 6 gives
    /// fromX, fromY, toX, toY, time; 7 adds an ease name. Following stays off until a CameraFollow
    /// event.
    /// </summary>
    private object CameraMoveEvent(object[] arg)
    {
        IsFollow = false;
        Performance = true;
        //根据不同的参数个数来做出不同的反馈,目前最后一个参数暂定为缓动参数
        Ease ease = arg.Length == 4 || arg.Length == 6 ? Ease.Linear : (arg.Length == 5 ? (Ease)Enum.Parse(typeof(Ease), arg[4].ToString()) : (Ease)Enum.Parse(typeof(Ease), arg[6].ToString()));

        if (arg.Length > 5)
        {
            // Snaps to the start point before tweening to the end point.
            transform.position = new Vector3(this.ParseFloat(arg[1]),this.ParseFloat(arg[2]),transform.position.z);
            m_Tween1 = transform.DOMove(new Vector3(this.ParseFloat(arg[3]),this.ParseFloat(arg[4]),transform.position.z), this.ParseFloat(arg[5])).SetEase(ease);
            m_Tween1.onComplete += () =>
            {
            };
        }
        else
        {
            m_Tween1 = transform.DOMove(new Vector3(this.ParseFloat(arg[1]),this.ParseFloat(arg[2]),transform.position.z), this.ParseFloat(arg[3]))
                .SetEase(ease);
            m_Tween1.onComplete += () =>
            {
            };
        }

        return null;
    }

    private object CameraSize(object[] arg)
    {
        Performance = true;

        // Tweens the stored size to arg[1] over arg[2] seconds, and ChangeSize applies it to the
        // camera. Following is left as it is, but bounding stays off until Performance is cleared.
        m_Tween2 = DOTween.To(() => { return SettingMgr.Instance.Size; }, x =>
        {
            SettingMgr.Instance.Size = x;
        }, this.ParseFloat(arg[1]), this.ParseFloat(arg[2]))
            .SetEase(Ease.Linear);
        m_Tween2.onComplete += () =>
        {
        };
        return null;
    }

    private object CameraFocus(object[] arg)
    {
        // Remembered so the completion callback can restore following only if it was on.
        bool wasFollow = IsFollow;
        IsFollow = false;
        Performance = true;
        EnumTargetId targetId = DataMgr.TargetIdDic[arg[1].ToString()];
        // Takes the transform at the top of the target's stack, looked up through the name in
        // arg[1].
        Transform trans = TargetBuffer.TargetTransStack[targetId].Peek();
        m_Tween3 = transform.DOMove(trans.position.SetZ(transform.position.z), this.ParseFloat(arg[2]))
            .SetEase(Ease.Linear);
        m_Tween3.onComplete += () =>
        {
            if (wasFollow)
            {
                IsFollow = true;
            }
            Performance = false;
        };
        return null;
    }

    public async void Focus(Transform target, float targetFov, float time, bool isFollow)
    {
        IsFollow = false;
        Performance = true;
        // The move takes half of time while the size tweens over all of it: with time 2 the move
        // ends at 1 s and the zoom at 2 s.
        m_Tween4 = transform.DOMove(new Vector3(target.position.x,target.position.y,transform.position.z),time * 0.5f).SetEase(Ease.Linear);

        // A targetFov of 0 means keep the size, so the tween goes to oldFov, the value saved by an
        // earlier call.
        if (targetFov != 0)
        {
            oldFov = Camera.main.orthographicSize;
        }

        m_Tween5 = DOTween.To(() => { return SettingMgr.Instance.Size; }, x =>
        {
            SettingMgr.Instance.Size = x;
        }, targetFov != 0 ? targetFov: oldFov, time)
            .SetEase(Ease.Linear);

        if (isFollow)
        {
            // Task.Delay counts real time, so Time.timeScale does not stretch this wait.
            await Task.Delay((int)((time) * 1000));
            IsFollow = true;
            Performance = false;
        }
    }

    /// <summary>
    /// Phases with enter 1, stay 2, exit 0.5: move and zoom over 1 s, hold until 3 s, zoom back
    /// over 0.5 s, then follow again at 3.5 s. With stay -1 the camera stays in scripted mode.
    /// </summary>
    public async void Focus(Vector3 pos, float targetFov, float enter, float stay = -1, float exit = -1)
    {
        Performance = true;
        IsFollow = false;
        m_Tween4 = transform.DOMove(new Vector3(pos.x,pos.y,transform.position.z),enter).SetEase(Ease.Linear);

        oldFov = SettingMgr.Instance.Size;
        m_Tween5 = DOTween.To(() =>
        {
            return SettingMgr.Instance.Size;
        }, x =>
        {
            SettingMgr.Instance.Size = x;
        }, targetFov, enter).SetEase(Ease.Linear);

        if (stay != -1)
        {
            await Task.Delay((int) ((enter + stay) * 1000));

            // Killed first so the enter tween cannot fight the exit tween over the stored size.
            m_Tween5.Kill();
            m_Tween5 = DOTween.To(() =>
            {
                return SettingMgr.Instance.Size;
            }, x =>
            {
                SettingMgr.Instance.Size = x;
            }, oldFov, exit).SetEase(Ease.Linear);
            await Task.Delay((int) (exit * 1000));
            IsFollow = true;
            Performance = false;
        }
    }

    /// <summary>
    /// Same phases as Focus, but following resumes when the exit zoom starts. Separate tween fields
    /// keep it from killing Focus's tweens.
    /// </summary>
    public async void Focus1(Vector3 pos, float targetFov, float enter, float stay = -1, float exit = -1)
    {
        Performance = true;
        IsFollow = false;
        m_Tween8 = transform.DOMove(new Vector3(pos.x,pos.y,transform.position.z),enter).SetEase(Ease.Linear);

        oldFov = SettingMgr.Instance.Size;
        m_Tween6 = DOTween.To(() =>
        {
            return SettingMgr.Instance.Size;
        }, x =>
        {
            SettingMgr.Instance.Size = x;
        }, targetFov, enter).SetEase(Ease.Linear);

        if (stay != -1)
        {
            await Task.Delay((int) ((enter + stay) * 1000));

                Performance = false;
                IsFollow = true;

            m_Tween6.Kill();
            m_Tween6 = DOTween.To(() =>
            {
                return SettingMgr.Instance.Size;
            }, x =>
            {
                SettingMgr.Instance.Size = x;
            }, oldFov, exit).SetEase(Ease.Linear);
            await Task.Delay((int) (exit * 1000));
        }
    }

    private object AdjustFov(object[] arg)
    {
        //currentValue,toValue,time
        m_Tween7 = DOTween.To(() => { return SettingMgr.Instance.Size; }, x =>
        {
            SettingMgr.Instance.Size = x;
        }, ToolFun.TortabexToFloat(arg[1].ToString()), ToolFun.TortabexToFloat(arg[2].ToString()));
        return null;
    }

    private object CameraMoveAnim(object[] arg)
    {
        IsFollow = false;

        Vector3 newPos = new Vector3(ToolFun.TortabexToFloat(arg[2].ToString()),ToolFun.TortabexToFloat(arg[3].ToString()),transform.position.z);
        // The duration is distance divided by the speed in arg[4]: 10 units at 5 takes 2 s. arg[1]
        // is unread.
        m_CameraMoveTween = transform.DOMove(newPos,Vector3.Distance(transform.position,newPos) / ToolFun.TortabexToFloat(arg[4].ToString()));

        m_CameraMoveTween.onComplete += () =>
        {
            // Following resumes on completion only when arg[5] parses to exactly 1.
            IsFollow = ToolFun.TortabexToFloat(arg[5].ToString()) == 1;
        };

        return null;
    }

    private object CreateTempAirWall(object[] arg)
    {
        int index = 0;
        // Layouts: length 1 or 2 passes a Vector4 in arg[0] or arg[1], and length 4 or 5 passes
        // four numbers starting at arg[0] or arg[1].
        if (arg.Length == 5 || arg.Length == 2)
        {
            index = 1;
        }

        if (m_TempAirWall != null)
        {
            // Only one temporary wall set exists at a time, and Unity destroys the old one at the
            // end of the frame.
            Destroy(m_TempAirWall);
        }

        m_TempAirWall = GameObject.Instantiate(SettingMgr.Instance.AirWallPrefabs);

        Vector4 param;
        if (arg.Length <= 2)
        {
            param = (Vector4)arg[index];
        }
        else
        {
            param = new Vector4(ToolFun.TortabexToFloat(arg[0 + index].ToString()),ToolFun.TortabexToFloat(arg[1 + index].ToString()),ToolFun.TortabexToFloat(arg[2 + index].ToString()),ToolFun.TortabexToFloat(arg[3 + index].ToString()));
        }
        
        // The first group sits on the bounds, the second 3.5 units outside vertically and 3
        // horizontally, and the third 5 units inside. These are local positions, while Follow
        // treats m_AirWallPos as world coordinates, so the two agree when the instance root sits
        // at the origin unscaled.
        m_TempAirWall.transform.Find("顶部空气墙").localPosition = new Vector3(0,param.x,0);
        m_TempAirWall.transform.Find("底部空气墙").localPosition = new Vector3(0,param.y,0);
        m_TempAirWall.transform.Find("左侧空气墙").localPosition = new Vector3(param.z,0,0);
        m_TempAirWall.transform.Find("右侧空气墙").localPosition = new Vector3(param.w,0,0);

        m_TempAirWall.transform.Find("顶部消弹墙").localPosition = new Vector3(0,param.x + 3.5f,0);
        m_TempAirWall.transform.Find("底部消弹墙").localPosition = new Vector3(0,param.y - 3.5f,0);
        m_TempAirWall.transform.Find("左侧消弹墙").localPosition = new Vector3(param.z - 3f,0,0);
        m_TempAirWall.transform.Find("右侧消弹墙").localPosition = new Vector3(param.w + 3f,0,0);

        m_TempAirWall.transform.Find("顶部内部触发器").localPosition = new Vector3(0,param.x - 5,0);
        m_TempAirWall.transform.Find("底部内部触发器").localPosition = new Vector3(0,param.y + 5,0);
        m_TempAirWall.transform.Find("左侧内部触发器").localPosition = new Vector3(param.z + 5,0,0);
        m_TempAirWall.transform.Find("右侧内部触发器").localPosition = new Vector3(param.w - 5,0,0);
        m_AirWallPos = param;
        return null;
    }
}
