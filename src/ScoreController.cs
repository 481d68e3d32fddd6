/*
 * Keeps the score for the preset's current scoring phase and shows it on four world-space texts
 * outside the walls and on a screen label. Start places the texts from the world size in
 * SettingsScript. Each Update runs the current phase's mode (time, orbs, tileTouch or timeArea),
 * then checks whether the score has reached the end of the phase. On a phase change it writes the
 * new phase back into the preset and raises onPhaseChange on the event manager.
 */
using UnityEngine;
using System.Linq;
using TMPro;

public class ScoreController : MonoBehaviour
{
    public GameObject topText;
    public GameObject bottomText;
    public GameObject leftText;
    public GameObject rightText;
    public GameObject backboard;
    public GameObject scoreOrb;
    public GameObject orbHolder;
    public GameObject player;

    public TextMeshProUGUI scoreGUI;
    
    public float rawScore;

    public scoreAreaScript scoreArea;
    public float gap;
    public string scoreMode;
    public float numOrbs;

    public float yHeight = -1.5f;

    public float worldSize;

    public int currentPhase;
    public ScoreClass scoreInfo;
    public eventManager eventManager;
    /// <summary>
    /// Score at which the current phase began; the phase ends once rawScore reaches this plus the
    /// phase duration.
    /// </summary>
    public float phaseStartValue;

    // Start is called before the first frame update
    void Start()
    {
        //gap for score stuff to be seperate from the walls
        gap = backboard.transform.localScale.z * 1.5f + 3;
        //get score data for phases
        scoreInfo = SettingsScript.Instance.currPreset.score;
        currentPhase = scoreInfo.currentPhase;
        phaseStartValue = 0;

        worldSize = (float)SettingsScript.Instance.GetCalculation("worldSize");

        scoreMode = SettingsScript.Instance.currPreset.vars.s.Find(x => x.label == "scoreMode").value;
        numOrbs = (int)SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "numOrbs").value;

        //initial set up for score dispayes that seperate out of walls
        bottomText.transform.position = new Vector3((0), yHeight, -worldSize / 2 - gap);
        // Example: a backboard depth of 2 gives a gap of 6, so with worldSize 40 the top text sits
        // at z 26, 6 beyond the edge at z 20.
        topText.transform.position = new Vector3((0), yHeight, worldSize / 2 + gap);
        leftText.transform.position = new Vector3((-worldSize / 2 - gap), yHeight, (0));
        rightText.transform.position = new Vector3(worldSize / 2 + gap, yHeight, (0));
    }

    // Update is called once per frame
    void Update()
    {
        ScorePhaseClass curr = scoreInfo.phases[currentPhase];

        if (curr.mode == "time")
        {
            // Timing starts once the player has come down to y 1.5 or below; after that rawScore
            // is above zero and keeps counting regardless of height.
            if (rawScore > 0 || player.transform.position.y <= 1.5) rawScore += Time.deltaTime;

            topText.GetComponent<TMPro.TextMeshPro>().text = rawScore.ToString("F2"); //viewing time in two decimal places
            bottomText.GetComponent<TMPro.TextMeshPro>().text = rawScore.ToString("F2"); //viewing time in two decimal places
            leftText.GetComponent<TMPro.TextMeshPro>().text = rawScore.ToString("F2"); //viewing time in two decimal places
            rightText.GetComponent<TMPro.TextMeshPro>().text = rawScore.ToString("F2"); //viewing time in two decimal places
            scoreGUI.text = rawScore.ToString("F2");
        }
        else if (curr.mode == "orbs")
        {
            Debug.Log("orb mode");

            // Tops the orb count back up every frame, placing each new orb at random within the
            // central 80% of the world at height 0.5.
            while (orbHolder.transform.childCount < numOrbs)
            {
                GameObject orb = Instantiate(scoreOrb);
                float spawnSize = worldSize * 0.8f;
                orb.transform.position = new Vector3(Random.Range(-spawnSize / 2, spawnSize / 2), 0.5f, Random.Range(-spawnSize / 2, spawnSize/ 2));
                orb.transform.parent = orbHolder.transform;
            }

            topText.GetComponent<TextMeshPro>().text = rawScore.ToString();
            bottomText.GetComponent<TextMeshPro>().text = rawScore.ToString();
            leftText.GetComponent<TextMeshPro>().text = rawScore.ToString();
            rightText.GetComponent<TextMeshPro>().text = rawScore.ToString();
            scoreGUI.text = rawScore.ToString();
        }
        else if (curr.mode == "tileTouch")
        {
            topText.GetComponent<TextMeshPro>().text = rawScore.ToString();
            bottomText.GetComponent<TextMeshPro>().text = rawScore.ToString();
            leftText.GetComponent<TextMeshPro>().text = rawScore.ToString();
            rightText.GetComponent<TextMeshPro>().text = rawScore.ToString();
            scoreGUI.text = rawScore.ToString();
        }
        else if (curr.mode == "timeArea")
        {
            if (rawScore > 0 || player.transform.position.y <= 1.5)
            {
                // Same start rule as time mode, but the clock only runs while the score area
                // reports the player inside.
                if (scoreArea.playerInside) rawScore += Time.deltaTime;
            }

            topText.GetComponent<TMPro.TextMeshPro>().text = rawScore.ToString("F2"); //viewing time in two decimal places
            bottomText.GetComponent<TMPro.TextMeshPro>().text = rawScore.ToString("F2"); //viewing time in two decimal places
            leftText.GetComponent<TMPro.TextMeshPro>().text = rawScore.ToString("F2"); //viewing time in two decimal places
            rightText.GetComponent<TMPro.TextMeshPro>().text = rawScore.ToString("F2"); //viewing time in two decimal places
            scoreGUI.text = rawScore.ToString("F2");
        }

        // A duration of -1 marks a phase that never ends. Example: duration 10 from a start of 0
        // ends when rawScore reaches 10; a time of 10.02 is rounded to 10, which becomes the next
        // phase's start.
        if (rawScore >= phaseStartValue + curr.duration && curr.duration != -1)
        {
            if (curr.mode == "orbs") {
                for (int i = orbHolder.transform.childCount - 1; i >= 0; i--)
                {
                    Destroy(orbHolder.transform.GetChild(i).gameObject); //cant destroy all bc of levels
                }
            }

            currentPhase += 1;
            rawScore = Mathf.Round(rawScore);
            phaseStartValue = rawScore;
            // After the last phase it wraps back to the first, so the phases repeat in a cycle.
            if (currentPhase >= SettingsScript.Instance.currPreset.score.phases.Count) currentPhase = 0;

            SettingsScript.Instance.currPreset.score.currentPhase = currentPhase;
            eventManager.onPhaseChange.Invoke();
        }
    }

    /// <summary>
    /// Reloads the current preset by name with clear set, at the phase stored in the preset's
    /// score, so that phase's variable changes are applied over a fresh copy.
    /// </summary>
    public void updateVariables()
    {
        SettingsScript.Instance.loadPresetJSON(dataManager.Instance.presetObject.presetGroupName, SettingsScript.Instance.currPreset.name, SettingsScript.Instance.currPreset.score.currentPhase, true);
    }
}
