/*
 * Persists across scenes and changes scenes through an Animator fade. FadeToScene stores the
 * target index and triggers fadeOut, and OnFadeComplete must be called when the fade-out ends so
 * that it loads the scene. The sceneLoaded handler then triggers fadeIn, and OnFadeInComplete
 * clears _fading. While _fading is set, further FadeToScene requests are dropped. The loader also
 * carries a pending stage index between scenes, with -1 meaning none.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    /* FIELD */

    AudioManager _audioManager;
    Animator _animator;
    int _indexToLoad;
    int _nextStageIndexToLoad = -1;
    
    bool _fading = false;



    /* PROPERTY */

    public int NextStageIndexToLoad
    {
        get { 
            return _nextStageIndexToLoad; 
        }
        set { 
            _nextStageIndexToLoad = value; 
        }
    }

    public void ResetNextStageIndexToLoad()
    {
        NextStageIndexToLoad = -1;
    }

    public bool Fading
    {
        get { return _fading; }
    }




    /* MONOBEHAVIOUR */

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        _animator = GetComponent<Animator>();
        _audioManager = FindObjectOfType<AudioManager>();
    }

    private void Start() 
    {
        // The handler stays subscribed for the object's whole lifetime, so every later scene load
        // sets _fading and starts the fade-in.
        SceneManager.sceneLoaded += (scene, mode) => 
        {
            _fading = true;
            _animator.SetTrigger("fadeIn");
        };
        _animator.ResetTrigger("fadeIn");
    }



    /* FUNCTIONS */

    /* use funcitions at fade animation event */
    public void FadeToScene(int indexToLoad)
    {
        if (!_fading) {
            _fading = true;
            _indexToLoad = indexToLoad;
            _animator.SetTrigger("fadeOut");
        }
    }

    public void SetNextStageIndexToLoad(int index)
    {
        _nextStageIndexToLoad = index;
    }

    public void FadeToSceneWait(int indexToLoad, float waitTime, System.Action waitEnd = null)
    {
        StartCoroutine(FadeToSceneWaitRoutine(indexToLoad, waitTime, waitEnd));
    }

    IEnumerator FadeToSceneWaitRoutine(int indexToLoad, float waitTime, System.Action waitEnd)
    {
        yield return new WaitForSeconds(waitTime);
        
        // waitEnd runs before the fade request, and that request is still dropped if a fade is
        // already under way.
        if (waitEnd != null) {
            waitEnd();
        }

        FadeToScene(indexToLoad);
    }
    
    public void OnFadeComplete()
    {
        _fading = false;
        SceneManager.LoadScene(_indexToLoad);
    }

    public void OnFadeInComplete()
    {
        _fading = false;
    }
}
