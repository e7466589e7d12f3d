/*
 * Builds lookup tables from configuration rows held by ConfigManager.Instance, each exposed
 * through a static property that fills its private backing field on first read. A lazily built
 * table is rebuilt whenever its field is null or empty, so a table whose source has no rows is
 * rebuilt on every access. Tables are keyed by a text column, an integer id or an enum member
 * parsed from enumName, and hold an enum, an id, a path or the whole row. A row whose enumName is
 * not a member of the target enum makes Enum.Parse throw. The two dialogue tables have a second
 * route: when GameManager.Instance.DialogueTest is set, ReadDialogueExcel fills both of them
 * together from DialogueMgr instead of from ConfigManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DataMgr
{
    /// <summary>
    /// Pairs an audio clip enum with a float. [Serializable] lets Unity serialize it inside
    /// inspector-visible fields and lists. BGMData itself does not carry that attribute.
    /// </summary>
    [Serializable]
    public struct KeyValue
    {
        public EnumAudioClip Name;

        public float TimePoint;
    }

    /// <summary>
    /// Holds a prelude clip, an ordered LoopPart list of clip/time pairs and a separate
    /// LoopPartTime float. It is a reference type with no initialisers, so LoopPart stays null
    /// until a caller assigns it.
    /// </summary>
    public class BGMData
    {
        public EnumAudioClip Prelude;

        public List<KeyValue> LoopPart;

        public float LoopPartTime;
    }

    /// <summary>
    /// A fixed alias table that folds several labels onto two values. The default string comparer
    /// is case-sensitive, so the mixed-case and upper-case spellings of Boss each need their own
    /// entry. Unlike the properties below, it is filled once at type initialisation and never
    /// rebuilt.
    /// </summary>
    public static Dictionary<string, string> OwnerTypeDic = new Dictionary<string, string>()
    {
        { "主角" ,"Player"}, { "玩家" ,"Player"},
        { "Boss" ,"Boss"}, { "BOSS" ,"Boss"},
    };
    //目标字典
    private static Dictionary<string, EnumTargetId> m_TargetIdDic;
    /// <summary>
    /// Maps each target row's annotate text to the EnumTargetId member named by its enumName. When
    /// two rows share an annotate value, a warning is logged and the first row wins; the later row
    /// is ignored instead of throwing.
    /// </summary>
    public static Dictionary<string, EnumTargetId> TargetIdDic
    {
        get
        {
            // Every lazy table here follows the same rebuild rule: the field is refilled when it
            // is null or holds no entries. If the config table is empty, each read allocates a new
            // empty dictionary and scans the table again.
            if (m_TargetIdDic == null || m_TargetIdDic.Count == 0)
            {
                m_TargetIdDic = new Dictionary<string, EnumTargetId>();
                ConfigManager.Instance.cfgTargetId.AllConfigs.ForEach(a =>
                {
                    // Enum.Parse runs before the duplicate check, so a duplicate row whose
                    // enumName is not a member still throws. The field was already assigned, so
                    // the partly filled dictionary stays in place. Because it is non-empty, later
                    // reads return it as it is.
                    var enumValue = (EnumTargetId)Enum.Parse(typeof(EnumTargetId), a.enumName);
                    if (!m_TargetIdDic.ContainsKey(a.annotate))
                    {
                        m_TargetIdDic.Add(a.annotate, enumValue);
                    }
                    else
                    {
                        Debug.LogWarning("目标配置表存在相同的键名");
                    }
                });
            }
            return m_TargetIdDic;
        }
    }

    //目标字典
    private static Dictionary<string, RowCfgTargetId> m_TargetDataDic;
    /// <summary>
    /// Reads the same source and key as TargetIdDic but stores the whole row. It calls Add without
    /// a presence check, so a repeated annotate throws ArgumentException here, while TargetIdDic
    /// only logs a warning for the same data.
    /// </summary>
    public static Dictionary<string, RowCfgTargetId> TargetDataDic
    {
        get
        {
            if (m_TargetDataDic == null || m_TargetDataDic.Count == 0)
            {
                m_TargetDataDic = new Dictionary<string, RowCfgTargetId>();
                ConfigManager.Instance.cfgTargetId.AllConfigs.ForEach(a =>
                {

                    m_TargetDataDic.Add(a.annotate, a);
                });
            }
            return m_TargetDataDic;
        }
    }

    //攻击类型字典
    private static Dictionary<string, EnumAttackType> m_AttackTypeDic;
    /// <summary>
    /// Maps each attack-type row's nickname to its parsed EnumAttackType. A repeated nickname makes
    /// Add throw, and an unknown enumName makes Enum.Parse throw.
    /// </summary>
    public static Dictionary<string, EnumAttackType> AttackTypeDic
    {
        get
        {
            if (m_AttackTypeDic == null || m_AttackTypeDic.Count == 0)
            {
                m_AttackTypeDic = new Dictionary<string, EnumAttackType>();
                ConfigManager.Instance.cfgAttackType.AllConfigs.ForEach(a =>
                {
                    m_AttackTypeDic.Add(a.nickname, (EnumAttackType)Enum.Parse(typeof(EnumAttackType), a.enumName));
                });
            }
            return m_AttackTypeDic;
        }
    }


    //事件id字典
    private static Dictionary<string, int> m_EventIdDic;
    /// <summary>
    /// Maps each event row's nickname to its integer id without parsing anything. The only failure
    /// here is a repeated or null nickname passed to Add.
    /// </summary>
    public static Dictionary<string, int> EventIdDic
    {
        get
        {
            if (m_EventIdDic == null || m_EventIdDic.Count == 0)
            {
                m_EventIdDic = new Dictionary<string, int>();
                ConfigManager.Instance.cfgEvents.AllConfigs.ForEach(a =>
                {
                    m_EventIdDic.Add(a.nickname, a.id);
                });
            }
            return m_EventIdDic;
        }
    }

    //buffeffect字典
    private static Dictionary<string, EnumBuffEffectType> m_BuffEffectTypeDic;
    /// <summary>
    /// Rows with a null or empty enumName are skipped instead of parsed, so their nicknames are
    /// simply absent. The remaining rows throw on a repeated nickname.
    /// </summary>
    public static Dictionary<string, EnumBuffEffectType> BuffEffectTypeDic
    {
        get
        {
            if (m_BuffEffectTypeDic == null || m_BuffEffectTypeDic.Count == 0)
            {
                m_BuffEffectTypeDic = new Dictionary<string, EnumBuffEffectType>();
                foreach (RowCfgBuffEffectType value in ConfigManager.Instance.cfgBuffEffectType.AllConfigs)
                {
                    if (!string.IsNullOrEmpty(value.enumName))
                    {
                        m_BuffEffectTypeDic.Add(value.nickname, (EnumBuffEffectType)Enum.Parse(typeof(EnumBuffEffectType), value.enumName));
                    }
                }
            }
            return m_BuffEffectTypeDic;
        }
    }

    private static Dictionary<string, EnumProperty> m_PropertyDic;
    /// <summary>
    /// Built from the same property rows, with the same nickname key, as PropertyIdDic. This table
    /// skips rows whose enumName is empty, so a nickname can exist in PropertyIdDic and be missing
    /// here.
    /// </summary>
    public static Dictionary<string, EnumProperty> PropertyDic
    {
        get
        {
            if (m_PropertyDic == null || m_PropertyDic.Count == 0)
            {
                m_PropertyDic = new Dictionary<string, EnumProperty>();
                foreach (RowCfgProperty value in ConfigManager.Instance.cfgProperty.AllConfigs)
                {
                    if (!string.IsNullOrEmpty(value.enumName))
                        m_PropertyDic.Add(value.nickname, (EnumProperty)Enum.Parse(typeof(EnumProperty), value.enumName));
                }
            }
            return m_PropertyDic;
        }
    }

    private static Dictionary<string, int> m_PropertyIdDic;
    /// <summary>
    /// Adds every property row, including rows without an enumName, keyed by nickname and holding
    /// the row id. A repeated nickname throws.
    /// </summary>
    public static Dictionary<string, int> PropertyIdDic
    {
        get
        {
            if (m_PropertyIdDic == null || m_PropertyIdDic.Count == 0)
            {
                m_PropertyIdDic = new Dictionary<string, int>();
                foreach (RowCfgProperty value in ConfigManager.Instance.cfgProperty.AllConfigs)
                {
                    m_PropertyIdDic.Add(value.nickname, value.id);
                }
            }
            return m_PropertyIdDic;
        }
    }



    //资源路径字典
    private static Dictionary<string, string> m_AssetPathDic;
    /// <summary>
    /// Merges the label-to-path pairs of eight asset tables into one dictionary, in this order:
    /// sprite, emitter, bullet, effect, prefab, scene, audio clip, font. The first table holding a
    /// label wins. For example, if a sprite row and a prefab row share the annotate X, X maps to
    /// the sprite path and the prefab row only logs a warning.
    /// </summary>
    public static Dictionary<string, string> AssetPathDic
    {
        get
        {
            if (m_AssetPathDic == null || m_AssetPathDic.Count == 0)
            {
                m_AssetPathDic = new Dictionary<string, string>();
                ConfigManager.Instance.cfgSprite.AllConfigs.ForEach(a =>
                {
                    if (!m_AssetPathDic.ContainsKey(a.annotate))
                    {
                        m_AssetPathDic.Add(a.annotate, a.path);
                    }
                    else
                    {
                        Debug.LogWarning("存在同名:" + a.annotate);
                    }
                });
                ConfigManager.Instance.cfgEmitter.AllConfigs.ForEach(a =>
                {
                    if (!m_AssetPathDic.ContainsKey(a.annotate))
                    {
                        m_AssetPathDic.Add(a.annotate, a.path);
                    }
                    else
                    {
                        Debug.LogWarning("存在同名:" + a.annotate);
                    }
                });
                ConfigManager.Instance.cfgBullet.AllConfigs.ForEach(a =>
                {
                    if (!m_AssetPathDic.ContainsKey(a.annotate))
                    {
                        m_AssetPathDic.Add(a.annotate, a.path);
                    }
                    else
                    {
                        Debug.LogWarning("存在同名:" + a.annotate);
                    }
                });
                ConfigManager.Instance.cfgEffect.AllConfigs.ForEach(a =>
                {
                    if (!m_AssetPathDic.ContainsKey(a.annotate))
                    {
                        m_AssetPathDic.Add(a.annotate, a.path);
                    }
                    else
                    {
                        Debug.LogWarning("存在同名:" + a.annotate);
                    }
                });
                ConfigManager.Instance.cfgPrefab.AllConfigs.ForEach(a =>
                {
                    if (!m_AssetPathDic.ContainsKey(a.annotate))
                    {
                        m_AssetPathDic.Add(a.annotate, a.path);
                    }
                    else
                    {
                        Debug.LogWarning("存在同名:" + a.annotate);
                    }
                });
                ConfigManager.Instance.cfgScene.AllConfigs.ForEach(a =>
                {
                    if (!m_AssetPathDic.ContainsKey(a.annotate))
                    {
                        m_AssetPathDic.Add(a.annotate, a.path);
                    }
                    else
                    {
                        Debug.LogWarning("存在同名:" + a.annotate);
                    }
                });
                ConfigManager.Instance.cfgAudioClip.AllConfigs.ForEach(a =>
                {
                    if (!m_AssetPathDic.ContainsKey(a.annotate))
                    {
                        m_AssetPathDic.Add(a.annotate, a.path);
                    }
                    else
                    {
                        Debug.LogWarning("存在同名:" + a.annotate);
                    }
                });
                // Font rows are merged last. A clashing font label is skipped without any warning,
                // unlike in the seven tables before it.
                ConfigManager.Instance.cfgFont.AllConfigs.ForEach(a =>
                {
                    if (!m_AssetPathDic.ContainsKey(a.annotate))
                    {
                        m_AssetPathDic.Add(a.annotate, a.path);
                    }
                });
            }
            return m_AssetPathDic;
        }
    }

    //sprite资源路劲枚举字典
    private static Dictionary<EnumSprite, string> m_SpritePathDic;
    /// <summary>
    /// Keyed by the enum member parsed from each sprite row rather than by its label. When two rows
    /// name the same member, the first path is kept and the repeated enumName is logged.
    /// </summary>
    public static Dictionary<EnumSprite, string> SpritePathDic
    {
        get
        {
            if (m_SpritePathDic == null || m_SpritePathDic.Count == 0)
            {
                m_SpritePathDic = new Dictionary<EnumSprite, string>();
                ConfigManager.Instance.cfgSprite.AllConfigs.ForEach(a =>
                {
                    // A numeric enumName also parses. Enum.Parse accepts digit strings and returns
                    // that value even when no member is defined for it.
                    EnumSprite T = (EnumSprite)Enum.Parse(typeof(EnumSprite), a.enumName);
                    if (!m_SpritePathDic.ContainsKey(T))
                    {
                        m_SpritePathDic.Add(T, a.path);
                    }
                    else
                    {
                        Debug.LogWarning("存在同名枚举:" + a.enumName);
                    }
                });
            }
            return m_SpritePathDic;
        }
    }

    private static Dictionary<EnumEmitter, string> m_EmitterPathDic;
    /// <summary>
    /// This table and the four after it (bullet, effect, prefab, scene) repeat the SpritePathDic
    /// pattern over their own config tables. Each key is parsed from enumName, and a repeated
    /// member keeps its first path.
    /// </summary>
    public static Dictionary<EnumEmitter, string> EmitterPathDic
    {
        get
        {
            if (m_EmitterPathDic == null || m_EmitterPathDic.Count == 0)
            {
                m_EmitterPathDic = new Dictionary<EnumEmitter, string>();
                ConfigManager.Instance.cfgEmitter.AllConfigs.ForEach(a =>
                {
                    EnumEmitter T = (EnumEmitter)Enum.Parse(typeof(EnumEmitter), a.enumName);
                    if (!m_EmitterPathDic.ContainsKey(T))
                    {
                        m_EmitterPathDic.Add(T, a.path);
                    }
                    else
                    {
                        Debug.LogWarning("存在同名枚举:" + a.enumName);
                    }
                });
            }
            return m_EmitterPathDic;
        }
    }

    private static Dictionary<EnumBullet, string> m_BulletPathDic;
    public static Dictionary<EnumBullet, string> BulletPathDic
    {
        get
        {
            if (m_BulletPathDic == null || m_BulletPathDic.Count == 0)
            {
                m_BulletPathDic = new Dictionary<EnumBullet, string>();
                ConfigManager.Instance.cfgBullet.AllConfigs.ForEach(a =>
                {
                    EnumBullet T = (EnumBullet)Enum.Parse(typeof(EnumBullet), a.enumName);
                    if (!m_BulletPathDic.ContainsKey(T))
                    {
                        m_BulletPathDic.Add(T, a.path);
                    }
                    else
                    {
                        Debug.LogWarning("存在同名枚举:" + a.enumName);
                    }
                });
            }
            return m_BulletPathDic;
        }
    }

    private static Dictionary<EnumEffect, string> m_EffectPathDic;
    public static Dictionary<EnumEffect, string> EffectPathDic
    {
        get
        {
            if (m_EffectPathDic == null || m_EffectPathDic.Count == 0)
            {
                m_EffectPathDic = new Dictionary<EnumEffect, string>();
                ConfigManager.Instance.cfgEffect.AllConfigs.ForEach(a =>
                {
                    EnumEffect T = (EnumEffect)Enum.Parse(typeof(EnumEffect), a.enumName);
                    if (!m_EffectPathDic.ContainsKey(T))
                    {
                        m_EffectPathDic.Add(T, a.path);
                    }
                    else
                    {
                        Debug.LogWarning("存在同名枚举:" + a.enumName);
                    }
                });
            }
            return m_EffectPathDic;
        }
    }

    private static Dictionary<EnumPrefab, string> m_PrefabPathDic;
    public static Dictionary<EnumPrefab, string> PrefabPathDic
    {
        get
        {
            if (m_PrefabPathDic == null || m_PrefabPathDic.Count == 0)
            {
                m_PrefabPathDic = new Dictionary<EnumPrefab, string>();
                ConfigManager.Instance.cfgPrefab.AllConfigs.ForEach(a =>
                {
                    EnumPrefab T = (EnumPrefab)Enum.Parse(typeof(EnumPrefab), a.enumName);
                    if (!m_PrefabPathDic.ContainsKey(T))
                    {
                        m_PrefabPathDic.Add(T, a.path);
                    }
                    else
                    {
                        Debug.LogWarning("存在同名枚举:" + a.enumName);
                    }
                });
            }
            return m_PrefabPathDic;
        }
    }

    private static Dictionary<EnumScene, string> m_ScenePathDic;
    public static Dictionary<EnumScene, string> ScenePathDic
    {
        get
        {
            if (m_ScenePathDic == null || m_ScenePathDic.Count == 0)
            {
                m_ScenePathDic = new Dictionary<EnumScene, string>();
                ConfigManager.Instance.cfgScene.AllConfigs.ForEach(a =>
                {
                    EnumScene T = (EnumScene)Enum.Parse(typeof(EnumScene), a.enumName);
                    if (!m_ScenePathDic.ContainsKey(T))
                    {
                        m_ScenePathDic.Add(T, a.path);
                    }
                    else
                    {
                        Debug.LogWarning("存在同名枚举:" + a.enumName);
                    }
                });
            }
            return m_ScenePathDic;
        }
    }

    private static Dictionary<EnumAudioClip, RowCfgAudioClip> m_AudioClipPathDic;

    /// <summary>
    /// Despite its name, the value is the whole audio row rather than its path, so callers read
    /// path and any other column through the row. The key is the member parsed from enumName, and
    /// the first row wins on a repeat.
    /// </summary>
    public static Dictionary<EnumAudioClip, RowCfgAudioClip> AudioClipPathDic
    {
        get
        {
            if (m_AudioClipPathDic == null || m_AudioClipPathDic.Count == 0)
            {
                m_AudioClipPathDic = new Dictionary<EnumAudioClip, RowCfgAudioClip>();
                ConfigManager.Instance.cfgAudioClip.AllConfigs.ForEach(a =>
                {
                    EnumAudioClip T = (EnumAudioClip)Enum.Parse(typeof(EnumAudioClip), a.enumName);
                    if (!m_AudioClipPathDic.ContainsKey(T))
                    {
                        m_AudioClipPathDic.Add(T, a);
                    }
                    else
                    {
                        Debug.LogWarning("存在同名枚举:" + a.enumName);
                    }
                });
            }
            return m_AudioClipPathDic;
        }
    }

    private static Dictionary<string, RowCfgAudioClip> m_AudioClipPathDic1;

    /// <summary>
    /// The label-keyed counterpart of AudioClipPathDic, which also holds whole audio rows.
    /// </summary>
    public static Dictionary<string, RowCfgAudioClip> AudioClipPathDic1
    {
        get
        {
            if (m_AudioClipPathDic1 == null || m_AudioClipPathDic1.Count == 0)
            {
                m_AudioClipPathDic1 = new Dictionary<string, RowCfgAudioClip>();
                ConfigManager.Instance.cfgAudioClip.AllConfigs.ForEach(a =>
                {
                    // A row is skipped when its annotate is empty, when its path is the literal
                    // None, or when its label is already present. All three cases log the same
                    // warning with the row's enumName, so the message does not show which test
                    // rejected the row.
                    if (!string.IsNullOrEmpty(a.annotate) && a.path!="None" && !m_AudioClipPathDic1.ContainsKey(a.annotate))
                    {
                        m_AudioClipPathDic1.Add(a.annotate, a);
                    }
                    else
                    {
                        Debug.LogWarning("存在同名枚举:" + a.enumName);
                    }
                });
            }
            return m_AudioClipPathDic1;
        }
    }

    private static Dictionary<string, RowCfgDialogueConfig> m_DialogueConfigDic;
    /// <summary>
    /// Keys dialogue configuration rows by their name column. Add throws on a repeated or null
    /// name.
    /// </summary>
    public static Dictionary<string, RowCfgDialogueConfig> DialogueConfigDic
    {
        get
        {
            if (m_DialogueConfigDic == null || m_DialogueConfigDic.Count == 0)
            {
                m_DialogueConfigDic = new Dictionary<string, RowCfgDialogueConfig>();
                ConfigManager.Instance.cfgDialogueConfig.AllConfigs.ForEach(a =>
                {
                    m_DialogueConfigDic.Add(a.name, a);
                });
            }
            return m_DialogueConfigDic;
        }
    }

    //剧情数据字典
    private static Dictionary<int, RowCfgDialogue> m_DialogueDatasDic;
    /// <summary>
    /// Chooses its source from GameManager.Instance.DialogueTest. When the flag is false, rows come
    /// from ConfigManager, and a repeated id throws. When it is true, rows come from DialogueMgr
    /// through ReadDialogueExcel.
    /// </summary>
    public static Dictionary<int, RowCfgDialogue> DialogueDatasDic
    {
        get
        {
            if (m_DialogueDatasDic == null || m_DialogueDatasDic.Count == 0)
            {
                m_DialogueDatasDic = new Dictionary<int, RowCfgDialogue>();
                if (!GameManager.Instance.DialogueTest)
                {
                    ConfigManager.Instance.cfgDialogue.AllConfigs.ForEach(a =>
                    {
                        m_DialogueDatasDic.Add(a.id, a);
                    });
                }
                else
                {
                    // ReadDialogueExcel runs only while DialogueMgr holds no dialogue rows yet.
                    if(DialogueMgr.Instance.RowCfgDialogues.Count == 0)
                    {
                        ReadDialogueExcel();
                    }
                }
            }

            // Reads the field again rather than a local, so the caller gets the dictionary that
            // ReadDialogueExcel swapped in, not the empty one allocated above.
            return m_DialogueDatasDic;
        }
    }

    /// <summary>
    /// Reloads data through DialogueMgr.Instance.ReadExcel, then replaces both dialogue
    /// dictionaries at once, so a call from either getter also refreshes the other table. Repeated
    /// ids are dropped silently and the first row is kept. For example, rows with ids 5, 5 and 6
    /// give the entries 5 and 6, where 5 holds the first row.
    /// </summary>
    public static void ReadDialogueExcel()
    {
        LogUtil.Log(77777.ToString());
        DialogueMgr.Instance.ReadExcel();
        // New dictionaries are assigned before they are filled, so any reference a caller kept
        // from an earlier read still points at the old data.
        m_DialogueDatasDic = new Dictionary<int, RowCfgDialogue>();
        m_DialogueBubbleDatasDic = new Dictionary<int, RowCfgDialogueBubble>();
        DialogueMgr.Instance.RowCfgDialogues.ForEach(a =>
        {
            if (!m_DialogueDatasDic.ContainsKey(a.id))
            {
                m_DialogueDatasDic.Add(a.id, a);
            }
        });
        DialogueMgr.Instance.RowCfgDialogueBubbles.ForEach(a =>
        {
            if (!m_DialogueBubbleDatasDic.ContainsKey(a.id))
            {
                m_DialogueBubbleDatasDic.Add(a.id, a);
            }
        });
    }
    private static Dictionary<int, RowCfgDialogueBubble> m_DialogueBubbleDatasDic;
    /// <summary>
    /// Mirrors DialogueDatasDic for bubble rows. In test mode the gate still checks DialogueMgr's
    /// dialogue list, not its bubble list, so bubble data is reloaded only together with dialogue
    /// data.
    /// </summary>
    public static Dictionary<int, RowCfgDialogueBubble> DialogueBubbleDatasDic
    {
        get
        {
            if (m_DialogueBubbleDatasDic == null || m_DialogueBubbleDatasDic.Count == 0)
            {
                m_DialogueBubbleDatasDic = new Dictionary<int, RowCfgDialogueBubble>();
                if (!GameManager.Instance.DialogueTest)
                {
                    ConfigManager.Instance.cfgDialogueBubble.AllConfigs.ForEach(a =>
                    {
                        m_DialogueBubbleDatasDic.Add(a.id, a);
                    });
                }
                else
                {
                    if (DialogueMgr.Instance.RowCfgDialogues.Count == 0)
                    {
                        ReadDialogueExcel();
                    }
                }
            }

            return m_DialogueBubbleDatasDic;
        }
    }

    //剧情键位配置字典
    private static Dictionary<string, string> m_KeyAssetName;
    /// <summary>
    /// Maps the key column to the value column for key-reference rows, excluding rows with id 0. A
    /// repeated key logs a warning and keeps the first value.
    /// </summary>
    public static Dictionary<string, string> KeyAssetName
    {
        get
        {
            if (m_KeyAssetName == null || m_KeyAssetName.Count == 0)
            {
                m_KeyAssetName = new Dictionary<string, string>();
                ConfigManager.Instance.cfgKeyRef.AllConfigs.ForEach(a =>
                {
                    if (a.id != 0)//等于0是模板
                    {
                        if (!m_KeyAssetName.ContainsKey(a.key))
                        {
                            m_KeyAssetName.Add(a.key, a.value);
                        }
                        else
                        {
                            Debug.LogWarning("键位映射存在相同的键");
                        }
                    }
                });
            }

            return m_KeyAssetName;
        }
    }

    //道具数据字典
    private static Dictionary<int, RowCfgProps> m_PropsDic;
    /// <summary>
    /// Keys item rows by id with a plain Add, so two rows sharing an id make the getter throw.
    /// </summary>
    public static Dictionary<int, RowCfgProps> PropsDic
    {
        get
        {
            if (m_PropsDic == null || m_PropsDic.Count == 0)
            {
                m_PropsDic = new Dictionary<int, RowCfgProps>();
                ConfigManager.Instance.cfgProps.AllConfigs.ForEach(a =>
                {
                    m_PropsDic.Add(a.id, a);
                });
            }
            return m_PropsDic;
        }
    }

    //符卡数据字典
    private static Dictionary<int, RowCfgSpellCard> m_SpellCardDic;
    /// <summary>
    /// Uses the same id-keyed layout as PropsDic over spell-card rows. A repeated id throws from
    /// Add.
    /// </summary>
    public static Dictionary<int, RowCfgSpellCard> SpellCardDic
    {
        get
        {
            if (m_SpellCardDic == null || m_SpellCardDic.Count == 0)
            {
                m_SpellCardDic = new Dictionary<int, RowCfgSpellCard>();
                ConfigManager.Instance.cfgSpellCard.AllConfigs.ForEach(a =>
                {
                    m_SpellCardDic.Add(a.id, a);
                });
            }
            return m_SpellCardDic;
        }
    }

    /// <summary>
    /// 弹幕发射条件字典
    /// </summary>
    private static Dictionary<string, EnumBulletCondition> m_EnumBulletConditionDic;

    /// <summary>
    /// 弹幕发射条件字典
    /// </summary>
    public static Dictionary<string, EnumBulletCondition> EnumBulletConditionDic
    {
        // Maps each condition row's annotate to its parsed enum member. Unlike TargetIdDic, there
        // is no duplicate check, so a repeated annotate throws ArgumentException.
        get
        {
            if (m_EnumBulletConditionDic == null || m_EnumBulletConditionDic.Count == 0)
            {
                m_EnumBulletConditionDic = new Dictionary<string, EnumBulletCondition>();
                ConfigManager.Instance.cfgBulletCondition.AllConfigs.ForEach(a =>
                {
                    var e = (EnumBulletCondition)Enum.Parse(typeof(EnumBulletCondition), a.enumName);
                    m_EnumBulletConditionDic.Add(a.annotate, e);
                });
            }
            return m_EnumBulletConditionDic;
        }
    }
}
