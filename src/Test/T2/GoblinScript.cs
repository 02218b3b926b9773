/*
 * Controls the goblin: hopping left or right, jumping, eating food that touches it, blinking and
 * dancing near the music box, with facial expressions made by switching face objects on and off.
 * The flags idle, canMove, canJump and canEat are shared among the coroutines and Update. The
 * coroutines flip these flags on timed schedules, and Update reads them together with btnInput,
 * jumping, riseGoblin and midJump to move the transform each frame. Animator bools set by the
 * coroutines are cleared in LateUpdate, so each one is true for only the frame it was set. The
 * button handlers wired in Start act only while the goblin is idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class GoblinScript : MonoBehaviour
{
    public Button moveRightButton;
    public Button moveLeftButton;
    public Button exitButton;
    public Button jumpButton;
    public Animator animator;
    public bool canMove;
    public bool canEat;
    public bool canJump;
    public GameObject musicBox;
    /// <summary>
    /// Direction of the current hop: -1 left, 1 right, 0 none; Hop and Jump reset it to 0 when they
    /// finish.
    /// </summary>
    public int btnInput;
    public int frameCount;
    /// <summary>
    /// Update sets this from btnInput; it keeps its last value after btnInput returns to 0, which
    /// sets the drift direction of a later jump.
    /// </summary>
    public bool flip;
    public bool jumping;
    public bool jumpActive;
    public bool idle;
    /// <summary>
    /// While true, Update raises the goblin's y every frame.
    /// </summary>
    public bool riseGoblin;
    /// <summary>
    /// While true, Update pins the goblin's y to holdPosition.y every frame.
    /// </summary>
    public bool midJump;
    public Vector3 holdPosition;
    public GameObject Goblin;
    public GameObject RightEyeNeutral;
    public GameObject RightEyeAngry;
    public GameObject RightEyeShut;
    public GameObject RightEyeHalfShut;
    public GameObject LeftEyeNeutral;
    public GameObject LeftEyeAngry;
    public GameObject LeftEyeShut;
    public GameObject LeftEyeHalfShut;
    public GameObject MouthHappy;
    public GameObject MouthNeutral;
    public GameObject MouthOpen;

    // Start is called before the first frame update
    void Start()
    {
        canJump = true;
        canEat = true;
        // Update moves nothing until a hop or jump opens its movement window.
        canMove = false;
        midJump = false;
        idle = true;

        MoodHappy();

        // Both coroutines loop forever and run alongside any hop, jump or eat.
        StartCoroutine(Blink());
        StartCoroutine(RandomDance());

        Debug.Log("Start blink coroutine");

        exitButton.onClick.AddListener(() => { Exit(); });

        moveRightButton.onClick.AddListener(() => { if (idle == true) this.MoveRightDown(); });
        moveLeftButton.onClick.AddListener(() => { if (idle == true) this.MoveLeftDown(); });
        // A jump also needs canJump, which Hop and Jump clear while they run.
        jumpButton.onClick.AddListener(() => { if (idle == true && canJump == true) StartCoroutine(Jump()); });
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Chicken") || collision.CompareTag("Apple") || collision.CompareTag("Carrot"))
        {
            // Only food of the three tags counts, and only once it is below y -1.5; food touched
            // higher up is ignored.
            if (collision.transform.position.y < -1.5f)
            {
                StartCoroutine(Eat(collision));
            }
        }
    }

    private void Exit()
    {
        Application.Quit();
    }

    public void MoveRightDown() // Move Right
    {
        idle = false;
        btnInput = 1;
        // Y angle 0 faces right; AudioScript treats an angle of 180 or more as facing left.
        Goblin.transform.eulerAngles = new Vector3(0, 0, 0);

        StartCoroutine(Hop());
    }

    public void MoveLeftDown() // Move Left
    {
        idle = false;
        btnInput = -1;
        Goblin.transform.eulerAngles = new Vector3(0, 180, 0);

        StartCoroutine(Hop());
    }

    /// <summary>
    /// Each mood method sets all eleven face objects, so calling one fully replaces the previous
    /// expression.
    /// </summary>
    private void MoodHappy()
    {
        RightEyeAngry.SetActive(false);
        RightEyeNeutral.SetActive(true);
        RightEyeHalfShut.SetActive(false);
        RightEyeShut.SetActive(false);
        LeftEyeAngry.SetActive(false);
        LeftEyeNeutral.SetActive(true);
        LeftEyeHalfShut.SetActive(false);
        LeftEyeShut.SetActive(false);
        MouthOpen.SetActive(false);
        MouthNeutral.SetActive(false);
        MouthHappy.SetActive(true);
    }

    private void MoodTense()
    {
        RightEyeAngry.SetActive(false);
        RightEyeNeutral.SetActive(false);
        RightEyeHalfShut.SetActive(false);
        RightEyeShut.SetActive(true);
        LeftEyeAngry.SetActive(false);
        LeftEyeNeutral.SetActive(false);
        LeftEyeHalfShut.SetActive(false);
        LeftEyeShut.SetActive(true);
        MouthOpen.SetActive(true);
        MouthNeutral.SetActive(false);
        MouthHappy.SetActive(false);
    }

    private void MoodDetermined()
    {
        RightEyeAngry.SetActive(true);
        RightEyeNeutral.SetActive(false);
        RightEyeHalfShut.SetActive(false);
        RightEyeShut.SetActive(false);
        LeftEyeAngry.SetActive(true);
        LeftEyeNeutral.SetActive(false);
        LeftEyeHalfShut.SetActive(false);
        LeftEyeShut.SetActive(false);
        MouthOpen.SetActive(false);
        MouthNeutral.SetActive(false);
        MouthHappy.SetActive(true);
    }

    private void MoodSleepy()
    {
        RightEyeAngry.SetActive(false);
        RightEyeNeutral.SetActive(false);
        RightEyeHalfShut.SetActive(true);
        RightEyeShut.SetActive(false);
        LeftEyeAngry.SetActive(false);
        LeftEyeNeutral.SetActive(false);
        LeftEyeHalfShut.SetActive(true);
        LeftEyeShut.SetActive(false);
        MouthOpen.SetActive(false);
        MouthNeutral.SetActive(false);
        MouthHappy.SetActive(true);
    }

    IEnumerator Eat(Collider2D collision)
    {
        // If the goblin is busy, eating waits 0.5 s once and then goes on to the canEat check,
        // without waiting for idle.
        if (idle == false)
        {
            idle = false;
            yield return new WaitForSeconds(0.5f);
        }
        // canEat is cleared for the whole meal, so food touching the goblin during a meal does
        // nothing once the busy wait ends.
        if (canEat == true)
        {
            idle = false;
            canMove = false;
            canEat = false;
            MoodDetermined();

            // Turns toward the food; food at exactly the goblin's x leaves it facing right.
            if (collision.gameObject.transform.position.x > Goblin.transform.position.x)
            {
                Goblin.transform.eulerAngles = new Vector3(0, 0, 0);
            }
            else if (collision.gameObject.transform.position.x < Goblin.transform.position.x)
            {
                Goblin.transform.eulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                Goblin.transform.eulerAngles = new Vector3(0, 0, 0);
            }

            animator.SetBool("isEating", true);
            yield return new WaitForSeconds(0.9f);

            MoodDetermined();

            // Three chews that alternate neutral and open mouths every 0.2 s, 1.2 s in all.
            for (int i = 0; i < 3; i++)
            {
                yield return new WaitForSeconds(0.2f);
                MouthOpen.SetActive(false);
                MouthHappy.SetActive(false);
                MouthNeutral.SetActive(true);
                yield return new WaitForSeconds(0.2f);
                MouthOpen.SetActive(true);
                MouthHappy.SetActive(false);
                MouthNeutral.SetActive(false);
            }

            animator.SetBool("isEating", false);

            MoodHappy();

            // The food is removed only after chewing. A meal lasts 0.9 + 1.2 + 0.8 = 2.9 s, plus
            // 0.5 s if the goblin started busy.
            Destroy(collision.gameObject);
            yield return new WaitForSeconds(0.8f);
            idle = true;
            canEat = true;
            // Setting canMove here lets Update move the goblin again if btnInput is still nonzero.
            canMove = true;
        }
    }

    IEnumerator Blink()
    {
        while (true)
        {
            // Blinks every 5 s, skipped when the goblin is not idle: half-shut eyes for 0.075 s,
            // shut eyes with a happy mouth for 0.2 s, then back to happy.
            yield return new WaitForSeconds(5.0f);

            if (idle == true)
            {
                MoodSleepy();
                yield return new WaitForSeconds(0.075f);
                MoodTense();
                MouthOpen.SetActive(false);

                MouthHappy.SetActive(true);
                yield return new WaitForSeconds(0.2f);

                MoodHappy();
            }
        }
    }

    IEnumerator Hop()
    {
        idle = false;
        // Clearing canJump blocks the jump button for the whole hop.
        canJump = false;

        MoodDetermined();

        canMove = false;
        Debug.Log("I am inside Coroutine");
        animator.SetBool("isSkipping", true);


        idle = false;

        // If idle, can move, if Time < 0.415f, can't (Move Starts)
        // If idle, can't move, if Time = 0.415f -> 0.995f, can move (Move Happens)
        // If idle, can move, if Time > 0.995f, can't (Move Ends)
        // If idle, can't move, if Time > 1.345f, can move, can jump (Idle Resumes)

        yield return new WaitForSeconds(0.415f);

        // Over the 0.58 s window, Update moves 15 units per second, so one hop covers about 8.7
        // units.
        canMove = true;

        MoodTense();

        yield return new WaitForSeconds(0.580f);

        canMove = false;

        yield return new WaitForSeconds(0.35f);

        idle = true;
        canMove = true;
        MoodHappy();
        canJump = true;
        idle = true;
        // The hop ends 1.345 s after it started.
        btnInput = 0;
    }

    IEnumerator Jump()
    {
        // A jump lasts 2.0 s. After a 0.5 s wind-up, the goblin rises 15 units per second for 0.5
        // s (7.5 units), holds its height for 0.1 s, then keeps moving sideways until 1.5 s.
        idle = false;
        canJump = false;

        MoodDetermined();

        canMove = false;
        animator.SetBool("isJumping", true);


        idle = false;

        yield return new WaitForSeconds(0.5f);

        riseGoblin = true;
        // With canMove and jumping both true, Update drifts 5 units per second toward flip for 1.0
        // s, so about 5 units.
        canMove = true;
        jumping = true;
        MoodTense();

        yield return new WaitForSeconds(0.5f);

        riseGoblin = false;
        midJump = true;
        // Captures the peak height that Update pins y to while midJump is true.
        holdPosition = Goblin.transform.position;

        yield return new WaitForSeconds(0.1f);

        midJump = false;

        yield return new WaitForSeconds(0.4f);

        canMove = false;
        // Ends the sideways drift; nothing in this class moves the goblin's y after midJump is
        // cleared.
        jumping = false;

        yield return new WaitForSeconds(0.5f);

        idle = true;
        MoodHappy();
        canJump = true;
        idle = true;
        btnInput = 0;
    }

    public int RandomNumber(int min, int max)
    {
        // The upper bound is exclusive, so (0, 3) gives 0, 1 or 2.
        return new System.Random().Next(min, max);
    }

    IEnumerator RandomDance()
    {
        while (true)
        {
            // Every 10 s, checks the same nearness test AudioScript uses for its buttons: goblin
            // within 10 in x and box below y -1.7.
            yield return new WaitForSeconds(10.0f);

            float goblinX = Goblin.transform.position.x;

            if (goblinX >= musicBox.transform.position.x - 10)
            {
                if (goblinX <= musicBox.transform.position.x + 10)
                {
                    if (musicBox.transform.position.y < -1.7)
                    {
                        // Clears all four flags so buttons, eating and movement are blocked while
                        // the dance runs.
                        canJump = false;
                        canEat = false;
                        canMove = false;
                        idle = false;

                        int value = RandomNumber(0, 3);

                        Debug.Log(value);

                        // 0 plays DanceA for 4 s, 1 plays DanceB for 9 s, and 2 restores the flags
                        // at once without dancing.
                        switch (value)
                        {
                            case 0:
                                animator.SetBool("DanceA", true);
                                yield return new WaitForSeconds(4.0f);
                                break;

                            case 1:
                                animator.SetBool("DanceB", true);
                                yield return new WaitForSeconds(9.0f);
                                break;

                            default:
                                canJump = true;
                                canEat = true;
                                canMove = true;
                                idle = true;
                                break;
                        }

                        // Restores the flags after any case, including the no-dance case.
                        canJump = true;
                        canEat = true;
                        canMove = true;
                        idle = true;
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // btnInput moves the goblin sideways only inside a hop's or jump's movement window.
        if (canMove == true)
        {
            switch (btnInput)
            {
                case -1: // Move Left

                    flip = true;

                    if (canMove == true && jumping == false)
                    {
                        Debug.Log("I am here");
                        // Hop speed is 15 units per second to the left; scaling by deltaTime keeps
                        // the distance independent of frame rate.
                        Goblin.transform.position += Vector3.right * -15 * Time.deltaTime;
                    }

                    break;

                case 1: // Move Right

                    flip = false;

                    if (canMove == true && jumping == false)
                    {
                        Debug.Log("I am here");
                        Goblin.transform.position += Vector3.right * 15 * Time.deltaTime;
                    }

                    break;
            }

            // During a jump, btnInput is usually 0, so this 5 units per second drift, chosen by
            // flip, is the only sideways motion.
            if (jumping == true && flip == false)
            {
                Goblin.transform.position += Vector3.right * 5 * Time.deltaTime;
            }
            else if (jumping == true && flip == true)
            {
                Goblin.transform.position += Vector3.right * -5 * Time.deltaTime;
            }


        }

        if (riseGoblin == true)
        {
            Vector3 goblinVector = Goblin.transform.position;

            // Rising speed is 15 units per second.
            goblinVector.y += 15 * Time.deltaTime;

            Goblin.transform.position = goblinVector;
        }

        if (midJump == true)
        {
            Vector3 goblinVector = Goblin.transform.position;

            // Only y is pinned; x stays free for the jump drift.
            goblinVector.y = holdPosition.y;

            Goblin.transform.position = goblinVector;
        }

    }

    private void LateUpdate()
    {
        // Clearing these after Update and the coroutines have run makes each bool a one-frame
        // pulse.
        animator.SetBool("isSkipping", false);
        animator.SetBool("isJumping", false);
        animator.SetBool("DanceA", false);
        animator.SetBool("DanceB", false);
    }
}
