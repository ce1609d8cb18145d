/*
 * Prepares one track tile and passes power-up effects on to the enemies placed under it. Awake
 * works out the tile's step count from its end marker and caches the children of its Enemies
 * object. On bonus levels it also retextures the tile's materials. Start may spawn a pair of coins
 * along the tile. The public methods loop over the cached enemies and forward speed, freeze and
 * slow-down calls to whichever movement components each enemy carries, so Awake must have run
 * first.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
    public int ID;
    public float NextTileLength;
    [SerializeField] private GameObject EnemyRoot;
    [SerializeField] private GameObject[] enemies;
    private MeshRenderer MR;


    public Transform TileEnd;
    public int TileSteps = 8;
    int k;
    public ParticleSystem blast;

    private void Awake()
    {
        if (TileEnd != null)
        {
            // Steps are 3.5 units apart and both ends count, so an end marker at z = 24.5 gives 7
            // + 1 = 8 steps.
            TileSteps = (int)(TileEnd.localPosition.z / 3.5f) + 1;
        }

        // A child named Enemies is required, and each of its direct children counts as one enemy.
        EnemyRoot = gameObject.transform.Find("Enemies").gameObject;
        enemies = new GameObject[EnemyRoot.transform.childCount];
        for (int i = 0; i < EnemyRoot.transform.childCount; i++)
        {
            enemies[i] = EnemyRoot.transform.GetChild(i).gameObject;
        }

        ColorManager colorM;

        if (GameManager.IsBonusLevel)
        {
            colorM = FindObjectOfType<ColorManager>();


            MR = GetComponent<MeshRenderer>();
            // Materials 0 to 2 are indexed, so a bonus tile needs at least three materials.
            MR.materials[0].SetTexture("_MainTex", colorM.Gettexture());
            MR.materials[1].SetTexture("_MainTex", colorM.Gettexture());
            MR.materials[2].SetTexture("_MainTex", colorM.Gettexture());
        }
    }

    private void Start()
    {
        // The integer Range excludes 1000, so values 501 to 999 pass, a chance of 499 in 1000.
        if (Random.Range(0, 1000) > 500)
        {
            GameObject newcoin0 =  Instantiate(FindObjectOfType<PowerUpManager>().GetCoins(), transform.position, Quaternion.identity);
            // One coin goes in the first half of the tile and one in the second. With 8 steps the
            // step indices are 0 to 3 and then 4 to 6, each times 3.5 units.
            newcoin0.transform.localPosition = new Vector3(0, 2, transform.position.z + Random.Range(0, TileSteps / 2) * 3.5f);
            GameObject newcoin1 = Instantiate(FindObjectOfType<PowerUpManager>().GetCoins(), transform.position, Quaternion.identity);
            newcoin1.transform.localPosition = new Vector3(0, 2, transform.position.z + Random.Range(TileSteps / 2, TileSteps-1) * 3.5f);
        }

    }

    /// <summary>
    /// Every movement component found on an enemy gets the same value.
    /// </summary>
    public void SetTileSpeed(float value)
    {
        foreach(GameObject enemy in enemies)
        {
            if (enemy.GetComponent<SquareMovement>() != null)
            {
                enemy.GetComponent<SquareMovement>().activateEnemy(value);
            }
            if (enemy.GetComponent<CircularMovement>() != null)
            {
                enemy.GetComponent<CircularMovement>().activateEnemy(value);
            }
            if (enemy.GetComponent<pingpongMovement>() != null)
            {
                enemy.GetComponent<pingpongMovement>().activateEnemy(value);
            }
        }
    }

    private Color objcolor;

    /// <summary>
    /// False turns off the enemy's colliders, fades it to alpha 0.1 and passes false to its
    /// movement components; true turns the colliders back on and restores full alpha. Enemies named
    /// Collect keep their colour.
    /// </summary>
    public void FreezeEnemies(bool value)
    {
        foreach (GameObject enemy in enemies)
        {
            if (enemy.GetComponent<SphereCollider>() != null)
            {
                enemy.GetComponent<SphereCollider>().enabled = value;
            }
            if (enemy.GetComponent<BoxCollider>() != null)
            {
                enemy.GetComponent<BoxCollider>().enabled = value;
            }

            if (value == false && enemy.name != "Collect")
            {
                // Fading keeps each enemy's own r, g and b, so unfreezing only sets its alpha back.
                objcolor = enemy.GetComponent<MeshRenderer>().material.color;
                enemy.GetComponent<MeshRenderer>().material.color = new Color(objcolor.r, objcolor.g, objcolor.b, 0.1f);
            }
            else if (enemy.name != "Collect")
            {
                objcolor = enemy.GetComponent<MeshRenderer>().material.color;
                enemy.GetComponent<MeshRenderer>().material.color = new Color(objcolor.r, objcolor.g, objcolor.b, 1f);
            }

            if (enemy.GetComponent<SquareMovement>() != null)
            {
                enemy.GetComponent<SquareMovement>().FreezeEnemies(value);
            }
            if (enemy.GetComponent<CircularMovement>() != null)
            {
                enemy.GetComponent<CircularMovement>().FreezeEnemies(value);
            }
            if (enemy.GetComponent<pingpongMovement>() != null)
            {
                enemy.GetComponent<pingpongMovement>().FreezeEnemies(value);
            }
        }
    }

    /// <summary>
    /// Unlike FreezeEnemies, this touches only ping-pong movers and leaves colliders and colours as
    /// they are.
    /// </summary>
    public void FreezeTiles(bool value)
    {
        foreach (GameObject enemy in enemies)
        {
            if (enemy.GetComponent<pingpongMovement>() != null)
            {
                enemy.GetComponent<pingpongMovement>().FreezeEnemies(value);
            }
        }
    }


    /// <summary>
    /// For SquareMovement each call divides the speed by 3 again, so two calls leave a ninth of it.
    /// </summary>
    public void SlowDownEnemies()
    {
        foreach (GameObject enemy in enemies)
        {
            if (enemy.GetComponent<SquareMovement>() != null)
            {
                enemy.GetComponent<SquareMovement>().SlowDownEnemies();
            }
            if (enemy.GetComponent<CircularMovement>() != null)
            {
                enemy.GetComponent<CircularMovement>().SlowDownEnemies();
            }
            if (enemy.GetComponent<pingpongMovement>() != null)
            {
                enemy.GetComponent<pingpongMovement>().SlowDownEnemies();
            }
        }
    }
}
