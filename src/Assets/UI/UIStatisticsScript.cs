/*
 * Fills the statistics screen when it becomes active. It hides several HUD elements found by name,
 * has StatisticsScript save its calculated statistics, and then writes each returned value into
 * the text slot with the same index. Four bar images are then resized: two show ratios against
 * stats[1], and two show each part's share of stats[6] + stats[7].
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStatisticsScript : MonoBehaviour
{
    public Text[] statstext;
    public Text wastedhealthpatchtext;
    public RectTransform[] chartImages;


    public virtual void OnEnable()
    {
        GameObject.Find("SpawnPointsImage").GetComponent<RawImage>().enabled = false;
        GameObject.Find("NSpawnPointsImage").GetComponent<RawImage>().enabled = false;
        GameObject.Find("NSpawnPointsText").GetComponent<Text>().enabled = false;
        GameObject.Find("HighScoreText").GetComponent<Text>().enabled = false;
        GameObject.Find("ScoreText").GetComponent<Text>().enabled = false;
        GameObject.Find("StatisticsSystem").GetComponent<StatisticsScript>().saveCalculatedStatistics();
        float[] stats = null;
        stats = GameObject.Find("StatisticsSystem").GetComponent<StatisticsScript>().getStatistics();
        int i = 0;
        // Each index is written into statstext without a bounds check, so statstext needs at least
        // as many entries as the returned array. Index 7 is also read below, so the array must
        // hold at least eight values.
        for (i = 0; i < stats.Length; i++)
            statstext[i].text = stats[i].ToString();
        wastedhealthpatchtext.text = statstext[7].text;
        float shots = 0;
        float shotsfired = 0;
        float ratio = 0;
        float height;
        Vector2 size;
        shots = stats[2];
        shotsfired = stats[1];
        // The rounding guards the division. A count under 0.5 rounds to zero, and the bar then
        // falls back to a 1-unit stub instead of dividing. Otherwise height = ratio * 80; for
        // example, 30 of 40 gives 0.75 * 80 = 60.
        if (Mathf.RoundToInt(shotsfired) != 0)
        {
            ratio = shots / shotsfired;
            height = ratio * 80;
            size = chartImages[0].sizeDelta;
            size.y = height;
            chartImages[0].sizeDelta = size;
        }
        else
        {
            height = 1;
            size = chartImages[0].sizeDelta;
            size.y = height;
            chartImages[0].sizeDelta = size;
        }
        // The second bar reuses the same stats[1] denominator, so both bars are scaled against one
        // count.
        shots = stats[3];
        if (Mathf.RoundToInt(shotsfired) != 0)
        {
            ratio = shots / shotsfired;
            height = ratio * 80;
            size = chartImages[1].sizeDelta;
            size.y = height;
            chartImages[1].sizeDelta = size;
        }
        else
        {
            height = 1;
            size = chartImages[1].sizeDelta;
            size.y = height;
            chartImages[1].sizeDelta = size;
        }
        float damage = 0;
        float damagetotal = 0;
        damage = stats[6];
        // Bars 2 and 3 split the total between its two parts. For example, 30 and 10 give ratios
        // of 0.75 and 0.25 and heights of 60 and 20, which together fill 80.
        damagetotal = stats[6] + stats[7];
        if (Mathf.RoundToInt(damagetotal) != 0)
        {
            ratio = damage / damagetotal;
            height = ratio * 80;
            size = chartImages[2].sizeDelta;
            size.y = height;
            chartImages[2].sizeDelta = size;
        }
        else
        {
            height = 1;
            size = chartImages[2].sizeDelta;
            size.y = height;
            chartImages[2].sizeDelta = size;
        }
        damage = stats[7];
        if (Mathf.RoundToInt(damagetotal) != 0)
        {
            ratio = damage / damagetotal;
            height = ratio * 80;
            size = chartImages[3].sizeDelta;
            size.y = height;
            chartImages[3].sizeDelta = size;
        }
        else
        {
            height = 1;
            size = chartImages[3].sizeDelta;
            size.y = height;
            chartImages[3].sizeDelta = size;
        }
    }


    public virtual void Main()
    {
    }
}
