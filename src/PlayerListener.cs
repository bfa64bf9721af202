/*
 * Keeps this object, which carries the AudioListener, at playerObject's position every frame.
 * Start and both On/Off methods also move it there at once.
 */
using UnityEngine;

public class PlayerListener : MonoBehaviour
{

    public GameObject playerObject;

    public AudioListener al;
    private CoreSystem.SoundManager5 sounds;

    // Use this for initialization
    void Start()
    {
        al = GetComponent<AudioListener>();
        this.transform.position = playerObject.transform.position;

    }

    // Update is called once per frame
    void Update()
    {
        this.transform.position = playerObject.transform.position;
    }

    public void PlayerListenerOn()
    {
        this.transform.position = playerObject.transform.position;

    }

    public void PlayerListenerOff()
    {
        this.transform.position = playerObject.transform.position;
    }
}
