/*
 * Inspector-filled holder of four room prefab lists: challenge, connector, boss and augmentation
 * blocks.
 */
using UnityEngine;

public class Rooms : MonoBehaviour {
    [SerializeField]
    public GameObject[] BlocksWithChallenge;
    [SerializeField]
    public GameObject[] BlocksForConnect;
    [SerializeField]
    public GameObject[] BossBlocks;
    [SerializeField]
    public GameObject[] AugmentationBlocks;
}
