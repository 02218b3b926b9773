/*
 * Runs a five-clip music player attached to a music box that appears beside the goblin. Start
 * wires the four UI buttons, loads clip 0 at volume 0.2 and hides the box. ToggleMusicBox shows
 * the box and starts playback, or hides it and stops playback. PreviousTrack and NextTrack wrap
 * the shared track index through 0..4, then ChangeMusic loads and plays that clip. Update takes
 * keyboard shortcuts while the box is shown, and each frame either places the play, next and
 * previous buttons above the box or moves them up to y 15.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioScript : MonoBehaviour
{
    public Button musicButton;
    public Button playButton;
    public Button nextButton;
    public Button previousButton;

    /// <summary>
    /// Five slots; ChangeMusic reads indices 0 to 4 and Start reads slot 0, so every slot must be
    /// filled before those run.
    /// </summary>
    public AudioClip[] trackList = new AudioClip[5];
    public AudioSource musicSource;
    public GameObject musicBox;
    public GameObject goblin;

    /// <summary>
    /// Index of the current clip, kept between 0 and 4 by PreviousTrack and NextTrack; it starts at
    /// 0 to match the clip Start loads.
    /// </summary>
    public int track;

    public bool playing;
    public bool musicBoxActive;
    /// <summary>
    /// Tracks only whether PlayPauseTrack last paused or unpaused; ChangeMusic and ToggleMusicBox
    /// leave it as it is.
    /// </summary>
    public bool musicPaused;

    // Start is called before the first frame update
    void Start()
    {
        musicPaused = false;

        musicBox.SetActive(false);
        musicBoxActive = false;
        musicButton.onClick.AddListener(() => { ToggleMusicBox(); });
        playButton.onClick.AddListener(() => { PlayPauseTrack(); });
        nextButton.onClick.AddListener(() => { NextTrack(); });
        previousButton.onClick.AddListener(() => { PreviousTrack(); });

        musicSource.clip = trackList[0];
        // Every clip plays at this volume because nothing else changes it.
        musicSource.volume = 0.2f;
        playing = false;
    }

    private void ToggleMusicBox()
    {
        if (musicBoxActive == false)
        {
            Vector3 activePosition = musicBox.transform.position;
            Vector3 goblinPosition = goblin.transform.position;

            // The box always appears at height 15, whatever the goblin's height.
            activePosition.y = 15f;

            // 180 = Goblin Facing Left
            // 360 (or 0) = Goblin Facing Right.

            if (goblin.transform.eulerAngles.y >= 180)
            {
                // Facing left (y angle 180 or more) puts the box on the goblin's left; for
                // example, a goblin at x 3 gets the box at x -4.5.
                activePosition.x = goblinPosition.x - 7.5f;
            }
            else
            {
                // Facing right (y angle below 180), the same goblin at x 3 gets the box at x 10.5.
                activePosition.x = goblinPosition.x + 7.5f;
            }

            musicBox.transform.position = activePosition;
            musicBoxActive = true;
            musicBox.SetActive(true);

            // Plays whatever clip is loaded, so the track chosen before the box was hidden carries
            // over.
            musicSource.Play();
        }
        else
        {
            musicBoxActive = false;
            musicBox.SetActive(false);

            // Stop rather than Pause, so showing the box again starts the clip from its beginning.
            musicSource.Stop();
        }
    }

    private void ChangeMusic()
    {
        // Cases 0 to 4 map straight to slots; the default only runs if track, which is public, was
        // set outside that range, and it falls back to slot 0.
        switch (track)
        {
            case 0:
                musicSource.clip = trackList[0];
                break;

            case 1:
                musicSource.clip = trackList[1];
                break;

            case 2:
                musicSource.clip = trackList[2];
                break;

            case 3:
                musicSource.clip = trackList[3];
                break;

            case 4:
                musicSource.clip = trackList[4];
                break;

            default:
                musicSource.clip = trackList[0];
                break;
        }

        // Any track change starts the new clip from its beginning.
        musicSource.Play();
    }


    private void PlayPauseTrack()
    {
        if (musicPaused == true)
        {
            musicSource.UnPause();
            musicPaused = false;
        }
        else
        {
            musicSource.Pause();
            musicPaused = true;
        }
    }

    private void PreviousTrack()
    {
        // Wraps backwards: from 0 the index goes to 4, otherwise it drops by one (3 becomes 2).
        if (track != 0)
        {
            track -= 1;
        }

        else
        {
            track = 4;
        }

        ChangeMusic();
    }

    private void NextTrack()
    {
        // Wraps forwards: from 4 the index goes to 0, otherwise it rises by one.
        if (track != 4)
        {
            track += 1;
        }
        else
        {
            track = 0;
        }

        ChangeMusic();
    }

    // Update is called once per frame
    private void Update()
    {
        // The keyboard shortcuts act only while the box is shown.
        if (musicBoxActive == true)
        {
            if (Input.GetKeyDown(KeyCode.LeftBracket))
            {
                PreviousTrack();
            }

            if (Input.GetKeyDown(KeyCode.P))
            {
                PlayPauseTrack();
            }

            if (Input.GetKeyDown(KeyCode.RightBracket))
            {
                NextTrack();
            }
        }

        float goblinX = goblin.transform.position.x;

        // The goblin counts as near when its x is within 10 of the box; with the box at x 5, any
        // goblin x from -5 to 15 qualifies, and the box must also be below y -1.7 and shown.
        if (goblinX >= musicBox.transform.position.x - 10 && goblinX <= musicBox.transform.position.x + 10 && musicBox.transform.position.y < -1.7 && musicBoxActive == true)
        {
            Vector3 playPosition = musicBox.transform.position;
            Vector3 nextPosition = musicBox.transform.position;
            Vector3 previousPosition = musicBox.transform.position;

            // All three buttons sit 2.5 above the box, with next 2.2 to its right and previous 2.2
            // to its left.
            playPosition.y += 2.5f;
            nextPosition.y += 2.5f;
            previousPosition.y += 2.5f;

            nextPosition.x += 2.2f;
            previousPosition.x -= 2.2f;

            playButton.transform.position = playPosition;
            nextButton.transform.position = nextPosition;
            previousButton.transform.position = previousPosition;
        }
        else
        {
            // Only the height changes, so the buttons keep their last x while parked at y 15.
            Vector3 playPosition = playButton.transform.position;
            Vector3 nextPosition = nextButton.transform.position;
            Vector3 previousPosition = previousButton.transform.position;

            playPosition.y = 15.0f;
            nextPosition.y = 15.0f;
            previousPosition.y = 15.0f;

            playButton.transform.position = playPosition;
            nextButton.transform.position = nextPosition;
            previousButton.transform.position = previousPosition;
        }
    }

}
