/*
 * Shows and toggles four post-processing effects on a shared profile. Start writes each effect's
 * current state into a text label, and ChangeValue flips the named effect and refreshes its label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;

public class GraphicsMenuManager : MonoBehaviour
{
    public PostProcessingProfile profile;
    /// <summary>
    /// Needs at least four labels, in the order grain, vignette, chromatic aberration, bloom.
    /// </summary>
    public List<Text> text = new List<Text>();

    private void Start()
    {
        //SETS UP ALL TEXT.
        text[0].text = "GRAIN: "+ profile.grain.enabled;
        text[1].text = "VIGNETTE: "+ profile.vignette.enabled;
        text[2].text = "CHROMATIC ABERRATION: "+ profile.chromaticAberration.enabled;
        text[3].text = "BLOOM: "+ profile.bloom.enabled;
    }
    /// <summary>
    /// Matching is exact and case-sensitive, so "Bloom" changes nothing. Any string that does not
    /// match does nothing.
    /// </summary>
    public void ChangeValue(string graphic)
    {
        //REVERSES, CALLED BY BUTTON.
        if (graphic == "grain")
        {
            profile.grain.enabled = !profile.grain.enabled;
            text[0].text = "GRAIN: "+ profile.grain.enabled;

        }
        else if (graphic== "vignette")
        {
            profile.vignette.enabled = !profile.vignette.enabled;
            text[1].text = "VIGNETTE: " + profile.vignette.enabled;
        }
        else if (graphic == "chromatic aberration")
        {
            profile.chromaticAberration.enabled = !profile.chromaticAberration.enabled;
            text[2].text = "CHROMATIC ABERRATION: " + profile.chromaticAberration.enabled;
        }
        else if (graphic == "bloom")
        {
            profile.bloom.enabled = !profile.bloom.enabled;
            text[3].text = "BLOOM: " + profile.bloom.enabled;
        }
    }
}
