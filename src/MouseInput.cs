/*
 * Builds InputData from the left mouse button and the scroll wheel, mapping press, release and
 * held movement onto InputPhase values.
 */
using UnityEngine;

public class MouseInput : IInput
{
	/* FIELD */

	Vector2 _prevPosition;



    /* IINPUT FUNCTION */

    public InputData CollectInput()
	{
		InputData inputData = new InputData();
		bool mouseButton = Input.GetMouseButton(0);
		bool mouseButtonDown = Input.GetMouseButtonDown(0);
		bool mouseButtonUp = Input.GetMouseButtonUp(0);
		Vector2 wheelDelta = Input.mouseScrollDelta;

		inputData.Anything = mouseButton || mouseButtonDown || mouseButtonUp || wheelDelta != Vector2.zero;

		if (inputData.Anything) {
			inputData.Position = Input.mousePosition;
			inputData.DeltaPosition = inputData.Position - _prevPosition;
			inputData.WheelDelta = wheelDelta;
			
			if (mouseButtonDown) {
				inputData.Phase = InputPhase.Began;
			} else if (mouseButtonUp) {
				inputData.Phase = InputPhase.Ended;
			} else if (mouseButton) {
				// Example: previous (100,50) and now (110,50) with the button held gives
				// DeltaPosition (10,0) and Moved; with only wheel movement, Phase is not set.
				if (_prevPosition == inputData.Position)
					inputData.Phase = InputPhase.Stationary;
				else
					inputData.Phase = InputPhase.Moved;
			}
		}

		// Updated every frame, even without input, so deltas measure movement since the previous
		// frame.
		_prevPosition = Input.mousePosition;

		return inputData;
	}
}
