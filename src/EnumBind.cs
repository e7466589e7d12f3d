/// <summary>
/// Maps gameplay names to entries of the audio, effect, scene, sprite and shake enums, plus a few
/// plain int values, so callers refer to a name rather than an enum member. Several names share one
/// entry: A1, B1 and C1 are all A502, A2, B2 and C2 are all A501, FlyEatClip and Write are both A1,
/// and ReflectionClip and InsertingExplosionClip are both A12. The fields are static but not
/// readonly, so any code may reassign them at runtime.
/// </summary>
public static class EnumBind
{
    public static EnumAudioClip A1 = EnumAudioClip.A502;//攻击音效1
    public static EnumAudioClip A2 = EnumAudioClip.A501;//攻击音效2
    public static EnumAudioClip B1 = EnumAudioClip.A502;//攻击音效1
    public static EnumAudioClip B2 = EnumAudioClip.A501;//攻击音效2
    public static EnumAudioClip C1 = EnumAudioClip.A502;//攻击音效1
    public static EnumAudioClip C2 = EnumAudioClip.A501;//攻击音效2
    public static EnumAudioClip JueZhuo = EnumAudioClip.A77;//绝卓击杀
    public static EnumAudioClip WanMeiJueZhuo = EnumAudioClip.A78;//完美绝卓击杀
    public static EnumAudioClip FlyEatClip = EnumAudioClip.A1;
    public static EnumAudioClip ReflectionClip = EnumAudioClip.A12;
    public static EnumAudioClip InsertingExplosionClip = EnumAudioClip.A12;
    public static EnumEffect InsertingExplosionEffect = EnumEffect.A1;
    public static EnumScene MuJiangA = EnumScene.A9;

    public static EnumAudioClip ShildDes = EnumAudioClip.A73;

    public static EnumAudioClip Jump = EnumAudioClip.A4;
    public static EnumAudioClip Sprint = EnumAudioClip.A7;

    public static EnumAudioClip FlyEnter = EnumAudioClip.A5;
    public static EnumAudioClip FlyExit = EnumAudioClip.A6;

    public static EnumAudioClip CountDown = EnumAudioClip.A9;

    public static EnumAudioClip BossHighHpHit = EnumAudioClip.A19;//打到BOSS时的声音
    public static EnumAudioClip BossLowerHpHit = EnumAudioClip.A20;//打到BOSS时的声音
    public static EnumAudioClip BossInvincibleHit = EnumAudioClip.A18;//无敌时打到BOSS时的声音
    public static EnumAudioClip BigBlast = EnumAudioClip.A11;
    public static EnumAudioClip SmallBlast = EnumAudioClip.A10;

    public static EnumAudioClip LevelUp= EnumAudioClip.A3;

    public static EnumAudioClip PlayerFall= EnumAudioClip.A21;

    public static EnumAudioClip GetSnowflake = EnumAudioClip.A15;//获得雪花
    public static EnumAudioClip GetSnowflakeFragment = EnumAudioClip.A16;//获得雪花碎片

    public static EnumAudioClip PlayerShoot = EnumAudioClip.A8;//玩家射击声音

    public static EnumAudioClip BossStageFinish = EnumAudioClip.A34;//阶段结束

    public static EnumAudioClip ChangeSpellCardSuccess = EnumAudioClip.A24;//换卡成功
    public static EnumAudioClip ChangeSpellCardFail = EnumAudioClip.A25;//换卡失败

    public static EnumAudioClip Write = EnumAudioClip.A1;
    public static EnumAudioClip WriteSppedUp = EnumAudioClip.A2;

    public static EnumAudioClip PlayerHit = EnumAudioClip.A17;// "受击"


    public static EnumSprite HPNone = EnumSprite.A2100;// "血槽图标（无）
    public static EnumSprite HP1 = EnumSprite.A2101;// "血槽图标（1）
    public static EnumSprite HP2 = EnumSprite.A2102;// "血槽图标（2）
    public static EnumSprite HP3 = EnumSprite.A2103;// "血槽图标（3）

    //震慑表现见 战斗员表现要求以及界面相关说明排表 1.4 震动表现
    public static EnumShakeData PlayerHitShake = EnumShakeData.A1;// "玩家被碰撞震动"
    public static EnumShakeData PlayerSprinteShake = EnumShakeData.A2;// "玩家冲刺震动"
    public static EnumShakeData PlayerFlyShake = EnumShakeData.A3;// "玩家飞行震动"
    public static EnumShakeData PlayerBigLaserShake = EnumShakeData.A4;// "玩家大光波射击震动"
    public static EnumShakeData PlayerReleaseSkillShake = EnumShakeData.A5;// "玩家技能释放时震动"
    public static EnumShakeData BossStageEndShake = EnumShakeData.A6;// "BOSS阶段结束震动"
    public static EnumShakeData BossSmallShake = EnumShakeData.A7;//BOSS小剧烈震动
    public static EnumShakeData BossBigShake = EnumShakeData.A8;//BOSS大剧烈震动

    public static EnumCameraShakeData StageEndCameraShake = EnumCameraShakeData.A2;//阶段结束震动
    public static EnumCameraShakeData BigMoonCameraShake = EnumCameraShakeData.A8;//BOSS大符震动

    public static int UnlockTip = 68;// 解锁功能提示用
    public static int StrengthOverflow = 98;// 强化出现溢出
    public static int MultipleLevelProp = 63;// 多次level u道具
    public static int Manga1 = 66;// 战况漫画提示


}
