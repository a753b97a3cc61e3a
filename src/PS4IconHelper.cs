/*
 * On Awake, hides all six button icon objects, then shows the one matching ChosenIcon, or none for
 * None. The choice is applied once, so changing ChosenIcon afterwards does not update the icons.
 */
using UnityEngine;

public class PS4IconHelper : MonoBehaviour
{
    public enum PS4Icon
    {
        None,
        Circle,
        Square,
        Triangle,
        X,

        R1,
        R2
    }

    public PS4Icon ChosenIcon;

    [Space(10)] 
    public GameObject CircleGO; 
    public GameObject SquareGO; 
    public GameObject TriangleGO; 
    public GameObject XGO; 
    
    public GameObject R1GO; 
    public GameObject R2GO; 

    /// <summary>
    /// Every icon field must be assigned, since each is used without a null check.
    /// </summary>
    private void Awake()
    {
        CircleGO.SetActive(false);
        SquareGO.SetActive(false);
        TriangleGO.SetActive(false);
        XGO.SetActive(false);

        R1GO.SetActive(false);
        R2GO.SetActive(false);

        switch (ChosenIcon)
        {
            case PS4Icon.Circle:
                CircleGO.SetActive(true);
                break;
            case PS4Icon.Square:
                SquareGO.SetActive(true);
                break;
            case PS4Icon.Triangle:
                TriangleGO.SetActive(true);
                break;
            case PS4Icon.X:
                XGO.SetActive(true);
                break;

            case PS4Icon.R1:
                R1GO.SetActive(true);
                break;
            case PS4Icon.R2:
                R2GO.SetActive(true);
                break;
            // None and any value outside the enum leave every icon hidden.
            case PS4Icon.None:
            default:
                break;
        }
    }
}
