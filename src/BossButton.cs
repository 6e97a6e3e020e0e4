/*
 * On the first entry of the object named Player, calls getDamage on the FirstBoss in the scene and
 * shows sprite s. The inactive flag then blocks every later entry.
 */
using UnityEngine;

public class BossButton : MonoBehaviour {
    private FirstBoss boss;
    private bool inactive;
    [SerializeField]
    private Sprite s;
    [SerializeField]
    private SpriteRenderer sr;
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject == GameObject.Find("Player") && inactive == false){
            boss = FindObjectOfType<FirstBoss>();
            boss.getDamage();
            inactive = true;
            sr.sprite = s;
        }
    }
    void Start()
    {
        
    }
    void Update()
    {
        
    }
}
