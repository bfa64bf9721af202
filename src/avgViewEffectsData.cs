/// <summary>
/// Screen effects of a cut: fixdis_enabled fades the cut in from a white overlay over fixdis_time
/// seconds (an empty fixeffect fades from a snapshot of the screen, any other keeps the overlay's
/// picture), and the camera filters blur, grayscale, sepia and glow, used when cam_efx_enable is
/// set.
/// </summary>
[System.Serializable]
public class avgViewEffectsData
{
    public bool fixdis_enabled;
    public float fixdis_time;
    public string fixeffect;
    public bool cam_efx_enable;
    public bool cam_efx_blur;
    public bool cam_efx_gray;
    public bool cam_efx_sepia;
    public bool cam_efx_glow;

    public avgViewEffectsData()
    {
        fixdis_enabled = false;
        fixdis_time = 0.0f;
        fixeffect = string.Empty;
        cam_efx_enable = false;
        cam_efx_blur = false;
        cam_efx_gray = false;
        cam_efx_sepia = false;
        cam_efx_glow = false;
    }
}
