/*
 * Holds the player still in an idle breathing pose. OnEnter exits the current state, clears Spine
 * tracks above 0, switches to breathing unless Player.Spine.雪人动画 is playing, and zeroes motion.
 * OnUpdate repeats much of this every frame: it resets state data, refills energy while
 * BattlePanel is inactive, keeps only vertical velocity, and forces breathing back whenever an
 * animation listed in Anims is playing.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;
using AnimationState = Spine.AnimationState;

public class PlayerStatic : PlayerStateBase
{
    [FieldName("需要强行退出的动画")]
    public List<string> Anims;
    
    public override void OnEnter(params object[] args)
    {
        // Re-entering while already static does nothing, so the current state's OnExit is not
        // called twice.
        if (Player.CurrentState != null && Player.CurrentState.State == State.Static)
        {
            return;
        }

        if (Player.CurrentState != null)
        {
            Player.CurrentState.OnExit();
        }
        
        Player.Spine.CanChange = true;

        // Tracks from index 1 upwards are cleared, while track 0 keeps the base animation.
        if (Player.Spine.Anim.state.Tracks.Count > 1)
        {
            for (int i = 1; i < Player.Spine.Anim.state.Tracks.Count; i++)
            {
                Player.Spine.Anim.state.ClearTrack(i);
            }
        }

        if (Player.Spine.Anim.AnimationName != Player.Spine.雪人动画)
        {
            Player.Spine.SetAnimForce(Player.Spine.普通呼吸, true, true);
        }
        // Resets the eye1 slot to its eye1 attachment.
        Player.Spine.Anim.Skeleton.SetAttachment("eye1","eye1");
        Player.CurrentState = this;
        Player.Rigidbody2D.gravityScale = 1f;
        Player.Rigidbody2D.velocity = Vector2.zero;
        Player.Instance.PlayerMove.CurrentSpeed = 0;
    }

    public override void OnUpdate()
    {
        Player.Instance.ResetStateData();
        if (!BattlePanel.Instance.gameObject.activeInHierarchy)
        {
            Player.Instance.Energy = Player.Instance.MaxEnergy;
        }
        Player.Rigidbody2D.gravityScale = 1f;
        // Horizontal speed is zeroed each frame but y is kept, so gravity still pulls the player
        // down.
        Player.Rigidbody2D.velocity = new Vector2(0, Player.Rigidbody2D.velocity.y);
        Player.Instance.PlayerMove.CurrentSpeed = 0;

        // During a performance or an interaction, extra tracks and the current animation are left
        // alone.
        if (!Player.IsPerformancing && !Player.InTheInteraction)
        {
            if (Player.Spine.Anim.state.Tracks.Count > 1)
            {
                for (int i = 1; i < Player.Spine.Anim.state.Tracks.Count; i++)
                {
                    Player.Spine.Anim.state.ClearTrack(i);
                }
            }

            if (Player.Spine.Anim.AnimationName != Player.Spine.雪人动画)
            {
                Player.Spine.SetAnimForce(Player.Spine.普通呼吸, true, true);
            }
            
        }
        
        //如果播放的是Anims中某个值，自动转回普通呼吸
        if (Player.Spine.Anim.AnimationName != Player.Spine.普通呼吸)
        {
            foreach (var anim in Anims)
            {
                if (Player.Spine.Anim.AnimationName == anim)
                {
                    // CanChange is reopened before forcing breathing, as OnEnter also does.
                    Player.Spine.CanChange = true;
                    Player.Spine.SetAnimForce(Player.Spine.普通呼吸, true, true);
                }
            }
        }
    }
}
