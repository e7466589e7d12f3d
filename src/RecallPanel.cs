/*
 * Shows recall groups from cfgRecallGroup in a paged 3 by 2 grid with two tabs, one for type 0
 * groups and one for type 1, driven by InputMgr events. Init binds the handlers and collects each
 * tab's six cells from its parent transform. DelayShow loads both id lists, selects tab 0 and
 * fills the first page. The move handlers shift a shared cursor (m_CurMiddleX column, m_CurMiddleY
 * row) and call ChangePage when it leaves the grid. ChangePage refills the active tab's cells,
 * resets the cursor and updates the page number images.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RecallPanel : PanelBase
{
	/// <summary>
	/// Indexed [column, row], three columns by two rows, so one page holds six cells.
	/// </summary>
	private TortabexButton[,] m_JuQing = new TortabexButton[3, 2];

	private TortabexButton[,] m_GuoChang = new TortabexButton[3, 2];

	[FieldName("当前页数图片")]
	public TransImage CurPage;

	[FieldName("总页数图片")]
	public TransImage TotalPage;

	[FieldName("剧情元素的父物体")]
	public Transform JuQingItemParent;

	[FieldName("过场元素的父物体")]
	public Transform GuoChangItemParent;

	[FieldName("菜单按钮")]
	public List<TortabexButton> MenuBtns;

	private int m_CurIndexTop;

	private int m_CurMiddleX;

	private int m_CurMiddleY;

	private int m_CurIndexBottom;

	/// <summary>
	/// Used to map the page index and for the total page image; DelayShow derives it from the type
	/// 0 list only.
	/// </summary>
	private int m_CurTotalPageCount;

	private int m_CurPageStartItemId;

	private List<int> m_JuQingIds;

	private List<int> m_GuoChangIds;

	public static RecallPanel Instance;

	/// <summary>
	/// Pages in the active tab's list, recomputed in ChangePage; the move handlers compare
	/// m_CurIndexBottom with m_CurMaxPage - 1 to decide whether a next page exists.
	/// </summary>
	private int m_CurMaxPage;

	private int CurIndexTop
	{
		get
		{
			return m_CurIndexTop;
		}
		set
		{
			// (value + 2) % 2 maps -1 to 1 and 2 to 0, so a step either way from one tab lands on
			// the other; only the selected tab's parent stays active.
			m_CurIndexTop = (value + 2) % 2;
			JuQingItemParent.gameObject.SetActive(m_CurIndexTop == 0);
			GuoChangItemParent.gameObject.SetActive(m_CurIndexTop == 1);
		}
	}

	public override void Init()
	{
		base.Init();
		Instance = this;
		base.gameObject.SetActive(value: false);
		InputMgr.StartD += Back;
		InputMgr.EastD += Back;
		InputMgr.Mouse1D += Back;
		InputMgr.SouthD += Click;
		InputMgr.LTD += MoveLTop;
		InputMgr.RTD += MoveRTop;
		InputMgr.HAction += MoveH;
		InputMgr.VAction += MoveV;
		InputMgr.HActionLong += MoveH;
		InputMgr.VActionLong += MoveV;
		InputMgr.LBD += MoveLBottom;
		InputMgr.RBD += MoveRBottom;
		// 两个分页的格子按子物体顺序排（每行3个）
		for (int i = 0; i < 6; i++)
		{
			// Child i goes to column i % 3, row i / 3, e.g. child 4 lands at [1, 1]. Tab 1 reads
			// its button from the cell or its descendants, inactive ones included, and later code
			// finds GuoChangItem on that button's parent.
			m_JuQing[i % 3, i / 3] = JuQingItemParent.GetChild(i).GetComponent<TortabexButton>();
			m_GuoChang[i % 3, i / 3] = GuoChangItemParent.GetChild(i).GetComponentInChildren<TortabexButton>(true);
		}
	}

	public void Back(float obj)
	{
		// Start, East and right mouse all route here.
		if (!UIMgr.NeedReturn(base.gameObject, 5, true))
		{
			Hide();
		}
	}

	private void Click(float obj)
	{
		if (UIMgr.NeedReturn(base.gameObject, 5))
		{
			return;
		}
		if (CurIndexTop == 0)
		{
			// Clicks the cell under the cursor in whichever tab is showing.
			m_JuQing[m_CurMiddleX, m_CurMiddleY].Click();
		}
		else
		{
			m_GuoChang[m_CurMiddleX, m_CurMiddleY].Click();
		}
	}

	private void MoveLTop(float obj)
	{
		HideCD = 0.35f;
		if (UIMgr.NeedReturn(base.gameObject, 5))
		{
			return;
		}
		// Changing tabs only swaps the visible parent and the menu highlight; grid contents,
		// cursor and page index stay as they were.
		CurIndexTop = ToolFun.MapIndex(CurIndexTop - 1, 2);
		for (int i = 0; i < 2; i++)
		{
			if (i != CurIndexTop)
			{
				MenuBtns[i].Exit();
			}
			else
			{
				MenuBtns[i].Enter();
			}
		}
	}

	private void MoveRTop(float obj)
	{
		HideCD = 0.35f;
		if (UIMgr.NeedReturn(base.gameObject, 5))
		{
			return;
		}
		CurIndexTop = ToolFun.MapIndex(CurIndexTop + 1, 2);
		for (int i = 0; i < 2; i++)
		{
			if (i != CurIndexTop)
			{
				MenuBtns[i].Exit();
			}
			else
			{
				MenuBtns[i].Enter();
			}
		}
	}

	protected override void DelayShow(Action hideEvent = null)
	{
		base.DelayShow(hideEvent);
		FadeIn();
		// 剧情（type 0）和过场（type 1）的回忆组，从剧情分页的第一页开始
		m_JuQingIds = BaseSingleTon<ConfigManager>.Instance.cfgRecallGroup.AllConfigs.FindAll(a => a.type == 0).ConvertAll(a => a.id);
		m_GuoChangIds = BaseSingleTon<ConfigManager>.Instance.cfgRecallGroup.AllConfigs.FindAll(a => a.type == 1).ConvertAll(a => a.id);
		CurIndexTop = 0;
		// There is at least one page even when the list is empty; e.g. 13 groups give ceil(13 / 6)
		// = 3 pages.
		m_CurTotalPageCount = Mathf.Max(1, Mathf.CeilToInt(m_JuQingIds.Count / 6f));
		CommonReset(m_CurTotalPageCount);
		// Passes the page index unchanged and fills the first page after CommonReset zeroed it.
		ChangePage(0);
	}

	protected override void DelayHide()
	{
		base.DelayHide();
		FadeOut();
		// Runs the event named by this string once the panel hides; RecallPanel1 does the same.
		ToolFun.ExecuteEvents("【自由行动】");
	}

	public void CommonReset(int totalPage)
	{
		m_CurMiddleX = 0;
		m_CurMiddleY = 0;
		m_CurPageStartItemId = 0;
		m_CurIndexBottom = 0;
		// Sets the page images to 1 of totalPage but leaves cell contents to ChangePage.
		CurPage.SetSpriteAsync("阶段数字1");
		TotalPage.SetSpriteAsync("阶段数字" + totalPage);
	}

	private void MoveV(int obj)
	{
		if (UIMgr.NeedReturn(base.gameObject, 5))
		{
			return;
		}
		if (CurIndexTop == 0)
		{
			// A positive obj lowers the row index. Leaving rows 0..1 turns the page if one exists
			// in that direction, otherwise the row is clamped.
			m_CurMiddleY -= obj;
			if (m_CurMiddleY < 0)
			{
				if (m_CurIndexBottom != 0)
				{
					ChangePage(-1);
				}
				else
				{
					m_CurMiddleY = 0;
				}
				return;
			}
			if (m_CurMiddleY > 1)
			{
				if (m_CurIndexBottom != m_CurMaxPage - 1)
				{
					ChangePage(1);
				}
				else
				{
					m_CurMiddleY = 1;
				}
				return;
			}
			// An occupied cell (ItemId not -1) becomes the only highlighted one: Enter on it and
			// Exit on the other five.
			if (m_JuQing[m_CurMiddleX, m_CurMiddleY].GetComponent<JuQingItem>().ItemId != -1)
			{
				for (int i = 0; i < 3; i++)
				{
					for (int j = 0; j < 2; j++)
					{
						if (i == m_CurMiddleX && j == m_CurMiddleY)
						{
							m_JuQing[i, j].Enter();
						}
						else
						{
							m_JuQing[i, j].Exit();
						}
					}
				}
				return;
			}
			// Stepping to a higher row onto an empty cell opens the next page if there is one;
			// otherwise the step is undone.
			if (obj == -1 && m_CurIndexBottom != m_CurMaxPage - 1)
			{
				ChangePage(1);
				return;
			}
			m_CurMiddleY += obj;
		}
		else
		{
			// Same as tab 0, except that an empty cell always undoes the step, with no next-page
			// jump.
			m_CurMiddleY -= obj;
			if (m_CurMiddleY < 0)
			{
				if (m_CurIndexBottom != 0)
				{
					ChangePage(-1);
				}
				else
				{
					m_CurMiddleY = 0;
				}
				return;
			}
			if (m_CurMiddleY > 1)
			{
				if (m_CurIndexBottom != m_CurMaxPage - 1)
				{
					ChangePage(1);
				}
				else
				{
					m_CurMiddleY = 1;
				}
				return;
			}
			if (m_GuoChang[m_CurMiddleX, m_CurMiddleY].transform.parent.GetComponent<GuoChangItem>().ItemId != -1)
			{
				for (int k = 0; k < 3; k++)
				{
					for (int l = 0; l < 2; l++)
					{
						if (k == m_CurMiddleX && l == m_CurMiddleY)
						{
							m_GuoChang[k, l].Enter();
						}
						else
						{
							m_GuoChang[k, l].Exit();
						}
					}
				}
				return;
			}
			m_CurMiddleY += obj;
		}
	}

	public void MoveH(int obj)
	{
		if (UIMgr.NeedReturn(base.gameObject, 5))
		{
			return;
		}
		if (CurIndexTop == 0)
		{
			// A positive obj moves one column right; the edges turn the page or clamp to columns
			// 0..2 as in MoveV.
			m_CurMiddleX += obj;
			if (m_CurMiddleX < 0)
			{
				if (m_CurIndexBottom != 0)
				{
					ChangePage(-1);
				}
				else
				{
					m_CurMiddleX = 0;
				}
				return;
			}
			if (m_CurMiddleX > 2)
			{
				if (m_CurIndexBottom != m_CurMaxPage - 1)
				{
					ChangePage(1);
				}
				else
				{
					m_CurMiddleX = 2;
				}
				return;
			}
			if (m_JuQing[m_CurMiddleX, m_CurMiddleY].GetComponent<JuQingItem>().ItemId != -1)
			{
				for (int i = 0; i < 3; i++)
				{
					for (int j = 0; j < 2; j++)
					{
						if (i == m_CurMiddleX && j == m_CurMiddleY)
						{
							m_JuQing[i, j].Enter();
						}
						else
						{
							m_JuQing[i, j].Exit();
						}
					}
				}
				return;
			}
			// Stepping right onto an empty cell opens the next page when one exists; in tab 1 the
			// step is simply undone.
			if (obj == 1 && m_CurIndexBottom != m_CurMaxPage - 1)
			{
				ChangePage(1);
				return;
			}
			m_CurMiddleX -= obj;
		}
		else
		{
			m_CurMiddleX += obj;
			if (m_CurMiddleX < 0)
			{
				if (m_CurIndexBottom != 0)
				{
					ChangePage(-1);
				}
				else
				{
					m_CurMiddleX = 0;
				}
				return;
			}
			if (m_CurMiddleX > 2)
			{
				if (m_CurIndexBottom != m_CurMaxPage - 1)
				{
					ChangePage(1);
				}
				else
				{
					m_CurMiddleX = 2;
				}
				return;
			}
			if (m_GuoChang[m_CurMiddleX, m_CurMiddleY].transform.parent.GetComponent<GuoChangItem>().ItemId != -1)
			{
				for (int k = 0; k < 3; k++)
				{
					for (int l = 0; l < 2; l++)
					{
						if (k == m_CurMiddleX && l == m_CurMiddleY)
						{
							m_GuoChang[k, l].Enter();
						}
						else
						{
							m_GuoChang[k, l].Exit();
						}
					}
				}
				return;
			}
			m_CurMiddleX -= obj;
		}
	}

	public void MoveRBottom(float obj)
	{
		// Shoulder buttons page through ChangePage, which also resets the cursor.
		if (!UIMgr.NeedReturn(base.gameObject, 5))
		{
			ChangePage(1);
		}
	}

	public void MoveLBottom(float obj)
	{
		if (!UIMgr.NeedReturn(base.gameObject, 5))
		{
			ChangePage(-1);
		}
	}

	private void ChangePage(int dir)
	{
		m_CurIndexBottom = ToolFun.MapIndex(m_CurIndexBottom + dir, m_CurTotalPageCount);
		switch (CurIndexTop)
		{
		case 0:
			// Each page starts at index * 6 in the id list, e.g. page 2 shows items 12 to 17.
			m_CurPageStartItemId = m_CurIndexBottom * 6;
			UpdateJuQing();
			// The cursor returns to [0, 0], and OnEnter is called on that cell.
			m_JuQing[0, 0].OnEnter();
			m_CurMaxPage = Mathf.CeilToInt(1f * (float)m_JuQingIds.Count / 6f);
			m_CurMiddleX = 0;
			m_CurMiddleY = 0;
			break;
		case 1:
			m_CurPageStartItemId = m_CurIndexBottom * 6;
			UpdateGuoChange();
			m_GuoChang[0, 0].OnEnter();
			m_CurMaxPage = Mathf.CeilToInt(1f * (float)m_GuoChangIds.Count / 6f);
			m_CurMiddleX = 0;
			m_CurMiddleY = 0;
			break;
		}
		// Sprite names append the 1-based page number, e.g. page index 1 shows image 2.
		CurPage.SetSpriteAsync("阶段数字" + (m_CurIndexBottom + 1));
		TotalPage.SetSpriteAsync("阶段数字" + m_CurTotalPageCount);
	}

	private void UpdateJuQing()
	{
		// Rows are outer and columns inner, so offset walks [0,0], [1,0], [2,0], [0,1] and on, the
		// order Init used. Cells past the list end get ItemId -1, the marker the move handlers
		// test, and are hidden; e.g. 8 ids on page 1 fill two cells and hide four.
		int offset = 0;
		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				if (m_CurPageStartItemId + offset < m_JuQingIds.Count)
				{
					m_JuQing[j, i].gameObject.SetActive(value: true);
					m_JuQing[j, i].GetComponent<JuQingItem>().ItemId = m_JuQingIds[m_CurPageStartItemId + offset];
				}
				else
				{
					m_JuQing[j, i].GetComponent<JuQingItem>().ItemId = -1;
					m_JuQing[j, i].gameObject.SetActive(value: false);
				}
				offset++;
			}
		}
	}

	private void UpdateGuoChange()
	{
		// Same fill as UpdateJuQing, but the id is stored on the GuoChangItem of the button's
		// parent, and only the button object is hidden.
		int offset = 0;
		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				if (m_CurPageStartItemId + offset < m_GuoChangIds.Count)
				{
					m_GuoChang[j, i].gameObject.SetActive(value: true);
					m_GuoChang[j, i].transform.parent.GetComponent<GuoChangItem>().ItemId = m_GuoChangIds[m_CurPageStartItemId + offset];
				}
				else
				{
					m_GuoChang[j, i].transform.parent.GetComponent<GuoChangItem>().ItemId = -1;
					m_GuoChang[j, i].gameObject.SetActive(value: false);
				}
				offset++;
			}
		}
	}
}
