/*
 * Toggles the renderer on a stage board's ValuesParent child. SelectStage passes each stage's
 * cleared flag to SetValueShow, so values appear only on cleared boards.
 */
using UnityEngine;

public class SelectStageAnswer : MonoBehaviour
{
    private Transform _valuesParent;
    private Transform _answersParent;
    private MeshRenderer _valueMeshRenderer;

    private void Awake()
    {
        _answersParent = transform.Find("AnswersParent");
        _valuesParent = transform.Find("ValuesParent");
        _valueMeshRenderer = _valuesParent.GetComponent<MeshRenderer>();
    }

    public void SetValueShow(bool show)
    {
        _valueMeshRenderer.enabled = show;
    }
}
