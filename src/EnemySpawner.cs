/*
 * Replaces this spawner's object with one randomly picked enemy prefab at the same position,
 * adding an EnemyDestroyer to the new enemy.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [SerializeField] GameObject[] Enemies;
    [SerializeField] bool EndCreation;
    [SerializeField] bool active = true;
    GameObject Out;

    float x, y, z;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            try
            {
                x = this.transform.position.x;
                y = this.transform.position.y;
                z = this.transform.position.z;

                // Unity removes the object only at the end of the frame, so the spawn below still
                // runs, and runs once.
                Destroy(gameObject);
                // The integer overload excludes its upper bound, so the index runs from 0 to
                // Length minus one.
                int count = Random.Range(0, Enemies.Length);
                GameObject enemy = Instantiate(Enemies[count], new Vector3(x, y, z), Quaternion.identity);
                enemy.AddComponent<EnemyDestroyer>();
            }
            catch
            {
            }
        }
    }
}
