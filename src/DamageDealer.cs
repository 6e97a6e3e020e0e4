using UnityEngine;

/// <summary>
/// Hurts the player once per trigger entry, not while staying inside.
/// </summary>
public class DamageDealer : MonoBehaviour
{
    public int Damage = 1;
    private GameObject target;

    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.FindWithTag("Player");
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject == target)
        {
            // Находит компонент типа Zark у объекта, с которым столкнулся trigger
            Zark hero = collider.GetComponent<Zark>();

            // Выполняет метод RecieveDamage0 этого компонента (нужен public)
            hero.RecieveDamage0(Damage);
        }
    }
}
