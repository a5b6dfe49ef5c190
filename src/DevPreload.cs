/*
 * When Preload is set and no object named App exists, requests the Preload scene in place of the
 * current one during Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DevPreload : MonoBehaviour
{
    public bool Preload;


    
    /* FUNCTIONS */

    private void Awake() 
    {
        GameObject app = GameObject.Find("App");
        if (app == null && Preload) {
            SceneManager.LoadScene("Preload");
        }
    }
}
