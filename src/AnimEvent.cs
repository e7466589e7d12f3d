using System.Collections.Generic;
using UnityEngine;

public class AnimEvent : MonoBehaviour
{
    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="args">动画名字和循环</param>
    public void SetSpineAnim(List<string> args)
	{
        GetComponentInChildren<SpineBase>().SetAnimForce(args[0], args[1].StringToBool());
    }

    /// <summary>
    /// 播放动画序列，最后一个参数是循环
    /// </summary>
    /// <param name="args">动画列表，循环</param>
    public void SetSpineAnimQueue(List<string> args)
	{
        List<string> tempStr = new List<string>();
        args.ForEach(a =>
        {
            tempStr.Add(a);
        });
        // The last argument is the loop flag and is taken out of the list, so it needs at least
        // one animation name before it.
        string loop = args[args.Count - 1];
        tempStr.RemoveAt(args.Count - 1);
        GetComponentInChildren<SpineBase>().SetAnimQueue(tempStr, loop.StringToBool());

    }

    /// <summary>
    /// 发射，可以传多个参数
    /// </summary>
    /// <param name="args">发射器id会通过发射器子物体的emitter脚本确定id</param>
    public void Shoot(List<string> args)
	{
		Boss.Instance.Emitters.ForEach(a =>
		{
			// Every arg is parsed, once for each emitter, and every emitter whose ID matches any arg fires.
			// A non-numeric arg throws.
			if (args.Exists(s => a.ID == int.Parse(s)))
			{
				a.StartShoot();
			}
		});
	}

    /// <summary>
    /// 停止发射，可以传多个参数
    /// </summary>
    /// <param name="args">发射器id会通过发射器子物体的emitter脚本确定id</param>
    public void StopShoot(List<string> args)
	{
		Boss.Instance.Emitters.ForEach(a =>
		{
			if (args.Exists(s => a.ID == int.Parse(s)))
			{
				a.StopShoot();
			}
		});
	}

	public void ChangeCollider(int colliderIndex)
	{
        for (int i = 0; i < Boss.Instance.Colliders.Count; i++)
        {
            // Only the collider at colliderIndex stays enabled. An index out of range disables all
            // of them.
            Boss.Instance.Colliders[i].enabled = colliderIndex == i;        
        }
    }
}
