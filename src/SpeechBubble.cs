/*
 * Holds the text element that DialogGenerator writes each line into.
 */
using UnityEngine;
using TMPro;

public class SpeechBubble : MonoBehaviour
{
    public TextMeshProUGUI text;
}
