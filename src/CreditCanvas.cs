/*
 * Finds the CreditScene once in Awake and forwards ToMainScene calls to it, so they use its scene
 * fade.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class CreditCanvas : MonoBehaviour
{
    CreditScene _creditScene;
    
    private void Awake()
    {
        _creditScene = FindObjectOfType<CreditScene>();
    }

    public void ToMainScene()
    {
        _creditScene.ToMainScene();
    }
}
