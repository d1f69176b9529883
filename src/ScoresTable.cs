/*
 * Builds the high-score table as a flat sequence of cells under this object, three per saved
 * score: the formatted time, the two counters as a/b, and the record's timestamp. With no scores
 * it hides itself and the headers and shows the placeholder instead. Start_ builds each row from a
 * time cell followed by cells in metaColumns order.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoresTable : MonoBehaviour {

    public GameObject prefab;
    public GameObject noScore ;
    public GameObject headers;

    /// <summary>
    /// Indexes into a split stats record in display order; index 0 is the timestamp that
    /// ScoringData.AddScore writes.
    /// </summary>
    private int[] metaColumns = new int[] { 1, 2, 0 };

    void Start () {
        int[] scores = ScoringData.Instance.Scores;
        string[] stats = ScoringData.Instance.Stats;

        if (scores.Length == 0)
        {
            headers.SetActive(false);
            gameObject.SetActive(false);
            noScore.SetActive(true);
            return;
        }
        else
        {
            noScore.SetActive(false);
        }

        for(int i = 0; i < scores.Length ; i ++)
        {
            GameObject cell;

            cell = GameObject.Instantiate(prefab, gameObject.transform);
            cell.GetComponent<Text>().text = Utils.FormatTime(scores[i]);

            // Records have the form timestamp#a#b, so index 0 is the timestamp and indexes 1 and 2
            // are the counters.
            string[] stat = stats[i].Split('#');

            cell = GameObject.Instantiate(prefab, gameObject.transform);            
            cell.GetComponent<Text>().text =  string.Format("{0}/{1}", stat[1], stat[2]);

            cell = GameObject.Instantiate(prefab, gameObject.transform);
            cell.GetComponent<Text>().text = stat[0];
        }
    }

    void Start_()
    {
        int[] scores = ScoringData.Instance.Scores;
        string[] stats = ScoringData.Instance.Stats;

        for (int i = 0; i < scores.Length; i++)
        {
            GameObject cell;

            cell = GameObject.Instantiate(prefab, gameObject.transform);
            cell.GetComponent<Text>().text = Utils.FormatTime(scores[i]);

            string[] stat = stats[i].Split('#');
            foreach (int c in metaColumns)
            {
                cell = GameObject.Instantiate(prefab, gameObject.transform);
                cell.GetComponent<Text>().text = stat[c];
                // Only the timestamp column is left-aligned and set to the smaller font size.
                if (c == 0)
                {
                    cell.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
                    cell.GetComponent<Text>().fontSize = 14;
                }
            }
        }
    }
}
