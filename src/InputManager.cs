/*
 * Polls a TouchInput once per frame in Update and exposes the InputData it returns; before the
 * first Update, PrimaryInputData is the field's default value.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    /* FIELD */

    private IInput _input;
    private InputData _inputData;


    
    /* PROPERTY */

    public InputData PrimaryInputData
    {
        get { return _inputData; }
    }



    /* MONOBEHAVIOUR */

    private void Awake() 
    {
        
    }

    private void Start() 
    {
        _input = new TouchInput();
    }

    private void Update() 
    {
        _inputData = _input.CollectInput();
    }
}
