/*
 * Drifts an object down and sideways at MovingSpeed while spinning it about z. It destroys the
 * object once its check point overlaps anything on whatIsPoint that is neither itself nor S.
 */
using UnityEngine;

public class FallingParticle : MonoBehaviour
{
    [SerializeField] private Transform TransformCheck;
    [SerializeField] private LayerMask whatIsPoint;
    public GameObject S;
    [SerializeField] private float MovingSpeed = 1f;
    [SerializeField] private float checkRadius = 0.2f;
    private float ost;
    private float ost2;
    private float ost3;

    void Start()
    {
        // Each factor is one of -2.5, -1.5, -0.5, 0.5 or 1.5, since Random.Range(10, 100) / 20 is
        // integer division giving 0..4.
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

        transform.Rotate(new Vector3(0f, 0f, 1f * ost3));
        // The slant per particle is fixed, e.g. ost = -1.5 aims 105 left for every 200 down.
        transform.position = Vector3.MoveTowards(transform.position,
            new Vector3(transform.position.x + ost * 70f, transform.position.y - 200f, transform.position.z),
            MovingSpeed * Time.deltaTime);
    }

    bool isTransform()
    {
        Collider2D[] col = Physics2D.OverlapCircleAll(TransformCheck.position, checkRadius, whatIsPoint);
        foreach (var collider in col)
        {
            if (collider.gameObject != gameObject && collider.gameObject != S.gameObject)
            {
                return true;
            }
        }

        return false;
    }
}
