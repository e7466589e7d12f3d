/*
 * Holds the inspector-editable settings for three kinds of bullet property: acceleration, damage
 * fading and self-destruction. The classes ending in _1 or _2 add trigger and removal settings.
 * Every class keeps its configured values in private serialized fields and exposes matching public
 * properties. Those properties start at C# defaults, and Reset copies the fields into them. A
 * component must therefore call Reset before reading the properties, and calling it again restores
 * the configured values. The _1 classes take a free-text condition and the _2 class a
 * TriggerLevel, each with the same three removal settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared base for the data classes below. It adds nothing to CompData, whose Reset each subclass
/// overrides to load its serialized values.
/// </summary>
public class BaseBulletPropertyData : CompData
{
}

/// <summary>
/// 加速型数据
/// </summary>
[Serializable]
public class BulletPropertyAcceleratingData : BaseBulletPropertyData
{
    /// <summary>
    /// The private serialized fields are what the inspector edits. The public properties are the
    /// working copies that components read, and their public setters let them change at runtime.
    /// </summary>
    [FieldName("启用延时")]
    [SerializeField]
    private float delay;
    [FieldName("起始速度")]
    [SerializeField]
    private float startVelocity;
    [FieldName("最大速度")]
    [SerializeField]
    private float maxVelocity;
    [FieldName("加速用时")]
    [SerializeField]
    private float accTime;
    [FieldName("曲线")]
    [SerializeField]
    private DG.Tweening.Ease ease = DG.Tweening.Ease.Linear;

    /// <summary>
    /// These auto-properties hold 0 and the enum's default until Reset runs. The Linear initializer
    /// applies only to the private ease field.
    /// </summary>
    public float Delay { get; set; }
    public float StartVelocity { get; set; }
    public float MaxVelocity { get; set; }
    public float AccTime { get; set; }
    public DG.Tweening.Ease Ease { get; set; }

    /// <summary>
    /// Reset overwrites every property from its field, so any value a component changed at runtime
    /// goes back to the configured one.
    /// </summary>
    public override void Reset()
    {
        Delay = delay;
        StartVelocity = startVelocity;
        MaxVelocity = maxVelocity;
        AccTime = accTime;
        Ease = ease;
    }    
}
/// <summary>
/// 加速型数据
/// </summary>
[Serializable]
public class BulletPropertyAcceleratingData_1 : BaseBulletPropertyData
{
    [FieldName("最大速度")]
    [SerializeField]
    private float maxVelocity;
    [FieldName("加速用时")]
    [SerializeField]
    private float accTime;
    [FieldName("曲线")]
    [SerializeField]
    private DG.Tweening.Ease ease = DG.Tweening.Ease.Linear;
    /// <summary>
    /// The condition is kept as plain text. Nothing in this class checks or parses it.
    /// </summary>
    [FieldName("触发条件")]
    [SerializeField]
    private string condition;
    
    /// <summary>
    /// The three removal settings are independent: all others, all normal, and an explicit id list.
    /// Reset copies each one as configured and does not check whether more than one is set.
    /// </summary>
    [FieldName("触发后移除除自己外全部特性")]
    [SerializeField]
    private bool removeAll;
    [FieldName("触发后移除全部普通特性")]
    [SerializeField]
    private bool removeNormalAll;
    [Header("触发后移除的特性")]
    [SerializeField]
    private List<BulletPropertyId> removes;

    public float MaxVelocity { get; set; }
    public float AccTime { get; set; }
    public DG.Tweening.Ease Ease { get; set; }
    public string Condition { get; set; }
    public bool RemoveAll { get; set; }
    public bool RemoveNormalAll { get; set; }
    /// <summary>
    /// Removes is assigned the serialized list itself, not a copy. Changing it at runtime also
    /// changes the configured list, and a null list stays null.
    /// </summary>
    public List<BulletPropertyId> Removes { get; set; }
    
    public override void Reset()
    {
        MaxVelocity = maxVelocity;
        AccTime = accTime;
        Ease = ease;
        Condition = condition;
        RemoveAll = removeAll;
        RemoveNormalAll = removeNormalAll;
        Removes = removes;
    }
}
/// <summary>
/// 加速型数据
/// </summary>
[Serializable]
public class BulletPropertyAcceleratingData_2 : BaseBulletPropertyData
{
    [FieldName("最大速度")]
    [SerializeField]
    private float maxVelocity;
    [FieldName("加速用时")]
    [SerializeField]
    private float accTime;
    [FieldName("曲线")]
    [SerializeField]
    private DG.Tweening.Ease ease = DG.Tweening.Ease.Linear;
    /// <summary>
    /// Unlike the _1 variant, the condition here is a TriggerLevel enum rather than free text.
    /// </summary>
    [EnumName("触发难度")]
    [SerializeField]
    [Tooltip("难度越低越容易触发，难度为6时相当于禁用")]
    private TriggerLevel condition;
    
    [FieldName("触发后移除除自己外全部特性")]
    [SerializeField]
    private bool removeAll;
    [FieldName("触发后移除全部普通特性")]
    [SerializeField]
    private bool removeNormalAll;
    [Header("触发后移除的特性")]
    [SerializeField]
    private List<BulletPropertyId> removes;

    public float MaxVelocity { get; set; }
    public float AccTime { get; set; }
    public DG.Tweening.Ease Ease { get; set; }

    public TriggerLevel Condition { get; set; }
    public bool RemoveAll { get; set; }
    public bool RemoveNormalAll { get; set; }

    public List<BulletPropertyId> Removes { get; set; }

    public override void Reset()
    {
        MaxVelocity = maxVelocity;
        AccTime = accTime;
        Ease = ease;
        Condition = condition;
        RemoveAll = removeAll;
        RemoveNormalAll = removeNormalAll;
        Removes = removes;
    }
}

/// <summary>
/// 伤害渐变
/// </summary>
[Serializable]
public class BulletPropertyDamageLerpData : BaseBulletPropertyData
{
    /// <summary>
    /// Two separate fades share this one start delay. FadeDuration and TargetMultiplier are for
    /// damage; FadeDuration1 and TargetMultiplier1 are for the value labelled 勇气 (courage).
    /// </summary>
    [FieldName("开启延时")]
    [SerializeField]
    private float delay;
    
    [FieldName("伤害渐变用时")]
    [SerializeField]
    private float fadeDuration;
    [FieldName("伤害目标倍率")]
    [SerializeField]
    private float targetMultiplier;
    [FieldName("勇气渐变用时")]
    [SerializeField]
    private float fadeDuration1;
    [FieldName("勇气目标倍率")]
    [SerializeField]
    private float targetMultiplier1;
    

    public float Delay { get; set; }

    public float FadeDuration { get; set; }
    public float TargetMultiplier { get; set; }
    
    public float FadeDuration1 { get; set; }
    public float TargetMultiplier1 { get; set; }
    
    public override void Reset()
    {
        Delay = delay;
        
        FadeDuration = fadeDuration;
        TargetMultiplier = targetMultiplier;
        FadeDuration1 = fadeDuration1;
        TargetMultiplier1 = targetMultiplier1;
    }
}


/// <summary>
/// 伤害渐变
/// </summary>
[Serializable]
public class BulletPropertyDamageLerpData_1 : BaseBulletPropertyData
{   
    /// <summary>
    /// This variant has a single fade, no start delay and no second pair, and adds the condition
    /// and removal settings.
    /// </summary>
    [FieldName("渐变用时")]
    [SerializeField]
    private float fadeDuration;
    [FieldName("目标倍率")]
    [SerializeField]
    private float targetMultiplier;
    [FieldName("触发条件")]
    [SerializeField]
    private string condition;
    
    [FieldName("触发后移除除自己外全部特性")]
    [SerializeField]
    private bool removeAll;
    [FieldName("触发后移除全部普通特性")]
    [SerializeField]
    private bool removeNormalAll;
    [Header("触发后移除的特性")]
    [SerializeField]
    private List<BulletPropertyId> removes;
    

    public float FadeDuration { get; set; }
    public float TargetMultiplier { get; set; }

    public string Condition { get; set; }
    public bool RemoveAll { get; set; }
    public bool RemoveNormalAll { get; set; }
    public List<BulletPropertyId> Removes { get; set; }

    
    
    public override void Reset()
    {
        FadeDuration = fadeDuration;
        TargetMultiplier = targetMultiplier;
        Condition = condition;
        RemoveAll = removeAll;
        RemoveNormalAll = removeNormalAll;
        Removes = removes;
    }
}

/// <summary>
/// 自毁
/// </summary>
[Serializable]
public class BulletPropertyDestoryData : BaseBulletPropertyData
{
    /// <summary>
    /// Per its label, this delay is counted from the bullet's spawn.
    /// </summary>
    [FieldName("出生多久自毁")]
    [SerializeField]
    private float delay;

    public float Delay { get; set; }

    public override void Reset()
    {
        Delay = delay;
    }
}

/// <summary>
/// Self-destruct variant whose Delay, per its label, counts from when the property takes effect. It
/// is gated by a condition string and carries the same removal settings as the other _1 classes.
/// </summary>
[Serializable]
public class BulletPropertyDestoryData_1 : BaseBulletPropertyData
{
    [FieldName("生效后多久自毁")]
    [SerializeField]
    private float delay;
    
    [FieldName("触发条件")]
    [SerializeField]
    private string condition;
    
    [FieldName("触发后移除除自己外全部特性")]
    [SerializeField]
    private bool removeAll;
    [FieldName("触发后移除全部普通特性")]
    [SerializeField]
    private bool removeNormalAll;
    [Header("触发后移除的特性")]
    [SerializeField]
    private List<BulletPropertyId> removes;
    public float Delay { get; set; }


    public string Condition { get; set; }

    public bool RemoveAll { get; set; }
    public bool RemoveNormalAll { get; set; }
    public List<BulletPropertyId> Removes { get; set; }
    
    public override void Reset()
    {
        Delay = delay;
        
        Condition = condition;
        RemoveAll = removeAll;
        RemoveNormalAll = removeNormalAll;
        Removes = removes;
    }
}
