/*
 * On each enable, picks the sprite and the Spine animation name whose index equals the current
 * language id, skipping either list when it is null or empty.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class LanguageTool1 : MonoBehaviour
{
    public List<string> SpineAnims;
    public List<Sprite> Sprites;

    public void OnEnable()
    {
        if (Sprites != null && Sprites.Count > 0)
            GetComponent<SpriteRenderer>().sprite = Sprites[(int)GameManager.Instance.LanguageId];
        if (SpineAnims != null && SpineAnims.Count > 0)
            GetComponent<SkeletonAnimation>().AnimationName = SpineAnims[(int)GameManager.Instance.LanguageId];
    }
}
