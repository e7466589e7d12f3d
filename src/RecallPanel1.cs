/*
 * Builds one recall button per cfgRecall row, each carrying its config id in a RecallItem. Init
 * registers input handlers; DelayShow reloads the rows and rebuilds the buttons under BtnParent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RecallPanel1 : PanelBase
{
	[HideInInspector]
	public List<TortabexButton> Btns = new List<TortabexButton>();

	[FieldName("按钮父物体")]
	public Transform BtnParent;

	[FieldName("按钮预制体")]
	public GameObject BtnPrefab;

	private List<RowCfgRecall> m_CfgRecalls;

	private List<TortabexButton> m_Btns;

	private bool m_IsFold;

	public static RecallPanel1 Instance;

	private bool IsFold
	{
		get
		{
			return m_IsFold;
		}
		set
		{
			m_IsFold = value;
		}
	}

	public override void Init()
	{
		base.Init();
		Instance = this;
		base.gameObject.SetActive(value: false);
		// The North and Start handlers check UIMgr.NeedReturn before acting; the South handler
		// calls Goto without that check.
		InputMgr.NorthD += delegate
		{
			if (!UIMgr.NeedReturn(base.gameObject, 5))
			{
				FoleOrUnfold();
			}
		};
		InputMgr.StartD += delegate
		{
			if (!UIMgr.NeedReturn(base.gameObject, 5, true))
			{
				Back();
			}
		};
		InputMgr.HAction += MoveH;
		InputMgr.HActionLong += MoveH;
		InputMgr.SouthD += delegate
		{
			Goto();
		};
	}

	protected override void DelayShow(Action hideEvent = null)
	{
		base.DelayShow(hideEvent);
		FadeIn();
		// 每个回忆配置一个按钮
		m_CfgRecalls = BaseSingleTon<ConfigManager>.Instance.cfgRecall.AllConfigs;
		CreateAllItems();
	}

	protected override void DelayHide()
	{
		base.DelayHide();
		FadeOut();
		ToolFun.ExecuteEvents("【自由行动】");
	}

	private void CreateAllItems()
	{
		// Old children are destroyed before new ones are made, so repeated shows do not stack
		// buttons; Destroy takes effect at frame end, so old and new children share BtnParent
		// until then.
		foreach (Transform item in BtnParent)
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
		m_CfgRecalls.ForEach(delegate(RowCfgRecall a)
		{
			UnityEngine.Object.Instantiate(BtnPrefab, BtnParent).GetComponent<RecallItem>().ItemID = a.id;
		});
	}

	public void FoleOrUnfold()
	{
		// Only flips the flag; nothing else reads it here.
		IsFold = !IsFold;
	}

	public void Back()
	{
		MonoBehaviour.print("退出");
	}

	public void Goto()
	{
	}

	public void MoveH(int dir)
	{
		UIMgr.NeedReturn(base.gameObject, 5);
	}
}
