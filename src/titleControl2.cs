/*
 * Title screen handlers: system data is saved at Start and each button loads a scene or opens the
 * quit dialog.
 */
using UnityEngine;
using CoreSystem;
using RootManagers;
using AvgSystem;

public class titleControl2 : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        gameDatas.Instance.saveSystemDatas();
    }
    private void OnDestroy()
    {
    }
    
    // Update is called once per frame
    private void Update()
    {
    }
    public void onInitStart()
    {
        AvgSystem.AvgDataControl.sceneRecollectionMode = false;
        // Starts the root manager scene with id 1 and recollection mode off; onSceneRecollection
        // instead turns the mode on for the extra scene.
        gameDatas.Instance.rootManagerSave.id = 1;
        Application.LoadLevel("RootManagerStart");
    }
    public void onSceneRecollection()
    {
        AvgSystem.AvgDataControl.sceneRecollectionMode = true;
        Application.LoadLevel("ExtraScene");
    }
    public void onStart()
    {
        Application.LoadLevel("MainScene");
    }
    public void onEnd()
    {
        GameObject.Find("dialogPrefab").GetComponent<dialogControl>().quitDialog();
    }
    public void onEndExec(bool b)
    {
        // Quits only when b is true; false leaves the game running.
        if (b)
        {
            Application.Quit();
        }
    }

    private void OnGUI()
    {
    }
}
