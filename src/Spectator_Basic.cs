/*
 * Controls a stationary spectator that alternates between watching and ignoring on random timers
 * until enough fan points turn it into a fanboy. Start gives it a random size and facing, finds
 * its child visuals and sounds, and spawns its own GUI bar on the background canvas. Update counts
 * the current timer down and calls UpdateState to flip the state, which also picks a new timer,
 * bar colour and sound. AddPoints builds up fan progress only while the spectator is watching.
 * When progress is full it rewards the player, removes the GUI and freezes the spectator.
 */
using UnityEngine;
using UnityEngine.UI;

/***
 * This is the basic, non-moving version of the spectator.
 * You can either be looking at them, or not.
 * */
public class Spectator_Basic : MonoBehaviour
{
    [Header("Objects")]
    public PlayerBehaviour Player;
    public Canvas BackgroundCanvas;
    public SpectatorGUIScript myGUI;


    /***
     * Spectator Looks
     * */
    public float scaleVariance;
    public float chanceToFlip;

    GameObject Watching;
    GameObject Ignoring;
    GameObject Fanboy;

    /***
     * Attention system
     * */
    [Header("Numbers")]
    public float FanResistance=40f;
    public float AttentionGain=10f;
    public float maxTime=6, minTime=1;
    public float maxTimeIgnore = 6, minTimeIgnore = 1;
    public float FanThreshold;
    private float maxFanResist;

    private float timeToChange;
    private float timeTotal;
    private bool isWatching;

    /***
     * Sounds
     * */

    public AudioSource YaySound;
    public AudioSource BooSound;
    public AudioSource FinishSound;

    // Start is called before the first frame update
    void Start()
    {
        // Needs at least three AudioSource components on this object, in yay, boo, finish order;
        // fewer makes the indexing throw.
        AudioSource[] audios = GetComponents<AudioSource>();
        YaySound = audios[0];
        BooSound = audios[1];
        FinishSound = audios[2];

        // Children are found by name, so a renamed or missing child makes the .gameObject access
        // throw.
        Watching = transform.Find("spectatorON").gameObject;
        Ignoring = transform.Find("spectatorOFF").gameObject;

        Fanboy = transform.Find("Fanboy").gameObject;

        //Let's instatiate a guibar:
        SpectatorGUIScript gui = Instantiate(myGUI);
        gui.transform.SetParent(BackgroundCanvas.transform, false);

        // Places the bar 1.8 world units above the spectator.
        gui.transform.position = this.transform.position + new Vector3(0,1.8f,0);
        Debug.logger.Log(System.Convert.ToString(gui.transform.position.x) + " " + System.Convert.ToString(gui.transform.position.y));
        gui.enabled = true;
        // From here on myGUI is the spawned copy rather than the prefab, so later calls and the
        // Destroy act on the copy.
        this.myGUI = gui;

        // For example, a scaleVariance of 0.2 gives a scale between 0.8 and 1.2, and an x of -1
        // mirrors the sprite.
        float chosenScale = 1 + Random.Range(-scaleVariance, scaleVariance);
        float chosenx = 1;
        if (Random.Range(0f, 1f) < chanceToFlip)
        {
            chosenx = -1;
        }
        this.transform.localScale = new Vector3(chosenx*chosenScale, chosenScale, chosenScale);
        myGUI.SetFanLevel(0);
        // The inspector value of FanResistance becomes the cap, and the field is reused as current
        // progress starting at 0.
        this.maxFanResist = FanResistance;
        this.FanResistance = 0;

        //Start Watching.
        if (Random.Range(0f, 1f) > 0.5f)
        {
            this.isWatching = true;
        }
        UpdateState();
    }

    // Update is called once per frame
    void Update()
    {
        // Once progress reaches the cap, the timer stops, so a converted spectator never flips
        // back.
        if (FanResistance < maxFanResist)
        {
            timeToChange -= Time.deltaTime;

            // Shows the fraction of time left, for example 1.5 of 3 seconds gives 0.5.
            myGUI.SetTimeLevel(timeToChange / timeTotal);
            if (timeToChange <0)
            {
                this.isWatching = !this.isWatching;
                UpdateState();
            }
        }
    }

    void UpdateState()
    {
        Watching.SetActive(isWatching);
        Ignoring.SetActive(!isWatching);
        if (isWatching)
        {
            myGUI.SetTimeColor(new Color(0, 1, 0));
            this.timeTotal= this.timeToChange = Random.Range(minTime, maxTime);
            YaySound.Play();
        }
        else
        {
            myGUI.SetTimeColor(new Color(1, 0.3f, 0.3f));
            this.timeTotal= this.timeToChange = Random.Range(minTimeIgnore, maxTimeIgnore);
            BooSound.Play();
        }
    }

    public bool GetIsWatching()
    {
        return this.isWatching;
    }

    public void AddPoints(float fanboyism)
    {
        // Points that come while ignoring, or that fall below FanThreshold, are dropped entirely.
        if (!GetIsWatching() || fanboyism < FanThreshold)
        {
            return;
        }
        this.FanResistance += fanboyism;
        if (FanResistance < 0)
        {
            FanResistance = 0;
        }

        myGUI.SetFanLevel(FanResistance / maxFanResist);
        // For example, with a cap of 40, four calls of 10 points each convert the spectator.
        if (this.FanResistance >= maxFanResist)
        {
            Player.IncreaseAttention(this.AttentionGain);
            Destroy(myGUI.gameObject);
            Watching.SetActive(false);
            Ignoring.SetActive(false);
            Fanboy.SetActive(true);

            // With isWatching false, later AddPoints calls return early and never reach the
            // destroyed GUI.
            isWatching = false;
            this.gameObject.tag = "Untagged";
            FinishSound.Play();
        }
    }
}
