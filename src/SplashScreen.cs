/*
 * Caches the scene's SceneLoader on Awake and holds a serialized wait time that defaults to three
 * seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour
{
    private SceneLoader _sceneLoader;

    [SerializeField]
    private float _waitTime = 3f;

    private void Awake()
    {
        _sceneLoader = FindObjectOfType<SceneLoader>();
    }

    private void Start()
    {
    }
}
