/*
 * Moves one enemy projectile in two phases, timed per frame in Update: an optional straight rise
 * for one second, then homing on the player-tagged object until a flight timer ends. A trail
 * particle is spawned on every frame of both phases. The bullet ends by spawning a particle
 * cluster and destroying itself, either when its flight timer expires or when it touches one of
 * the named objects it damages.
 */
using UnityEngine;

public class Enemy1_Bullet : MonoBehaviour
{
    public bool StartVertical;
    private GameObject target;
    public int Damage = 1;
    public float MovingSpeed = 6;
    private Rigidbody2D _rigidbody;
    float ang;
    float TimerS;
    float TimerE;
    [SerializeField] private Transform Bullet_Particle;
    [SerializeField] private Transform Bullet_Particle_Cluster;




    // Start is called before the first frame update
    void Start()
    {
        // If the tag lookup throws, the bullet destroys its own object.
        try{
            target = GameObject.FindGameObjectWithTag("Player");
        }catch{
            Destroy(this.gameObject);
        }
        _rigidbody = GetComponent<Rigidbody2D>();
        // A bullet launched with StartVertical rises for 1 second and then homes for 5 seconds;
        // otherwise it homes at once for 6 seconds.
        if(StartVertical){
            TimerS = 1;
        }else{
            TimerE = 6;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(TimerS <= 0){
            if(TimerE > 0){
                // Each frame it points its x axis at the target using Atan2 of the offset, then
                // steps straight toward it; with MovingSpeed 6 it closes 6 units per second.
                Vector3 diff = target.transform.position - transform.position;
                float rotZ = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.AngleAxis(rotZ, Vector3.forward);
                transform.position = Vector3.MoveTowards(transform.position, target.transform.position, MovingSpeed * Time.deltaTime);
                Instantiate(Bullet_Particle, new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z), Quaternion.identity);
                TimerE -= Time.deltaTime;
            }else{
                Instantiate(Bullet_Particle_Cluster, new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z), Quaternion.identity);
                Destroy(this.gameObject);
            }
        }else{
            TimerS -= Time.deltaTime;
            transform.rotation = Quaternion.AngleAxis(90f, Vector3.forward);
            // Rises at half of MovingSpeed, which is 3 units per second with the default, or about
            // 3 units over the phase.
            _rigidbody.velocity = new Vector2(0, MovingSpeed/2f);
            Instantiate(Bullet_Particle, new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z), Quaternion.identity);
            if(TimerS <= 0){
                TimerE = 5;
                // Velocity is zeroed because the homing phase moves the transform directly rather
                // than through physics.
                _rigidbody.velocity = new Vector2(0, 0);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Targets are looked up by name on every contact, and each match deals Damage, spawns a
        // cluster and destroys the bullet.
        if(collider.gameObject == GameObject.Find("Player")){
            Player.RecieveDamage(Damage);
            Instantiate(Bullet_Particle_Cluster, new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z), Quaternion.identity);
            Destroy(this.gameObject);
        }

        if(collider.gameObject == GameObject.Find("Zark")){
            Zark.RecieveDamage(Damage);
            Instantiate(Bullet_Particle_Cluster, new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z), Quaternion.identity);
            Destroy(this.gameObject);
        }
        if(collider.gameObject == GameObject.Find("Pone_0")){
            Zark.RecieveDamage(Damage);
            Instantiate(Bullet_Particle_Cluster, new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z), Quaternion.identity);
            Destroy(this.gameObject);
        }
    }
}
