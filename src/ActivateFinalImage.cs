using UnityEngine;

/// <summary>
/// Shows or hides the victory image once, when another script sets ActivateFinal; ActivateFinal1
/// latches so it never toggles again.
/// </summary>
public class ActivateFinalImage : MonoBehaviour
{
    [SerializeField] private GameObject Imager;
    public bool ActivateFinal = false;
    public bool ActivateFinal1 = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if ( ActivateFinal && !ActivateFinal1 )
        {
            // Toggles rather than enables, so the image must start inactive for it to appear.
            Imager.SetActive( !Imager.activeSelf );
            ActivateFinal1 = true;
        }
    }
}
