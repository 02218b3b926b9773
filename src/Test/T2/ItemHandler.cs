/*
 * Spawns food and magic particles from prefabs in the item array. Indices 0, 1 and 2 are chicken,
 * apple and carrot, and Magic uses index 4. Each frame Update moves the food spawner to a random x
 * at height 14, so each spawn appears at a new x. Pressing LeftShift arms doTen, which makes the
 * next carrot click spawn ten carrots; F spawns one random food. Magic plays an animation, shows
 * the wand and emits particles from its star, with canMagic blocking overlapping runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemHandler : MonoBehaviour
{
    public bool canMagic;
    /// <summary>
    /// Only Carrot reads and clears this; it stays armed until the next carrot click.
    /// </summary>
    public bool doTen;
    public GameObject[] item;
    public GameObject particleSpawner;
    public GameObject foodSpawner;
    public GameObject wandStar;
    public GameObject magicWand;
    public Button magicButton;
    public Button chickenButton;
    public Button appleButton;
    public Button carrotButton;
    public Button musicButton;
    public Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        doTen = false;
        canMagic = true;
        magicWand.SetActive(false);
        chickenButton.onClick.AddListener(() => { Chicken(); });
        appleButton.onClick.AddListener(() => { Apple(); });
        carrotButton.onClick.AddListener(() => { StartCoroutine(Carrot()); });
        magicButton.onClick.AddListener(() => { StartCoroutine(Magic()); });
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            doTen = true;
        }

        // The int overload of Random.Range excludes the upper bound, so x is -30 to 29.
        int spawnerX = Random.Range(-30, 30);

        foodSpawner.transform.position = new Vector3(spawnerX, 14.0f, 0.0f);

        if (Input.GetKeyDown(KeyCode.F))
        {
            RandomFood();
        }
    }

    public void Chicken()
    {
        Instantiate(item[0], foodSpawner.transform.position, Quaternion.identity);
    }

    public void Apple()
    {
        Instantiate(item[1], foodSpawner.transform.position, Quaternion.identity);
    }

    public IEnumerator Carrot()
    {

        if (doTen == true)
        {
            // Ten carrots 0.05 s apart; Update moves the spawner between yields, so they land
            // spread across x.
            for (int i = 0; i < 10; i++)
            {
                Instantiate(item[2], foodSpawner.transform.position, Quaternion.identity);
                yield return new WaitForSeconds(0.05f);
            }
            doTen = false;
        }

        else
        {
            Instantiate(item[2], foodSpawner.transform.position, Quaternion.identity);
        }
    }

    public IEnumerator Magic()
    {
        // canMagic stays false for the whole 5.5 s sequence: 0.5 + 0.5 + 30 × 0.1 + 1.0 + 0.5.
        if (canMagic == true)
        {
            canMagic = false;
            animator.SetBool("magic", true);

            yield return new WaitForSeconds(0.5f);

            animator.SetBool("magic", false);
            magicWand.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < 30; i++)
            {
                // The spawner follows the wand star before each particle, so particles trail the
                // star as it moves.
                particleSpawner.transform.position = wandStar.transform.position;
                Instantiate(item[4], particleSpawner.transform.position, Quaternion.identity);
                yield return new WaitForSeconds(0.1f);
            }

            yield return new WaitForSeconds(1.0f);
            magicWand.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            canMagic = true;
        }
    }

    public void RandomFood()
    {
        // Picks 0, 1 or 2, so only chicken, apple or carrot.
        int randomFood = Random.Range(0, 3);
        Instantiate(item[randomFood], foodSpawner.transform.position, Quaternion.identity);
    }
}
