/*
 * Drifts an object down and sideways while tumbling it on three axes. It destroys the object once
 * its check point overlaps anything on whatIsPoint other than itself.
 */
using UnityEngine;

public class FallingLeaf : MonoBehaviour
{
    [SerializeField] private Transform TransformCheck;
    [SerializeField] private LayerMask whatIsPoint;
    [SerializeField] private float MovingSpeed = 1f;
    [SerializeField] private float checkRadius = 0.2f;
    private float ost;
    private float ost2;
    private float ost3;

    void Start()
    {
        // This is integer division: Random.Range(10, 100) returns 10..99, which divided by 20
        // gives 0..4. Each factor is therefore one of -2.5, -1.5, -0.5, 0.5 or 1.5.
        ost = Random.Range(10, 100) / 20 - 2.5f;
        ost2 = Random.Range(10, 100) / 20 - 2.5f;
        ost3 = Random.Range(10, 100) / 20 - 2.5f;
    }

    void Update()
    {
        if (isTransform() == true)
        {
            Destroy(this.gameObject);
        }

        transform.Rotate(new Vector3(1f * ost, 1f * ost2, 0.5f * ost3));
        // The goal sits 200 below and ost times 70 aside, so ost also fixes the slant of the fall.
        transform.position = Vector3.MoveTowards(transform.position,
            new Vector3(transform.position.x + ost * 70f, transform.position.y - 200f, transform.position.z),
            MovingSpeed * Time.deltaTime);
    }

    bool isTransform()
    {
        Collider2D[] col = Physics2D.OverlapCircleAll(TransformCheck.position, checkRadius, whatIsPoint);
        foreach (var collider in col)
        {
            if (collider.gameObject != gameObject)
            {
                return true;
            }
        }

        return false;
    }
}
