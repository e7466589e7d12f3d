using UnityEngine.UI;

/// <summary>
/// 多语言界面上的按钮
/// </summary>
public class TransButton : Button
{
}
