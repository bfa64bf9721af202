/*
 * Toggles the scene object "itemPanel" between x 1020 and x 1260 on each call; any x other than
 * 1020 goes to 1020.
 */
using UnityEngine;

public class itemControl : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    public void onOpneItemPanel()
    {
        RectTransform component = GameObject.Find("itemPanel").GetComponent<RectTransform>();
        if ((double)component.anchoredPosition.x == 1020.0)
            component.anchoredPosition = new Vector2(1260f, 0.0f);
        else
            component.anchoredPosition = new Vector2(1020f, 0.0f);
    }
}
