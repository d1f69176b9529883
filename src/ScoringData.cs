/*
 * Keeps the top scores and their stats records in two parallel arrays. They are loaded from
 * PlayerPrefsX on first access to the lazily created singleton and saved back after every
 * AddScore. AddScore keeps index i of Scores paired with index i of Stats.
 */
using System;
using System.Collections.Generic;
using System.Linq;

class ScoringData
{
    public int[] Scores;
    public string[] Stats;

    private const string PREF_KEY_SCORE = "score";
    private const string PREF_KEY_STATS = "stats";

    private static readonly int MAX_SCORES_KEPT = 10;

    private static ScoringData scoringData;

    private ScoringData ()
    {
        Scores = PlayerPrefsX.GetIntArray(PREF_KEY_SCORE);
        Stats  = PlayerPrefsX.GetStringArray(PREF_KEY_STATS);
    }

    public static ScoringData Instance
    {
        get
        {
            if (scoringData == null)
            {
                scoringData = new ScoringData();
            }

            return scoringData;
        }
    }

    public void AddScore(int time, params int[] metas)
    {
        List<string> statsl = new List<string>(Stats);
        statsl.Add(Utils.TimeNow() + "#" + string.Join("#", metas.Select(x => x.ToString()).ToArray()));
        Stats = statsl.ToArray();

        List<int> scoresl = new List<int>(Scores);
        scoresl.Add(time);
        Scores = scoresl.ToArray();
  
        // Sorting with Scores as keys reorders Stats along with them, and reversing both gives
        // descending order, so the largest times survive the cut to MAX_SCORES_KEPT. Example:
        // scores 5, 9, 7 become 9, 7, 5.
        Array.Sort(Scores, Stats);
        Array.Reverse(Scores);
        Array.Reverse(Stats);
        
        Stats  = Stats.Take(MAX_SCORES_KEPT).ToArray();
        Scores = Scores.Take(MAX_SCORES_KEPT).ToArray();

        PlayerPrefsX.SetIntArray  (PREF_KEY_SCORE, Scores);
        PlayerPrefsX.SetStringArray(PREF_KEY_STATS, Stats);
    }

    public string GetFormatedScoreList()
    {
        if (Stats.Length == 0) return "No scores, yet.";

        string sb = string.Empty;

        for (int i = 0; i < Scores.Length; i++)
        {
            string[] stat = Stats[i].Split('#');
            // Format slot 1 holds the timestamp, and slots 2 and 3 hold the first and second
            // counters, shown as first over second.
            sb += string.Format("<b>{0}</b>  minutes -  purged: <b>{2,4}</b>/{3,-3} ({1})\n"
                , Utils.FormatTime(Scores[i]), stat[0], stat[1], stat[2]);              
        }

        return sb;
    }
}
