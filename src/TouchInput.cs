/*
 * Reads only the first touch into InputData; with no touches, only Anything is set, to false.
 */
using UnityEngine;

public class TouchInput : IInput
{
    public InputData CollectInput()
    {
        InputData inputData = new InputData();
        inputData.Anything = Input.touchCount > 0;
        if (inputData.Anything) {
            Touch touch = Input.GetTouch(0);
            inputData.Position = touch.position;
            inputData.DeltaPosition = touch.deltaPosition;
            inputData.Phase = TouchPhaseToInputPhase(touch.phase);
        }

        return inputData;
    }

    private InputPhase TouchPhaseToInputPhase(TouchPhase phase)
    {
        // The cast relies on InputPhase sharing TouchPhase's numeric values.
        return (InputPhase)(phase);
    }
}
