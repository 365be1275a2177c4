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
        for (i = 0; i < stats.Length; i++)
            statstext[i].text = stats[i].ToString();
        wastedhealthpatchtext.text = statstext[7].text;
        float chargedshotsfirediff = 0;
        float chargedshotshitdiff = 0;
        float ratio = 0;
        float height;
        Vector2 size;
        chargedshotsfirediff = stats[2] * 1;
        chargedshotshitdiff = stats[1] * 1;
        if (Mathf.RoundToInt(chargedshotshitdiff) != 0)
        {
            ratio = chargedshotsfirediff / chargedshotshitdiff;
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
        chargedshotsfirediff = stats[3] * 1;
        if (Mathf.RoundToInt(chargedshotshitdiff) != 0)
        {
            ratio = chargedshotsfirediff / chargedshotshitdiff;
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
        float dmgTakenDiff = 0;
        float dmgTakenTotal = 0;
        dmgTakenDiff = stats[6] * 1;
        dmgTakenTotal = (stats[6] * 1) + (stats[7] * 1);
        if (Mathf.RoundToInt(dmgTakenTotal) != 0)
        {
            ratio = dmgTakenDiff / dmgTakenTotal;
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
        dmgTakenDiff = stats[7] * 1;
        if (Mathf.RoundToInt(dmgTakenTotal) != 0)
        {
            ratio = dmgTakenDiff / dmgTakenTotal;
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
