/*
 * Drives a rebinding screen with a keyboard layout and a gamepad layout, and which one it uses is
 * fixed when the panel is shown, from InputMgr.IsKeyboard. Input events move a row/column cursor
 * (m_Y, m_X) over the active grid of cells. Confirming a cell enters binding mode, which shows the
 * masks and passes the binding name stored on that cell's Text to InputMgr.TryChangeKeySetting.
 * Saving or resetting runs an InputMgr coroutine whose callback, KeySettingReset, leaves binding
 * mode, starts short cooldowns and redraws the labels and the selection. In gamepad mode, tips on
 * the controller picture are renamed after the action bound to each physical control, and the
 * selected row highlights the tip carrying that row's action name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KeySettingPanel : PanelBase
{
	/// <summary>
	/// Subscribes to InputMgr's static events; every handler checks UIMgr.NeedReturn, either
	/// directly or through the method it calls, before acting.
	/// </summary>
	public override void Init()
	{
		base.Init();
		// The order must match the values list: tips[i] is the picture element for the control
		// values[i], so LT pairs with "<Gamepad>/leftTrigger".
		this.tips = new List<Transform>
		{
			this.LT,
			this.RT,
			this.LB,
			this.RB,
			this.North,
			this.South,
			this.West,
			this.East,
			this.JoystickLeft,
			this.JoystickRight
		};
		InputMgr.HAction += new Action<int>(this.MoveH);
		InputMgr.VAction += new Action<int>(this.MoveV);
		InputMgr.HActionLong += new Action<int>(this.MoveH);
		InputMgr.VActionLong += new Action<int>(this.MoveV);
		// Resetting all bindings from the select button is only offered in gamepad mode.
		InputMgr.SelectD += delegate(float A)
		{
			if (InputMgr.IsKeyboard)
			{
				return;
			}
			if (UIMgr.NeedReturn(base.gameObject, 5, false))
			{
				return;
			}
			this.ResetKeySetting();
		};
		InputMgr.SouthD += delegate(float a)
		{
			if (UIMgr.NeedReturn(base.gameObject, 5, false))
			{
				return;
			}
			// Ignores confirm if the input device changed after the panel opened, since the shown
			// grid belongs to the device captured in DelayShow.
			if (this.IsKeyboard != InputMgr.IsKeyboard)
			{
				return;
			}
			// Builds a "row-column" id, so row 2, column 1 gives "2-1"; OnClick uses it only for
			// its repeat-click cooldown and acts on m_Y and m_X.
			this.OnClick(string.Concat(new object[]
			{
				this.m_Y,
				"-",
				this.m_X
			}));
		};
		// Cancel, right mouse and start all leave through Back, which refuses while a binding is
		// in progress.
		InputMgr.EastD += delegate(float a)
		{
			this.Back();
		};
		InputMgr.Mouse1D += delegate(float a)
		{
			this.Back();
		};
		InputMgr.StartD += delegate(float A)
		{
			this.Back();
		};
	}

	/// <summary>
	/// dir is subtracted, so a positive vertical input lowers the row index.
	/// </summary>
	private void MoveV(int dir)
	{
		if (this.InTheSetting)
		{
			return;
		}
		if (UIMgr.NeedReturn(base.gameObject, 5, false))
		{
			return;
		}
		this.m_Y = ToolFun.MapIndex(this.m_Y - dir, this.IsKeyboard ? this.Items.Count : this.Items1.Count);
		this.UpdateSelected(true);
	}

	private void MoveH(int dir)
	{
		if (this.InTheSetting)
		{
			return;
		}
		if (UIMgr.NeedReturn(base.gameObject, 5, false))
		{
			return;
		}
		// The column range is the item count of the current row, so rows may differ in width.
		this.m_X = ToolFun.MapIndex(this.m_X + dir, this.IsKeyboard ? this.Items[this.m_Y].Items.Count : this.Items1[this.m_Y].Items.Count);
		this.UpdateSelected(true);
	}

	/// <summary>
	/// Enters binding mode for the cell under the cursor; index only identifies the click for the
	/// cooldown check.
	/// </summary>
	public void OnClick(string index)
	{
		if (UIMgr.NeedReturn(base.gameObject, 5, false))
		{
			return;
		}
		// KeySettingReset sets KeySettingCd to 1 second after a binding, so confirming the same
		// cell again within that time is ignored while other cells still respond.
		if (this.m_CurIndex == index && this.KeySettingCd > 0f)
		{
			return;
		}
		// The sound plays before the InTheSetting check, so a confirm during an active binding
		// still sounds but changes nothing.
		AudioMgr.PlaySound(this.ClickClip, AudioMgr.AudioType.Sound, true, false);
		if (this.InTheSetting)
		{
			return;
		}
		this.m_CurIndex = index;
		this.InTheSetting = true;
		this.Mask.SetActive(true);
		this.Mask1.SetActive(true);
		// Every pointer image goes back to white before only the selected one is tinted with
		// SelectedColor.
		this.m_CurItems.ForEach(delegate(KeySettingPanel.Data a)
		{
			a.Items.ForEach(delegate(GameObject b)
			{
				b.transform.GetTInChildren<TargetItem>(true).GetComponent<Image>().color = Color.white;
			});
		});
		this.m_CurItems[this.m_Y].Items[this.m_X].transform.GetTInChildren<TargetItem>().GetComponent<Image>().color = this.SelectedColor;
		// ShowKeySettingContent set the Text's name to the binding key, for example "APlayerUp1",
		// so this tells InputMgr which binding to change.
		MonoSingleton<InputMgr>.Instance.TryChangeKeySetting(this.m_CurItems[this.m_Y].Items[this.m_X].transform.GetChild(0).GetComponent<Text>().name);
	}

	/// <summary>
	/// Closes the panel unless a binding is in progress, the 0.2 s Delay after a binding is still
	/// running, or the pause panel is showing.
	/// </summary>
	private void Back()
	{
		if (this.InTheSetting || this.Delay > 0f)
		{
			return;
		}
		if (UIMgr.NeedReturn(base.gameObject, 5, false))
		{
			return;
		}
		if (PausePanel.Instance.gameObject.activeInHierarchy)
		{
			return;
		}
		// Clearing KeySettingCd means a later reopen does not inherit the repeat-click block.
		DynamicPanel.Instance.BtnClickCD = 0.1f;
		AudioMgr.PlaySound(this.BackClip, AudioMgr.AudioType.Sound, true, false);
		this.KeySettingCd = 0f;
		this.Hide();
	}

	/// <summary>
	/// Reads "column-row": the first number becomes m_X and the second m_Y, so "1-3" selects column
	/// 1 of row 3. int.Parse throws on a part that is not a number.
	/// </summary>
	public void SetIndex(string index)
	{
		if (UIMgr.NeedReturn(base.gameObject, 5, false))
		{
			return;
		}
		this.m_X = int.Parse(index.Split(new char[] { '-' })[0]);
		this.m_Y = int.Parse(index.Split(new char[] { '-' })[1]);
		this.UpdateSelected(true);
	}

	/// <summary>
	/// Shows the pointer only on the selected cell; in gamepad mode it also resets all ten
	/// controller tips and highlights the one named after the selected row's action.
	/// </summary>
	private void UpdateSelected(bool playSound = true)
	{
		if (UIMgr.NeedReturn(base.gameObject, 5, false))
		{
			return;
		}
		if (playSound)
		{
			AudioMgr.PlaySound(this.SelectClip, AudioMgr.AudioType.Sound, true, false);
		}
		this.m_CurItems.ForEach(delegate(KeySettingPanel.Data a)
		{
			a.Items.ForEach(delegate(GameObject b)
			{
				b.transform.GetTInChildren<TargetItem>(true).gameObject.SetActive(false);
			});
		});
		this.m_CurItems[this.m_Y].Items[this.m_X].transform.GetTInChildren<TargetItem>(true).gameObject.SetActive(true);
		// The keyboard layout has no controller picture, so it stops after moving the pointer.
		if (this.IsKeyboard)
		{
			return;
		}
		// On each tip, child 0 is the label (an image with a text child), and children 1 and 2 are
		// the normal and highlighted states; this block puts all ten tips in the normal state.
		this.LT.GetChild(0).gameObject.GetComponent<Image>().color = Color.white;
		this.LT.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().color = Color.white;
		this.LT.GetChild(1).gameObject.SetActive(true);
		this.LT.GetChild(2).gameObject.SetActive(false);
		this.RT.GetChild(0).gameObject.GetComponent<Image>().color = Color.white;
		this.RT.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().color = Color.white;
		this.RT.GetChild(1).gameObject.SetActive(true);
		this.RT.GetChild(2).gameObject.SetActive(false);
		this.LB.GetChild(0).gameObject.GetComponent<Image>().color = Color.white;
		this.LB.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().color = Color.white;
		this.LB.GetChild(1).gameObject.SetActive(true);
		this.LB.GetChild(2).gameObject.SetActive(false);
		this.RB.GetChild(0).gameObject.GetComponent<Image>().color = Color.white;
		this.RB.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().color = Color.white;
		this.RB.GetChild(1).gameObject.SetActive(true);
		this.RB.GetChild(2).gameObject.SetActive(false);
		this.North.GetChild(0).gameObject.GetComponent<Image>().color = Color.white;
		this.North.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().color = Color.white;
		this.North.GetChild(1).gameObject.SetActive(true);
		this.North.GetChild(2).gameObject.SetActive(false);
		this.South.GetChild(0).gameObject.GetComponent<Image>().color = Color.white;
		this.South.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().color = Color.white;
		this.South.GetChild(1).gameObject.SetActive(true);
		this.South.GetChild(2).gameObject.SetActive(false);
		this.West.GetChild(0).gameObject.GetComponent<Image>().color = Color.white;
		this.West.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().color = Color.white;
		this.West.GetChild(1).gameObject.SetActive(true);
		this.West.GetChild(2).gameObject.SetActive(false);
		this.East.GetChild(0).gameObject.GetComponent<Image>().color = Color.white;
		this.East.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().color = Color.white;
		this.East.GetChild(1).gameObject.SetActive(true);
		this.East.GetChild(2).gameObject.SetActive(false);
		this.JoystickLeft.GetChild(0).gameObject.GetComponent<Image>().color = Color.white;
		this.JoystickLeft.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().color = Color.white;
		this.JoystickLeft.GetChild(1).gameObject.SetActive(true);
		this.JoystickLeft.GetChild(2).gameObject.SetActive(false);
		this.JoystickRight.GetChild(0).gameObject.GetComponent<Image>().color = Color.white;
		this.JoystickRight.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().color = Color.white;
		this.JoystickRight.GetChild(1).gameObject.SetActive(true);
		this.JoystickRight.GetChild(2).gameObject.SetActive(false);
		GameObject gameObject = null;
		// Gamepad rows 0 to 5 follow the order of Keys. FindItem matches tip names, which
		// UpdateGamepadTip sets to the action bound to each control.
		switch (this.m_Y)
		{
		case 0:
			gameObject = this.FindItem("APlayerMoveGamepadStick1");
			break;
		case 1:
			gameObject = this.FindItem("AShootGamepadStick");
			break;
		case 2:
			gameObject = this.FindItem("AJumpGamepad");
			break;
		case 3:
			gameObject = this.FindItem("ASprintGamepad");
			break;
		case 4:
			gameObject = this.FindItem("AChangeSkillGamepad");
			break;
		case 5:
			gameObject = this.FindItem("AReleaseSkillGamepad");
			break;
		}
		// The found tip's label and text get the tint (255, 239, 104), and the highlighted child
		// replaces the normal one.
		gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color32(byte.MaxValue, 239, 104, byte.MaxValue);
		gameObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().color = new Color32(byte.MaxValue, 239, 104, byte.MaxValue);
		gameObject.transform.GetChild(1).gameObject.SetActive(false);
		gameObject.transform.GetChild(2).gameObject.SetActive(true);
	}

	/// <summary>
	/// The device mode is captured once here, and the movement and confirm handlers use it until
	/// the next show.
	/// </summary>
	protected override void DelayShow(Action hideEvent = null)
	{
		this.IsKeyboard = InputMgr.IsKeyboard;
		this.m_CurItems = (this.IsKeyboard ? this.Items : this.Items1);
		this.KeyboardParent.SetActive(this.IsKeyboard);
		this.GamepadParent.SetActive(!this.IsKeyboard);
		base.DelayShow(hideEvent);
		this.HideEvent = hideEvent;
		base.FadeIn(Time.timeScale == 0f, null, null, true);
		// Content is filled before UpdateSelected because, in gamepad mode, it names the tips
		// through UpdateGamepadTip, and UpdateSelected looks tips up by those names.
		this.ShowKeySettingContent();
		this.UpdateSelected(false);
		this.ShowKeySettingContent();
		// The masks start hidden; they only block the mouse while a binding is in progress.
		this.Mask.SetActive(false);
		this.Mask1.SetActive(false);
	}

	/// <summary>
	/// On hide, broadcasts UpdateKetTip, sets the pause panel's page index to 2, fades out, then
	/// starts the key-setting save and saves player data.
	/// </summary>
	protected override void DelayHide()
	{
		EventMgr.ExecuteEvent(EventName.UpdateKetTip, null, 0);
		PausePanel.Instance.m_PageIndex = 2;
		base.DelayHide();
		base.FadeOut(Time.timeScale == 0f, null, null, false, true);
		this.SaveKeySetting();
		BaseSingleTon<SaveManager>.Instance.SavePlayerData(true, false, false);
	}

	public void SaveKeySetting()
	{
		// The coroutine runs on the GameManager instead of this panel, so it does not depend on
		// this panel staying active. On completion it calls KeySettingReset.
		BaseMonoSingleTon<GameManager>.Instance.StartCoroutine(MonoSingleton<InputMgr>.Instance.SaveKeySetting(delegate
		{
			this.KeySettingReset();
		}));
	}

	public void ResetKeySetting()
	{
		// Same path as SaveKeySetting, but it runs InputMgr's reset coroutine and then refreshes
		// through KeySettingReset.
		BaseMonoSingleTon<GameManager>.Instance.StartCoroutine(MonoSingleton<InputMgr>.Instance.ResetKetSetting(delegate
		{
			this.KeySettingReset();
		}));
	}

	public void KeySettingReset()
	{
		// m_CurItems is only assigned in DelayShow, so it is null if a save or reset finishes
		// before the panel was ever shown.
		if (this.m_CurItems != null)
		{
			this.m_CurItems.ForEach(delegate(KeySettingPanel.Data b)
			{
				b.Items.ForEach(delegate(GameObject c)
				{
					c.transform.GetTInChildren<TargetItem>(true).GetComponent<Image>().color = Color.white;
				});
			});
		}
		this.InTheSetting = false;
		// Delay blocks Back for 0.2 s, and KeySettingCd blocks repeating the same cell for 1 s;
		// Update counts both down.
		this.Delay = 0.2f;
		this.Mask.SetActive(false);
		this.Mask1.SetActive(false);
		this.KeySettingCd = 1f;
		this.ShowKeySettingContent();
		this.UpdateSelected(true);
		if (!this.IsKeyboard)
		{
			this.UpdateGamepadTip();
		}
	}

	/// <summary>
	/// Writes the current binding text into every cell and stores the binding key in each Text's
	/// name, for OnClick to pass on.
	/// </summary>
	private void ShowKeySettingContent()
	{
		if (!this.IsKeyboard)
		{
			this.UpdateGamepadTip();
		}
		KeyCfg keyCfg = InputMgr.KeyCfg;
		Action<GameObject, string> showKey = delegate(GameObject item, string key)
		{
			Text text = item.transform.GetChild(0).GetComponent<Text>();
			text.text = this.GetKey(keyCfg.Keys[key]);
			text.name = key;
		};
		string[] keyboardKeys = new string[]
		{
			"APlayerUp",
			"APlayerDown",
			"APlayerLeft",
			"APlayerRight",
			"AJumpKeyboard",
			"ASprintKeyboard",
			"AReleaseSkillKeyboard",
			"AChangeSkillKeyboard"
		};
		// Keyboard row i has two cells for one action, with suffixes "1" and "2": row 0 shows
		// "APlayerUp1" and "APlayerUp2". Items therefore needs at least eight rows of two cells.
		for (int i = 0; i < keyboardKeys.Length; i++)
		{
			showKey(this.Items[i].Items[0], keyboardKeys[i] + "1");
			showKey(this.Items[i].Items[1], keyboardKeys[i] + "2");
		}
		// Gamepad row j shows only Keys[j], in its first cell; both grids are filled whatever the
		// current mode.
		for (int j = 0; j < this.Keys.Count; j++)
		{
			showKey(this.Items1[j].Items[0], this.Keys[j]);
		}
	}

	/// <summary>
	/// Takes the text after the last '/' and upper-cases its first letter, so
	/// "&lt;Gamepad&gt;/buttonSouth" gives "ButtonSouth"; a path with no '/' is used whole.
	/// </summary>
	public string GetKey(string keyPath)
	{
		string text = keyPath.Substring(keyPath.LastIndexOf('/') + 1, keyPath.Length - keyPath.LastIndexOf('/') - 1);
		return text.ToUpper()[0].ToString() + text.Substring(1, text.Length - 1);
	}

	/// <summary>
	/// A control with a gamepad action bound to it shows its label with that action's text, and its
	/// tip is named after the action. An unbound control gets the name "-1" and a hidden label.
	/// </summary>
	public void UpdateGamepadTip()
	{
		for (int i = 0; i < this.tips.Count; i++)
		{
			if (this.Contain(this.values[i]))
			{
				this.tips[i].GetChild(0).gameObject.SetActive(true);
				this.tips[i].GetChild(0).GetChild(0).GetComponent<TransText>().UpdateTrans(this.GetTextId(this.GetKeyByValue(this.values[i])));
				this.tips[i].name = this.GetKeyByValue(this.values[i]);
			}
			else
			{
				this.tips[i].name = "-1";
				this.tips[i].GetChild(0).gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns the first tip whose name equals str, or null when none does.
	/// </summary>
	public GameObject FindItem(string str)
	{
		foreach (Transform transform in this.tips)
		{
			if (transform.name == str)
			{
				return transform.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// True when any action from Keys is bound to value; keyboard actions bound to the same path
	/// are ignored.
	/// </summary>
	public bool Contain(string value)
	{
		bool result = false;
		InputMgr.KeyCfg.Keys.ForEach(delegate(KeyValuePair<string, string> a)
		{
			if (a.Value == value && this.Keys.Contains(a.Key))
			{
				result = true;
			}
		});
		return result;
	}

	/// <summary>
	/// Returns the gamepad action bound to value, or an empty string; with several matches, the
	/// last one visited wins.
	/// </summary>
	public string GetKeyByValue(string value)
	{
		string key = "";
		InputMgr.KeyCfg.Keys.ForEach(delegate(KeyValuePair<string, string> a)
		{
			if (a.Value == value && this.Keys.Contains(a.Key))
			{
				key = a.Key;
			}
		});
		return key;
	}

	/// <summary>
	/// Maps each gamepad action to the text id shown on its controller tip; any other key gives 0.
	/// </summary>
	public int GetTextId(string key)
	{
		switch (key)
		{
		case "APlayerMoveGamepadStick1":
			return 5245446;
		case "AShootGamepadStick":
			return 5245447;
		case "AJumpGamepad":
			return 5245448;
		case "ASprintGamepad":
			return 5245449;
		case "AChangeSkillGamepad":
			return 5245450;
		case "AReleaseSkillGamepad":
			return 5245451;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Both timers count down on TimeManager.DeltaTime and keep going below zero; the checks only
	/// test for a value above zero.
	/// </summary>
	private void Update()
	{
		this.KeySettingCd -= TimeManager.DeltaTime;
		this.Delay -= TimeManager.DeltaTime;
	}

	/// <summary>
	/// Keyboard grid: one Data per row, holding that row's cells.
	/// </summary>
	[Header("键鼠改键元素")]
	public List<KeySettingPanel.Data> Items;

	/// <summary>
	/// Gamepad grid, with rows in the order of Keys.
	/// </summary>
	[Header("手柄改键元素")]
	public List<KeySettingPanel.Data> Items1;

	[FieldName("键盘改键界面")]
	public GameObject KeyboardParent;

	[FieldName("手柄改键界面")]
	public GameObject GamepadParent;

	[FieldName("改键期间阻挡鼠标用的遮罩")]
	public GameObject Mask;

	[FieldName("改键期间阻挡鼠标用的遮罩")]
	public GameObject Mask1;

	[FieldName("选中时的指针颜色")]
	public Color SelectedColor = new Color(1f, 0f, 0f, 1f);

	[Header("手柄按键对应的提示物体")]
	public Transform LT;

	public Transform RT;

	public Transform LB;

	public Transform RB;

	public Transform North;

	public Transform South;

	public Transform West;

	public Transform East;

	public Transform JoystickLeft;

	public Transform JoystickRight;

	[HideInInspector]
	public float KeySettingCd;

	[HideInInspector]
	public bool InTheSetting;

	[HideInInspector]
	public bool IsKeyboard;

	[HideInInspector]
	public float Delay;

	/// <summary>
	/// Controller tips in the order of values, built in Init.
	/// </summary>
	private List<Transform> tips = new List<Transform>();

	private List<string> values = new List<string>
	{
		"<Gamepad>/leftTrigger",
		"<Gamepad>/rightTrigger",
		"<Gamepad>/leftShoulder",
		"<Gamepad>/rightShoulder",
		"<Gamepad>/buttonNorth",
		"<Gamepad>/buttonSouth",
		"<Gamepad>/buttonWest",
		"<Gamepad>/buttonEast",
		"<Gamepad>/leftStick",
		"<Gamepad>/rightStick"
	};

	/// <summary>
	/// Gamepad action names; their order sets the gamepad row order used by ShowKeySettingContent
	/// and UpdateSelected.
	/// </summary>
	private List<string> Keys = new List<string>
	{
		"APlayerMoveGamepadStick1",
		"AShootGamepadStick",
		"AJumpGamepad",
		"ASprintGamepad",
		"AChangeSkillGamepad",
		"AReleaseSkillGamepad"
	};

	/// <summary>
	/// Selected row index into m_CurItems.
	/// </summary>
	private int m_Y;

	/// <summary>
	/// Selected column index within the row.
	/// </summary>
	private int m_X;

	/// <summary>
	/// The "row-column" id of the last confirmed cell, compared for the repeat-click cooldown.
	/// </summary>
	private string m_CurIndex;

	/// <summary>
	/// The grid in use, Items or Items1, chosen in DelayShow.
	/// </summary>
	private List<KeySettingPanel.Data> m_CurItems;

	/// <summary>
	/// One row of cells. Each cell's first child holds the Text, and a TargetItem pointer image
	/// sits below it.
	/// </summary>
	[Serializable]
	public struct Data
	{
		public List<GameObject> Items;
	}
}
