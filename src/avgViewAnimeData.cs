/// <summary>
/// Animation clips a cut plays on the camera, the background stage and the character stage (an
/// empty name plays nothing). anime_wait picks the clip whose length play waits for: 1 camera,
/// 2 background, 3 characters, 0 none.
/// </summary>
[System.Serializable]
public class avgViewAnimeData
{
    public string camera_anime;
    public string bg_anime;
    public string sprite_anime;
    public bool camera_anime_loop;
    public bool bg_anime_loop;
    public bool sprite_anime_loop;
    public int anime_wait;

    public avgViewAnimeData()
    {
        camera_anime = string.Empty;
        bg_anime = string.Empty;
        sprite_anime = string.Empty;
        camera_anime_loop = false;
        bg_anime_loop = false;
        sprite_anime_loop = false;
        anime_wait = 0;
    }
}
