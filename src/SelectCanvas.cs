/*
 * Forwards a button click to the SelectStage found in Awake, going back to the main scene.
 */
using UnityEngine;
public class SelectCanvas : MonoBehaviour
{
    SelectStage _selectScene;

    void Awake()
    {
        _selectScene = FindObjectOfType<SelectStage>();
    }

    public void ToMainScene()
    {
        _selectScene.ToMainScene();
    }
}
