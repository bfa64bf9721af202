/*
 * Keeps a static list of every GameObject that carries an IDrawUpdateHandler and lets callers ask
 * them to redraw. Setup rebuilds the list by scanning all loaded objects. CallDrawUpdate sends
 * OnDrawUpdate through ExecuteEvents, either to cached active objects or to one object found by
 * name. Disabling or destroying any instance clears the shared list, so Setup must run again
 * before cached calls reach anyone.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class SceneMemuManager : MonoBehaviour
{
    private static List<GameObject> gameObjects = new List<GameObject>();
    public List<GameObject> VgameObjects;
    public static object parent;

    void Awake()
    {

    }

    void Start()
    {
        // Assigns the same list reference, so the inspector field shows the static cache as it
        // changes.
        VgameObjects = gameObjects;
    }

    void Update()
    {
    }

    void OnDisable()
    {
        gameObjects.Clear();
    }

    void OnDestroy()
    {
        gameObjects.Clear();
    }

    public static void Setup()
    {
        gameObjects.Clear();
        var allObjects = FindObjectsOfType(typeof(GameObject));
        foreach (GameObject foundObject in allObjects)
        {
            var retObj = foundObject.GetComponent<IDrawUpdateHandler>();
            if (retObj != null)
            {
                gameObjects.Add(foundObject.gameObject);
            }
        }
    }

    public static void CallDrawUpdate()
    {
        foreach (GameObject go in gameObjects)
        {
            if (go.activeInHierarchy == false) continue;
            ExecuteEvents.Execute<IDrawUpdateHandler>(go, null, (x, y) => x.OnDrawUpdate());
        }
    }
    /// <summary>
    /// Searches the scene instead of the cache, so it works before Setup; GameObject.Find skips
    /// inactive objects.
    /// </summary>
    public static void CallDrawUpdate(string name)
    {
        var go = GameObject.Find(name);
        if (go != null)
        {
            ExecuteEvents.Execute<IDrawUpdateHandler>(go, null, (x, y) => x.OnDrawUpdate());
        }
    }

    /// <summary>
    /// Matches by exact name within the cache and skips objects that are inactive in the hierarchy.
    /// </summary>
    public static void CallDrawUpdate(string name, bool ac)
    {
        if (ac == true)
        {
            foreach (GameObject go in gameObjects)
            {
                if (go.gameObject.name == name && go.activeInHierarchy)
                {
                    ExecuteEvents.Execute<IDrawUpdateHandler>(go, null, (x, y) => x.OnDrawUpdate());
                }
            }
        }
        else
        {
            foreach (GameObject go in gameObjects)
            {
                if (go.gameObject.name == name && go.activeInHierarchy)
                {
                    ExecuteEvents.Execute<IDrawUpdateHandler>(go, null, (x, y) => x.OnDrawUpdate());
                }
            }
        }
    }

    public List<GameObject> GetCallDraw()
    {
        return gameObjects;
    }
}
