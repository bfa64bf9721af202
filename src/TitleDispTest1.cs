/*
 * Copies the four public strings into the Text components of the four assigned objects, once, at
 * Start; each of those objects must carry a Text component.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleDispTest1 : MonoBehaviour
{
    public GameObject titleText1;
    public GameObject titleText2;
    public GameObject titleText3;
    public GameObject titleText4;

    private Text tc1;
    private Text tc2;
    private Text tc3;
    private Text tc4;

    /// <summary>
    /// These defaults can be overridden in the inspector; changes made after Start do not reach the
    /// screen.
    /// </summary>
    public string tText1 = "Test Dungeon";
    public string tText2 = "Steps Taken: ";
    public string tText3 = "Turns: ";
    public string tText4 = "Time: ";

    void Start()
    {

        tc1 = titleText1.GetComponent<Text>();
        tc2 = titleText2.GetComponent<Text>();
        tc3 = titleText3.GetComponent<Text>();
        tc4 = titleText4.GetComponent<Text>();

        tc1.text = tText1;
        tc2.text = tText2;
        tc3.text = tText3;
        tc4.text = tText4;
    }

}
