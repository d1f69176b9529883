/*
 * Fills a text field once with the stored high-score list when the panel starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoresPanelLogic : MonoBehaviour {

    public Text scoresText;

    void Start () {
        scoresText.text = ScoringData.Instance.GetFormatedScoreList();
    }

    void Update () {
		
	}
}
