using UnityEngine;

public class BoardVisualizer : MonoBehaviour
{
    [SerializeField]
    private Board _toVisualize;

    
    /* PROPERTY */

    public Board BoardToVisualize
    {
        get { return _toVisualize; }
        set { _toVisualize = value; }
    }


    
    /* FUNCTIONS */

    private void OnDrawGizmos()
    {
        // Lines run along x at each z from 0 to Height inclusive, so a board of height N gets N + 1
        // lines.
        for (int i = 0; i <= Board.Height; i++) {
            Gizmos.DrawLine(
                new Vector3(0, 0, i), 
                new Vector3(Board.Width, 0, i));
        }
        for (int j = 0; j <= Board.Width; j++) {
            Gizmos.DrawLine(
                new Vector3(j, 0, 0), 
                new Vector3(j, 0, Board.Height));
        }
    }
}
