/*
 * Shows one explanation panel for the stage about to be played, then fades either to that stage or
 * back to build index 3. Start takes SceneLoader's pending stage index and resets it to -1, so the
 * value is read only once per visit.
 */
using UnityEngine;

public class ExplanationScene : MonoBehaviour
{
    /* FIELD */

    SceneLoader _sceneLoader;
    InputManager _inputManager;

    public Progress _progress;
    [Space]
    public GameObject[] _explanations;

    int _nextSceneIndex;



    private void Awake()
    {
        _sceneLoader = FindObjectOfType<SceneLoader>();
        _inputManager = FindObjectOfType<InputManager>();

        if (_explanations.Length != SceneConstants.ExplanationsStagesIndex.Length) {
            Debug.LogWarning("Not Same!!!");
        }
    }

    private void Start() 
    {
        for (int i = 0; i < _explanations.Length; i++) {
            _explanations[i].SetActive(false);
        }

        _nextSceneIndex = _sceneLoader.NextStageIndexToLoad;
        _sceneLoader.ResetNextStageIndexToLoad();

        // Example: a pending index of 8 gives stage 3, which matches ExplanationsStagesIndex[1]
        // and shows the second panel; -1 gives -6, and no panel is shown.
        int currentStage = _nextSceneIndex - 5;

        for (int i = 0; i < _explanations.Length; i++) {
            if (currentStage == (SceneConstants.ExplanationsStagesIndex[i])) {
                _explanations[i].SetActive(true);
                break;
            }
        }
    }

    private void Update() 
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            ToSelectScene();
        }
    }

    /* FUNCTION */

    public void ToStageScene()
    {
        _sceneLoader.FadeToScene(_nextSceneIndex);
    }

    public void ToSelectScene()
    {
        _sceneLoader.FadeToScene(3);
    }
}
