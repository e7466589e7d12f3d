using UnityEngine;

/// <summary>
/// 标签
/// </summary>
public class TortabexTag : MonoBehaviour
{
    //标签类型
    [EnumName("标签类型")]
    public TortabexTagEnum TortabexTagEnum;
   
}
