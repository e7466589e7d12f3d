/// <summary>
/// 气泡星球：火箭被拉到中心，离开时气泡破裂
/// </summary>
public class BubbleStar : StarNormal
{
    public override void PlayerExit()
    {
        // The base exit runs first, then the bubble-broken sound plays on the sound channel.
        base.PlayerExit();
        AudioMgr.PlaySound(GameManagerRocket.Instance.Config.BubbleBroken, AudioMgr.AudioType.Sound);
    }
}
