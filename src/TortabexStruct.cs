using UnityEngine;

/// <summary>
/// 各个结构
/// </summary>
public class TortabexStruct : MonoBehaviour
{
}
