/*
 * Fills three leaderboard rows around the player's place and shows them only when the player is
 * near. InitRank asks RocketPanel to build its ranking and reads the player's place from its
 * PlayerRank text. It then picks a window of three entries from RocketPanel.temp, writes place,
 * name and rounded score into each row, and colours the player's row. Update shows the row parent
 * only while the player is within 6 units and the save's First flag is clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rank : MonoBehaviour
{
    [FieldName("主角排名颜色")]
    public Color PlayerColor;
    [FieldName("其他人员排名颜色")]
    public Color OtherColor;
    [FieldName("UI父物体")]
    public Transform Parent;
    void Start()
    {
        InitRank();
    }
    public void InitRank()
    {
        RocketPanel.Instance.InitRank();
        int rank = int.Parse(RocketPanel.Instance.PlayerRank.text);
        int start = 0;
        // The window start is zero-based. Place 1 shows places 1 to 3, place 8 shows 6 to 8 and
        // place 7 shows 5 to 7. Any other place p shows p-1 to p+1, so place 4 shows 3 to 5.
        if (rank==1)
        {
            start = 0;
        }
        else  if (rank == 8)
        {
            start = 5;
        }
        else if (rank == 7)
        {
            start = 4;
        }
        else
        {
            start = rank-2;
        }
        for (int i= start;i<start+3;i++)
        {
            // Row i - start holds children 0, 1 and 2 as place, name and score. The name is looked
            // up in cfgText by the entry's key and indexed by the current language.
            Parent.GetChild(i - start).GetChild(0).GetComponent<Text>().text = (i+1).ToString();
            Parent.GetChild(i - start).GetChild(1).GetComponent<Text>().text = BaseSingleTon<ConfigManager>.Instance.cfgText[RocketPanel.Instance.temp[i].Item1].contents[BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode()];
            Parent.GetChild(i - start).GetChild(2).GetComponent<Text>().text = Mathf.RoundToInt(RocketPanel.Instance.temp[i].Item2).ToString();
            if (i + 1 == rank)
            {
                Parent.GetChild(i - start).GetChild(0).GetComponent<Text>().color = PlayerColor;
                Parent.GetChild(i - start).GetChild(1).GetComponent<Text>().color = PlayerColor;
                Parent.GetChild(i - start).GetChild(2).GetComponent<Text>().color = PlayerColor;
            }
            else
            {
                Parent.GetChild(i - start).GetChild(0).GetComponent<Text>().color = OtherColor;
                Parent.GetChild(i - start).GetChild(1).GetComponent<Text>().color = OtherColor;
                Parent.GetChild(i - start).GetChild(2).GetComponent<Text>().color = OtherColor;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // A missing player hides the rows. Every path except the near-and-not-First case ends at
        // the hide on the last line.
        if(Player.Instance==null)
        {
            Parent.gameObject.SetActive(false);
          
        }
        else if(Vector2.Distance(Player.Instance.transform.position,transform.position)<6 && !BaseSingleTon<SaveManager>.Instance.CurSave2Data.First)
        {
            Parent.gameObject.SetActive(true);
            return;
        }
        Parent.gameObject.SetActive(false);
    }
}
