/*
 * Rebuilds a horizontal row of prop icons. It counts the props whose ID is not -1, sets the layout
 * spacing for that count, clears the old children and adds one TransImage icon for each of those
 * props.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PropItem : MonoBehaviour
{
    [Header("各数量间距")] 
    public List<float> Spacing;

    public void Show(List<Prop> items)
    {
        int itemCount = 0;
        items.ForEach(a =>
        {
            itemCount += (a.ID == -1 ? 0 : 1);
        });

        // Spacing is indexed by the count minus one, so three props read Spacing[2], and zero
        // props also read Spacing[0].
        GetComponent<HorizontalLayoutGroup>().spacing = Spacing[itemCount == 0 ? 0 : itemCount - 1];
        
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        items.ForEach(a =>
        {
            if (a.ID != -1)
            {
                GameObject obj = new GameObject
                {
                    transform = { parent = transform }
                };
                obj.transform.LocalIdentity();
                TransImage transImage = obj.AddComponent<TransImage>();
                
                ImageEx.SetSpriteAsync(transImage, ToolFun.PathAdd(DataMgr.AssetPathDic[DataMgr.PropsDic[a.ID].iconNormal], "小"), true, AssetLoadType.Permanent);
            }
        });
    }
}
