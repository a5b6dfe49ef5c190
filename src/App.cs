/*
 * Persistent bootstrap object that survives scene loads, caps the frame rate at 60, loads saved
 * progress, then loads the next scene in build order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class App : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        Application.targetFrameRate = 60;
        Initialize();

        Debug.Log(Application.persistentDataPath);

        _progress.Load();
    }


    private void Initialize()
    {
    }


    private void Start()
    {
        // Start runs after this object's Awake, so progress is already loaded when the next scene
        // starts loading.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }


    private void OnDisable()
    {
    }



    public Progress _progress;
}
