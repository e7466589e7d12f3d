/*
 * This component is a popup panel that shows one or more pages, each a sprite plus an optional
 * prefab, and blocks gameplay input while it is open. With Pause set it also stops time. Start
 * raises global flags and waits while NeedInit is true. It then records taught pages in save data,
 * subscribes input handlers, loads the current page and plays the show animation. Closing and
 * paging are enabled only 500 ms after that. ClearTC undoes the flags, plays the hide animation
 * and destroys the object, and OnDestroy unsubscribes everything Start subscribed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
public class TC:TortabexMono
{
    [FieldName("禁止操作")]public bool CantOprate=true;
    [FieldName("教学用的弹窗")] public bool Teach;
    [EnumName("弹窗出现音效")] public EnumAudioClip ShowClip;
    [FieldName("图片资源")] public List<string> Sprites;
    [FieldName("预制体资源")] public List<string> Prefabs;
    [FieldName("可手动关闭，选填")]public bool ClickClose;
    [FieldName("暂停，选填")]public bool Pause;
    [FieldName("缩放消失出现")]public bool Zoom=true;
    [FieldName("淡入淡出消失出现")]public bool Fade=true;
    [FieldName("显示用时")] public float ShowTime;
    [FieldName("隐藏用时")]public float HideTime;
    /// <summary>
    /// The value -1 means the popup never closes by itself. Any other value is the number of
    /// seconds before ClearTC is scheduled.
    /// </summary>
    [FieldName("显示时长，选填")]public float StayTime=-1;
    [FieldName("图片组件")]public TransImage Target;
    [FieldName("左侧指针")]
    public GameObject LeftArrow;
    [FieldName("右侧指针")]
    public GameObject RightArrow;
    [FieldName("关闭按钮，选填")]
    public TransButton CloseBtn;
    [FieldName("使用抖动")]public bool UsedShake;
    /// <summary>
    /// Zero fields in this struct fall back to built-in defaults when PageDownOrUp starts a shake.
    /// </summary>
    [Header("切换页面时的抖动数据")]public ShakeData Shake;
    [Serializable]
    public struct ShakeData
    {
        [FieldName("时长")]
        public float Duration;
        [FieldName("强度")]
        public Vector3 Strength;
        [FieldName("频率")]
        public int Vibrato;
        [FieldName("随机度")]
        public float Randomness;
        [FieldName("循环次数")]
        public int Times;
    }
    [FieldName("弹窗关闭事件")]public string CloseEventStr;

    /// <summary>
    /// Both flags stay false until Start has finished showing the popup. ClearTC clears m_CanClose,
    /// so any later close request is ignored.
    /// </summary>
    private bool m_CanChange;
    private bool m_CanClose;
    private int m_CurIndex;
    private GameObject m_Prefab;

    /// <summary>
    /// Holds the distinct page indices visited so far. When its count reaches Sprites.Count, the
    /// close button is shown.
    /// </summary>
    private List<int> m_IndexList=new List<int>();
    /// <summary>
    /// While this is true, Start polls every 10 ms before loading any page, so other code can fill
    /// the fields first.
    /// </summary>
    public bool NeedInit;
    public bool AutoShowCloseBtn;
    private List<Tween> m_Tween;
    async void Start()
    {
        DynamicPanel.Instance.ExistTC = true;
        Player.CanOpenPause = false;
        if (CantOprate)
        {
            GameManager.Instance.CanOparte = false;
        }
        if (Pause)
        {
            Time.timeScale = 0;
        }

        EventMgr.RegisterEvent(EventName.ClearTC, ClearTC);
        
        if (AutoShowCloseBtn)
        {
            CloseBtn.gameObject.SetActive(true);
        }
        while (NeedInit)
        {
            await Task.Delay(10);
        }
        // Each page gets a key of the form "sprite-prefab", with an empty prefab part when Prefabs
        // is too short or holds null. For example, Sprites [a,b] with Prefabs [p] gives "a-p" and
        // "b-". In a mini game outside an intermission, the keys go into both RockteTcs and
        // BattleTcs.
        if (Teach)
        {
            if (MiniGameMgr.Instance.Playing)
            {
                List<string> taskRoads = new List<string>();
                for (int i = 0; i < Sprites.Count; i++)
                {
                    taskRoads.Add(Sprites[i] + "-" + (Prefabs.Count - 1 < i || Prefabs[i] == null ? "" : Prefabs[i]));
                }
                taskRoads.ForEach(road =>
                {
                    if (!SaveManager.Instance.CurSave2Data.RockteTcs.Contains(road))
                    {
                        SaveManager.Instance.CurSave2Data.RockteTcs.Add(road);
                    }
                   
                });
            }
            else if (BattleManager.Instance.IsIntermission)
            {
                List<string> taskRoads = new List<string>();
                 for (int i = 0; i < Sprites.Count; i++) {
                     taskRoads.Add(Sprites[i] + "-" + (Prefabs.Count - 1 < i || Prefabs[i] == null ? "" : Prefabs[i]));
                 }
                 taskRoads.ForEach(road=>
                 {
                     if (!SaveManager.Instance.CurSave3Data.IntermissionTcs.Contains(road))
                     {
                         SaveManager.Instance.CurSave3Data.IntermissionTcs.Add(road);
                     }
                    
                 });
            }
            if (!BattleManager.Instance.IsIntermission)
            {
                List<string> taskRoads = new List<string>();
                for (int i = 0; i < Sprites.Count; i++)
                {
                    taskRoads.Add(Sprites[i] + "-" + (Prefabs.Count - 1 < i || Prefabs[i] == null ? "" : Prefabs[i]));
                }
                taskRoads.ForEach(road =>
                {
                    if (!SaveManager.Instance.CurSave3Data.BattleTcs.Contains(road))
                    {
                        SaveManager.Instance.CurSave3Data.BattleTcs.Add(road);
                    }
                   
                });
            }
            
            
        }
        // East and South both try to close. South also calls AAA, which turns to the next page
        // while the close button is hidden.
        if (ClickClose)
        {
            InputMgr.EastD+= CloseInternal;
            InputMgr.SouthD+= CloseInternal;
            InputMgr.SouthD += AAA;
        }
        // Paging input is subscribed only when there are several pages. OnDestroy checks the same
        // conditions when it unsubscribes.
        if (Sprites.Count>1)
        {
            InputMgr.HAction += PageDownOrUpInternal;
            InputMgr.HActionLong += PageDownOrUpInternal;
        }
        Target.UpdateTrans(Sprites[m_CurIndex],AssetLoadType.Temp);
        // A prefab is spawned only when Prefabs has an entry at this index that is not empty. Any
        // previous instance is destroyed first.
        if (Prefabs!=null&&(Prefabs.Count>=m_CurIndex+1))
        {
            this.DestroySafe(m_Prefab);
            if (!String.IsNullOrEmpty(Prefabs[m_CurIndex]))
            {
                print(Prefabs[m_CurIndex]);
                m_Prefab = Instantiate(await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[Prefabs[m_CurIndex]],AssetLoadType.Temp), transform.GetChild(0));
                m_Prefab.AddComponent<VideoCC>();
            }
        }

        m_IndexList.Add(m_CurIndex);
        // Child 0 is the content root. Its scale stays at zero until the show step, so nothing is
        // visible while the assets load.
        transform.GetChild(0).localScale = Vector3.zero;
        // Without fading, the popup waits 100 ms before it appears.
        if (!Fade) {
            await Task.Delay(100);
        }
        AudioMgr.PlaySound(ShowClip,AudioMgr.AudioType.Sound,true);
        if (!Zoom) {
            transform.GetChild(0).localScale = Vector3.one;
        }

        if (Zoom) {
            transform.GetChild(0).localScale = Vector3.zero;
            Tweens.Add(transform.GetChild(0).DOScale(Vector3.one, ShowTime).SetUpdate(Pause));
        }

        // The background Image fades to 0.4 alpha over 0.25 s. The tween ignores time scale when
        // time is already stopped, so it still runs during a pause.
        if (Fade) {
            Tweens.Add(GetComponent<Image>().DOFade(0.4f, 0.25f).SetUpdate(Time.timeScale == 0));
            gameObject.transform.GetChild(0).gameObject.GetOrAddComponent<PanelFade>().FadeIn(ShowTime,Pause);
        }
        // The timer gets StayTime in milliseconds, so 2.5 becomes 2500, and it fires once. When
        // paused, the unscaled timer is used so the task still fires while timeScale is 0.
        if (StayTime != -1)
        {
            if (Pause)
            {
                DelayUnscaledTasks.Add(TimeManager.Timer.AddUnscaledTimeTask((a) =>
                {
                    ClearTC(null);
                }, StayTime * 1000, TimeUnit.Millisecond, 1));
            }
            else
            {
                DelayTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                {
                    ClearTC(null);
                }, StayTime*1000, TimeUnit.Millisecond, 1));
            }
        }

        // This 500 ms gate keeps the press that opened the popup from closing it or turning its
        // page right away.
        await Task.Delay(500);
        m_CanClose = true;
        m_CanChange = true;
    }

    /// <summary>
    /// Turns to the next page on a South press, unless the close button is active or
    /// UIMgr.NeedReturn1 says to skip. On the last page, once the close button is shown, South only
    /// closes.
    /// </summary>
    void AAA(float obj)
    {
        if (CloseBtn!=null&&CloseBtn.gameObject.activeInHierarchy)
        {
            return;
        }
        if (UIMgr.NeedReturn1(gameObject))
        {
            return;
        }
        PageDownOrUp(1);
    }

    /// <summary>
    /// This is reached through the ClearTC event, the StayTime timer and Close. It ignores calls
    /// while the object is inactive or before closing is enabled, and returns null to fit the event
    /// handler signature.
    /// </summary>
    object ClearTC(object[] arg)
    {
        if (!gameObject.activeInHierarchy)
        {
            return null;
        }
        if (!m_CanClose)
        {
            return null;
        }
        if (CantOprate)
        {
            GameManager.Instance.CanOparte = true;
        }
        m_CanClose = false;
        // With both Zoom and Fade on, both callbacks destroy the object. CloseEventStr is cleared
        // after it first fires, so the close event runs once.
        if (Zoom)
        {
            Tween t = transform.GetChild(0).DOScale(Vector3.zero, HideTime).SetUpdate(Pause);
            t.onComplete += () => {
                this.DestroySafe(gameObject);
                if (!String.IsNullOrEmpty(CloseEventStr))
                {
                    //省的玩家多次点击
                    ToolFun.ExecuteEvents(CloseEventStr,null);
                    CloseEventStr = "";
                }
            };
            Tweens.Add(t);
        }

        if (Fade)
        {
            Tweens.Add(GetComponent<Image>().DOFade( 0, 0.25f).SetUpdate(Time.timeScale == 0));
            gameObject.transform.GetChild(0).gameObject.GetOrAddComponent<PanelFade>().FadeOut(HideTime,Pause,()=>
            {
                this.DestroySafe(gameObject);
                if (!String.IsNullOrEmpty(CloseEventStr))
                {
                    //省的玩家多次点击
                    ToolFun.ExecuteEvents(CloseEventStr,null);
                    CloseEventStr = "";
                }
            });
        }

        if (Pause&& !PausePanel.Instance.gameObject.activeInHierarchy&&!FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy)
        {
            // Time scale is restored only while the pause and item panels are not open.
            Time.timeScale = 1;
        }
   
        // ExistTC is reset three frames later rather than at once.
        TimeManager.Timer.AddFrameTask((a) =>
        {
            DynamicPanel.Instance.ExistTC=false;
        }, 3, 1);
        // Saving here stores the page keys added in Start.
        SaveManager.Instance.SavePlayerData();
        return null;
    }

    /// <summary>
    /// Ignores input until closing is enabled. It sets Player.Instance.CantOparate to 0.04 before
    /// closing.
    /// </summary>
    public void CloseInternal(float a)
    {
        if (!m_CanClose)
        {
            return;
        }
        if (Player.Instance!=null)
        {
            Player.Instance.CantOparate = 0.04f;
        }
        Close(a);
   
    }
    /// <summary>
    /// This does nothing unless ClickClose is set. A single page closes at once. With several
    /// pages, it closes only when there is no close button or the button is active, which means
    /// every page has been seen.
    /// </summary>
    public async void Close(float a)
    {
        //与每个页面分开
        if (!ClickClose )
        {
          
            return;
        }

        if (Sprites.Count==1)
        {
            AudioMgr.PlaySoundGP(DynamicPanel.Instance.ClickClip);
            ClearTC(null);
            // ExistTC is cleared 20 ms after ClearTC, sooner than the three-frame task that
            // ClearTC schedules.
            await Task.Delay(20);
            DynamicPanel.Instance.ExistTC = false;
            
        }
        else if (Sprites.Count>1)
        {
            if (CloseBtn==null||(CloseBtn!=null&&CloseBtn.gameObject.activeInHierarchy))
            {
                AudioMgr.PlaySoundGP(DynamicPanel.Instance.ClickClip);
                ClearTC(null);
                await Task.Delay(20);
                DynamicPanel.Instance.ExistTC = false;
            }
        }
    }

    /// <summary>
    /// Entry point for horizontal input, gated on m_CanChange.
    /// </summary>
    public void PageDownOrUpInternal(int dir)
    {
        if (!m_CanChange)
        {
            return;
        }
        PageDownOrUp(dir);
    }
    public async void PageDownOrUp(int dir)
    {
        if (!m_CanChange)
        {
            return;
        }
        // Page changes are clamped and do not wrap. With 3 pages at index 2, dir +1 gives 3 > 2
        // and is ignored.
        if (m_CurIndex+dir<0||m_CurIndex+dir>Sprites.Count-1)
        {
            return;
        }
        m_CurIndex += dir;
        if (!m_IndexList.Contains(m_CurIndex))
        {
            m_IndexList.Add(m_CurIndex);
        }
        Target.UpdateTrans(Sprites[m_CurIndex], AssetLoadType.Temp);
        if (Prefabs!=null&&(Prefabs.Count>=m_CurIndex+1))
        {
            this.DestroySafe(m_Prefab);
            if (!String.IsNullOrEmpty(Prefabs[m_CurIndex]))
            {
                // The prefab is destroyed again after the await, because another page change may
                // have spawned one while this asset was loading.
                GameObject asset = await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[Prefabs[m_CurIndex]],AssetLoadType.Temp);
                this.DestroySafe(m_Prefab);
                m_Prefab = Instantiate(asset, transform.GetChild(0));
                m_Prefab.AddComponent<VideoCC>();
                // Mutes direct audio track 0 of the spawned prefab's VideoPlayer.
                m_Prefab.GetComponent<VideoPlayer>().SetDirectAudioVolume(0, 0);
            }
        }

        if (UsedShake)
        {
            m_ShakeTween.Kill();
            // Any running shake is killed first so shakes don't stack. The defaults are 0.3 s,
            // strength 0.015, vibrato 5, randomness 90 and one Yoyo loop.
            m_ShakeTween = Target.GetComponent<RectTransform>().DOShakeScale(Shake.Duration!=0 ? Shake.Duration : 0.3f, Shake.Strength != Vector3.zero ? Shake.Strength : new Vector3(0.015f, 0.015f, 0.015f), Shake.Vibrato != 0 ? Shake.Vibrato : 5, Shake.Randomness != 0 ? Shake.Randomness : 90).SetLoops(Shake.Times!=0 ? Shake.Times : 1, LoopType.Yoyo).SetUpdate(Pause);
            Tweens.Add(m_ShakeTween);
        }
        // The close button appears once every page has been visited, in any order.
        if (CloseBtn!=null&&m_IndexList.Count==Sprites.Count)
        {
            CloseBtn.gameObject.SetActive(true);
        }
       
    }

    private Tween m_ShakeTween;
    /// <summary>
    /// Restores the pause menu and removes every handler that Start added, under the same
    /// conditions.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        Player.CanOpenPause = true;
        EventMgr.UnRegisterEvent(EventName.ClearTC, ClearTC);
        if (ClickClose)
        {
            InputMgr.EastD-= CloseInternal;
            InputMgr.SouthD-= CloseInternal;
            InputMgr.SouthD -= AAA;
        }
        if (Sprites.Count>1)
        {
            InputMgr.HAction -= PageDownOrUpInternal;
            InputMgr.HActionLong -= PageDownOrUpInternal;
        }
       
    }

    /// <summary>
    /// Every frame, the arrows are shown only where a neighbouring page exists. Both arrows are
    /// hidden for a single page.
    /// </summary>
    void Update()
    {
        if (Sprites.Count>1) {
            if(LeftArrow!=null){
                LeftArrow.SetActive(m_CurIndex != 0);
            }
            if(RightArrow!=null){
                RightArrow.SetActive(!(m_CurIndex == Sprites.Count - 1));
            }
        }
        else{
            if(LeftArrow!=null){
                LeftArrow.SetActive(false);
            }
            if(RightArrow!=null){
                RightArrow.SetActive(false);
            }
        }
    }
 }
