/*
 * Grows a level one block per frame while fewer than BlocksNumber In-tagged objects exist. Each
 * new block replaces the Out-tagged object at its position, alternating connector and challenge
 * blocks and starting with a connector. After each block, an EnemySpawner-tagged marker is swapped
 * for a random enemy. Once the count is reached, one boss block and then one augmentation block
 * are placed at the next Out. After that, Update does nothing while the count stays at
 * BlocksNumber or more. The ChallengeType, BossRoom and AugmentationRoom flags, with the N
 * history, carry this state between frames.
 */
using UnityEngine;

public class LevelGeneratorOld : MonoBehaviour
{
    [SerializeField]
    private int BlocksNumber = 5;
    [SerializeField]
    private GameObject[] BlocksWithChallenge;
    [SerializeField]
    private GameObject[] BlocksForConnect;
    [SerializeField]
    private GameObject[] BossBlocks;
    [SerializeField]
    private GameObject[] AugmentationBlocks;
    [SerializeField]
    private GameObject[] Enemies;
    private bool ChallengeType;
    private bool BossRoom;
    private bool AugmentationRoom;
    /// <summary>
    /// N records the challenge indices placed in the current round, and i is how many of its slots
    /// are filled.
    /// </summary>
    private int [] N;
    private int i;
    private GameObject Out;
    private GameObject EnemySpawner;
    private float x;
    private float y;
    private float z;
    void Start()
    {
        ChallengeType = false;
        BossRoom = false;
        N = new int[BlocksWithChallenge.Length];
    }
    void Update()
    {
        // The In-tag count is the only progress measure, so the number of placed blocks depends on
        // how many In objects each prefab carries.
        GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag("In");
        if (objectsWithTag.Length < BlocksNumber)
        {
            if(ChallengeType)
            {
                // Every placement branch needs an Out-tagged object to exist and reads its
                // position before destroying it.
                Out = GameObject.FindGameObjectWithTag("Out");
                x = Out.transform.position.x;
                y = Out.transform.position.y;
                z = Out.transform.position.z;
                Destroy(Out);
                // Once every challenge prefab is placed, the list is cleared so that they may repeat.
                if (i == N.Length) i = 0;
                int rnd = Random.Range(0, BlocksWithChallenge.Length);
                // N holds the challenge indices already placed. On a repeat the index is rerolled
                // and j = -1 restarts the scan at 0, so no challenge prefab appears twice until all
                // of them are placed.
                for(int j = 0; j < i; j++){
                    if(N[j] == rnd){
                        // Since i is below N.Length here, at least one index is still unused, so
                        // rerolling eventually finds one.
                        rnd = Random.Range(0, BlocksWithChallenge.Length);
                        j = -1;
                    }
                }
                // N has one slot per challenge prefab, so i is cleared above before it passes
                // BlocksWithChallenge.Length.
                N[i] = rnd;
                // Example with 3 challenge prefabs: picks may run 2, 0, 1, and then the fourth
                // challenge resets i and may pick any of the three.
                i++;
                Instantiate(BlocksWithChallenge[rnd], new Vector3(x,y,z), Quaternion.identity);
            }
            else
            {
                Out = GameObject.FindGameObjectWithTag("Out");
                x = Out.transform.position.x;
                y = Out.transform.position.y;
                z = Out.transform.position.z;
                Destroy(Out);
                int rnd = Random.Range(0, BlocksForConnect.Length);
                Instantiate(BlocksForConnect[rnd], new Vector3(x,y,z), Quaternion.identity);
            }
            // Flipping after each placement makes connector and challenge blocks alternate.
            ChallengeType = !ChallengeType;
            // With no EnemySpawner-tagged object, the position read throws and the empty catch
            // skips the enemy for this block.
            try
            {
                EnemySpawner = GameObject.FindGameObjectWithTag("EnemySpawner");
                x = EnemySpawner.transform.position.x;
                y = EnemySpawner.transform.position.y;
                z = EnemySpawner.transform.position.z;
                Destroy(EnemySpawner);
                int rnd = Random.Range(0, Enemies.Length);
                Instantiate(Enemies[rnd], new Vector3(x,y,z), Quaternion.identity);
            }
            catch
            { }
        }
        else if(!BossRoom)
        {
            // Reached once the In count hits BlocksNumber; setting BossRoom limits this branch to
            // a single run.
            Out = GameObject.FindGameObjectWithTag("Out");
            x = Out.transform.position.x;
            y = Out.transform.position.y;
            z = Out.transform.position.z;
            Destroy(Out);
            int rnd = Random.Range(0, BossBlocks.Length);
            Instantiate(BossBlocks[rnd], new Vector3(x,y,z), Quaternion.identity);
            BossRoom = !BossRoom;
        }
        else if(!AugmentationRoom)
        {
            Out = GameObject.FindGameObjectWithTag("Out");
            x = Out.transform.position.x;
            y = Out.transform.position.y;
            z = Out.transform.position.z;
            Destroy(Out);
            int rnd = Random.Range(0, AugmentationBlocks.Length);
            Instantiate(AugmentationBlocks[rnd], new Vector3(x,y,z), Quaternion.identity);
            // After this, no branch matches while the count stays at BlocksNumber or more.
            AugmentationRoom = !AugmentationRoom;
        }
    }
}
